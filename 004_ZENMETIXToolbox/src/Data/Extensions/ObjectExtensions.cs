/*
 * Collects general-purpose extensions: a null test, a first-match pattern search,
 * aspect-preserving size scaling, generic argument lookup, enum attribute lookup and a
 * reflection-based deep clone. DeepClone drives InternalDeepClone recursively. Each object is
 * shallow-copied through MemberwiseClone, and its source/copy pair is recorded in parallel lists
 * so that shared and cyclic references map to one copy. Its non-primitive fields and array
 * elements are then replaced with their clones. Field lists come from
 * GetFieldInfosIncludingBaseClasses, which caches them per type name in static state shared by all
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using ZENMETIX.Toolbox.Base.Delegates;
using ZENMETIX.Toolbox.Data.Values;


namespace ZENMETIX.Toolbox.Data.Extensions
{
   public static class ObjectExtensions
   {
      #region Delegatetype Defintion

      public delegate T DefaultGeneratorDelegate<out T>();

      /// <summary>
      /// Equality callback that ObjectReflectExtensions.GetMemberNameForValue uses to compare the
      /// searched value with each member's converted value.
      /// </summary>
      public delegate bool ObjectEqualDelegates<in T>(T src, T tgt);
      #endregion


      #region Public Methods and Operators

      [ExcludeFromCodeCoverage]
      public static bool IsNull(this object self)
      {
         return self == null;
      }

      /// <summary>
      /// Returns an Atom holding the first pattern, in enumeration order, whose (value, pattern)
      /// tuple the delegate accepts. With no match, or with a null delegate (in which case patterns
      /// is not enumerated), it returns an Atom built with the parameterless constructor.
      /// </summary>
      public static Atom<TP> Match<TV, TP>(this TV valueToTest, IEnumerable<TP> patterns,
                                     GenericDelegate<bool, Tuple<TV, TP>> matchDelegate)
      {
         if (matchDelegate != null)
         {
            foreach (var pattern in patterns)
            {
               if (matchDelegate(new Tuple<TV, TP>(valueToTest, pattern)))
               {
                  return new Atom<TP>(pattern);
               }
            }
         }
         return new Atom<TP>();
      }


      /// <summary>
      /// Scales by the smaller ratio so the result fits inside tgt and keeps src's shape. For
      /// example, src 400x200 into tgt 100x100 gives ratios 0.25 and 0.5, so the result is 100x50.
      /// The int casts truncate toward zero.
      /// </summary>
      public static Size SizeAfterScaleToTargetBounds(this Size src, Size tgt, bool ignoreAspectRatio)
      {
         if (ignoreAspectRatio) { return tgt; }
         var ratioWidth  = (float) tgt.Width / src.Width;
         var ratioHeight = (float) tgt.Height / src.Height;
         var ratio       = Math.Min(ratioWidth, ratioHeight);
         return new Size((int) (src.Width * ratio), (int) (src.Height * ratio));
      }

      /// <summary>
      /// Returns the generic argument at the index, or null when type is null or not generic, or
      /// when the index is past the last argument. For example, Dictionary&lt;string,int&gt; with
      /// index 1 yields int.
      /// </summary>
      [ExcludeFromCodeCoverage]
      public static Type GetGenericType(this Type type, uint genericArgumentIndex = 0)
      {
         if (type == null || !type.IsGenericType) return null;

         Type[] types = type.GetGenericArguments();

         if (genericArgumentIndex >= types.Length) return null;

         type = types[genericArgumentIndex];

         return type;
      }


      #region Enumeration extensions

      /// <summary>
      /// self must format to the name of a member of enum type TP, because the first matching
      /// member is indexed directly. The method returns that member's first attribute of type T, or
      /// default(T) when it has none.
      /// </summary>
      [ExcludeFromCodeCoverage]
      public static T GetEnumMemberAttribute<T, TP>(this object self, bool inherited = true)
      {
         var attributes =
            typeof (TP).GetMember(self.ToString())[0].GetCustomAttributes(typeof (T), inherited) as T[];
         if (attributes != null && attributes.Length > 0)
         {
            return attributes[0];
         }
         return default(T);
      }

      #endregion


      #region Deep Clone Support

      /// <summary>
      /// MemberwiseClone is protected, so it is fetched with NonPublic binding and invoked by
      /// reflection to shallow-copy objects of any type.
      /// </summary>
      private static readonly MethodInfo                   CloneMethod        = typeof (object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
      /// <summary>
      /// Stack of full type names along the current clone recursion: each InternalDeepClone call
      /// pushes one name and pops it in its finally block, and DeepClone clears the stack before
      /// starting.
      /// </summary>
      private static readonly List<string>                 sDeep__            = new List<string>();
      /// <summary>
      /// Non-primitive fields per type, keyed by Type.FullName; types whose FullName is null are
      /// never cached.
      /// </summary>
      private static readonly SortedList<string, FieldInfo[]> sTypeCloneCache__ = new SortedList<string, FieldInfo[]>();

      /// <summary>
      /// Each call starts with fresh identity lists, so references shared inside source stay shared
      /// in the copy, while nothing is reused between calls.
      /// </summary>
      public static object DeepClone(this object source)
      {
         sDeep__.Clear();
         object target;
         InternalDeepClone(source, out target, new List<object>(), new List<object>());
         return target;
      }

      private static bool InternalDeepClone(object source, out object target, List<object> blocklist, IList<object> blockDataList)
      {
         target = null;
         if (source == null)
         {
            return true;
         }

         try
         {
            Type sType = source.GetType();
            sDeep__.Add(sType.FullName);

            if (IsPrimitive(sType))
            {
               target = source;
               return true;
            }

            // An identity lookup, not Equals: if this exact object was already cloned in this run,
            // its existing copy is returned, which stops cycles from recursing forever.
            var blockIndex = blocklist.FindIndex(blocked => ReferenceEquals(blocked, source));
            if (blockIndex >= 0)
            {
               target = blockDataList[blockIndex];
               return true;
            }

            object clonedata = CloneMethod.Invoke(source, null);

            // The pair is registered before fields are visited, so a cycle leading back to source
            // finds this copy.
            blocklist.Add(source);
            blockDataList.Add(clonedata);

            const BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

            // Elements of non-primitive arrays are cloned into the copied array in place; arrays
            // of primitives keep the element copy made by MemberwiseClone.
            if (sType.IsArray && !IsPrimitive(sType.GetElementType()))
            {
               var array = (Array) clonedata;
               for (int i = 0; i < array.Length; i++)
               {
                  object arrayTarget;
                  if (InternalDeepClone(array.GetValue(i), out arrayTarget, blocklist, blockDataList))
                  {
                     array.SetValue(arrayTarget, i);
                  }
               }
            }

            // The helper yields only non-primitive fields; primitive and string fields already
            // carry over through MemberwiseClone.
            foreach (FieldInfo fieldInfo in GetFieldInfosIncludingBaseClasses(sType, bindingFlags))
            {
               object sVal = fieldInfo.GetValue(source);

               object streamTarget;
               // The runtime type is checked as well, because a field declared as object may hold
               // a string or primitive, which stays as copied.
               if (sVal != null && !(IsPrimitive(sVal.GetType())) && InternalDeepClone(sVal, out streamTarget, blocklist, blockDataList))
               {
                  fieldInfo.SetValue(clonedata, streamTarget);
               }
            }
            target = clonedata;
            return true;
         }
         finally
         {
            sDeep__.RemoveAt(sDeep__.Count - 1);
         }
      }

      /// <summary>
      /// String, every type whose full name starts with System.Globaliz, and the built-in primitive
      /// value types count as atomic and are never walked. Other value types, such as decimal or
      /// DateTime, count as non-primitive.
      /// </summary>
      public static bool IsPrimitive(this Type type)
      {
         if (type == typeof(String)) return true;
         if (type.FullName != null && type.FullName.StartsWith("System.Globaliz")) { return true; }
         return (type.IsValueType && type.IsPrimitive);
      }

      public static FieldInfo[] GetFieldInfosIncludingBaseClasses(Type type, BindingFlags bindingFlags)
      {
         string cacheKey = type.FullName;
         if (cacheKey != null && sTypeCloneCache__.TryGetValue(cacheKey, out var value)) { return value; }

         var fieldInfos = new List<FieldInfo>(type.GetFields(bindingFlags));

         // Private fields declared in base classes are not returned by GetFields on the derived
         // type, so the chain up to object is walked and fields not yet known by declaring type
         // and name are added.
         while (type.BaseType != null && type.BaseType != typeof (object))
         {
            type = type.BaseType;
            foreach (FieldInfo fieldInfo in type.GetFields(bindingFlags))
            {
               bool same = false;
               foreach (FieldInfo knownField in fieldInfos)
               {
                  if ((knownField.DeclaringType == fieldInfo.DeclaringType) && (knownField.Name == fieldInfo.Name))
                  {
                     same = true;
                     break;
                  }
               }
               if (!same)
               {
                  fieldInfos.Add(fieldInfo);
               }
            }
         }

         var nonPrimitiveFields = new List<FieldInfo>();

         foreach (FieldInfo fieldInfo in fieldInfos)
         {
            if (!(IsPrimitive(fieldInfo.FieldType)))
            {
               nonPrimitiveFields.Add(fieldInfo);
            }
         }
         var filteredFieldInfos = nonPrimitiveFields.ToArray();

         // Later lookups for this type name return the same array without reflecting again.
         if (cacheKey != null) sTypeCloneCache__[cacheKey] = filteredFieldInfos;

         return filteredFieldInfos;
      }

      #endregion

      #endregion
   }
}
