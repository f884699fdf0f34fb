/*
 * Uses reflection to find the name of the first property, then the first field, whose value
 * converted to TS the caller's comparer reports equal to a given value. A member that throws while
 * being read, converted or compared is logged at debug level and skipped. Any other failure also
 * logs and ends in an empty string.
 */
using System;
using ZENMETIX.Toolbox.Data.Conversion;

namespace ZENMETIX.Toolbox.Data.Extensions
{
   public static class ObjectReflectExtensions
   {
      /// <summary>
      /// Chooses whether properties, fields or both are searched.
      /// </summary>
      public enum MemberSpec
      {
         Field,
         Property,
         All
      }
      /// <summary>
      /// Returns "" when comparer is null or nothing matches. With All, properties are tried before
      /// fields, so a matching property wins over a matching field; within each group, order is
      /// whatever reflection returns.
      /// </summary>
      public static string GetMemberNameForValue<TS>(this object self, TS value, ObjectExtensions.ObjectEqualDelegates<TS> comparer, MemberSpec memberType = MemberSpec.All)
      {
         if (comparer == null) { return ""; }
         try
         {
            Type objType = self.GetType();

            // Properties
            if (memberType == MemberSpec.All || memberType == MemberSpec.Property)
            {
               // Static and non-public members are searched too. Indexed properties throw when
               // read with null index arguments and are skipped by the inner catch.
               var properties = objType.GetProperties(System.Reflection.BindingFlags.Instance |
                                               System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public |
                                               System.Reflection.BindingFlags.NonPublic |
                                               System.Reflection.BindingFlags.FlattenHierarchy);
               foreach (var property in properties)
               {
                  try
                  {
                     var propValue = property.GetValue(self , null);
                     // Both sides reach the comparer as TS because each member value first passes
                     // through Converter.ConvertTo<TS>.
                     if (comparer(value , Converter.ConvertTo<TS>(propValue)))
                     {
                        return property.Name;
                     }
                  }
                  catch (Exception ex)
                  {
                     new Base.ObjectBase().LogDebug(ex);
                     // continue
                  }
               }
            }
            // Fields
            if (memberType == MemberSpec.All || memberType == MemberSpec.Field)
            {
               var fields = objType.GetFields(System.Reflection.BindingFlags.Instance |
                                               System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public |
                                               System.Reflection.BindingFlags.NonPublic |
                                               System.Reflection.BindingFlags.FlattenHierarchy);
               foreach (var member in fields)
               {
                  try
                  {
                     var propValue = member.GetValue(self);
                     if (comparer(value , Converter.ConvertTo<TS>(propValue)))
                     {
                        return member.Name;
                     }
                  }
                  catch (Exception ex)
                  {
                     new Base.ObjectBase().LogDebug(ex);
                     // continue
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // Reached, for example, when self is null and GetType throws; the method then falls
            // through to "".
            new Base.ObjectBase().LogDebug(ex);
            // returns ""
         }
         return "";
      }
   }
}
