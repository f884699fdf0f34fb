/*
 * XCommandHandlers supplies the methods that the Config attribute on EnumValues names together
 * with the handler type. ValueCreator passes each incoming value to AddEnumValue, ListCreator only
 * makes sure the bag exists and returns null, and SetPropery returns true without acting.
 * XCommandParamDefinition holds a name, a type and the enum bag, and IsEnum reports whether that
 * bag holds any entry.
 */
using ConfigImport.Attributes;
using System;
using System.Collections;
using ZENMETIX.Toolbox.Data.Properties;
using ZENMETIX.Toolbox.Data.Conversion;

namespace ZENMETIX.Toolbox.Data.VoyagerWorkspace.Config
{
   /// <summary>
   /// Provides helper methods for nexus import.
   /// </summary>
   public static class XCommandHandlers
   {

      public static bool SetPropery(object target, object value)
      {
         return true;
      }

      public static object ValueCreator(object target, object value)
      {
         // Only XCommandParam targets receive a value; any other target, or a parameter whose
         // EnumValues is null, yields null.
         var param = (target as XCommandParam);

         Property<string> ret = null;

         if (param != null)
         {
            ret = param.AddEnumValue(value);
         }

         return ret;
      }

      public static IList ListCreator(object target)
      {
         var param = (target as XCommandParam);

         if (param != null && param.EnumValues == null)
         {
            param.EnumValues = new PropertyBag<string>();
         }

         return null;
      }
   }


   public class XCommandParamDefinition
   {
      [Config("name")]
      public string Name { get; set; }

      [Config("type")]
      public string Type { get; set; }

      [Config("enum", true, true, typeof(XCommandHandlers), "SetPropery", "ValueCreator", "ListCreator", null)]
      public PropertyBag<String> EnumValues { get; set; }

      public XCommandParamDefinition()
      {
         EnumValues = new PropertyBag<String>();
      }

      public Property<string> AddEnumValue(object value)
      {
         if (EnumValues == null)
            return null;

         var textVal = value.ConvertTo<String>();
         // The converted text serves as both the name and the value of the new property, and the
         // name is also the key it is stored under.
         var prop = new Property<string>(textVal, textVal);

         EnumValues.Props.Add(prop.Name, prop);

         return prop;
      }

      public bool IsEnum()
      {
         if (EnumValues != null && EnumValues.Props.Count > 0)
         {
            return true;
         }

         return false;
      }
   }
}
