using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ZENMETIX.Toolbox.Base.Delegates;
using ZENMETIX.Toolbox.Data.Conversion;

namespace ZENMETIX.Toolbox.Data.Extensions
{
   public static class StringExtensions
   {
      public static bool IsNullOrEmpty(this string self)
      {
         return string.IsNullOrEmpty(self);
      }

      public static bool NullOrEmpty(this string self)
      {
         return self.IsNullOrEmpty();
      }

      public static bool HasData(this string self)
      {
         return !self.IsNullOrEmpty();
      }

      /// <summary>
      /// Reads a flag like "T" or "F", null if the string is no flag
      /// </summary>
      public static bool? ToBoolOrNull(this string self)
      {
         var flag = self?.Trim().ToLowerInvariant();
         if (Converter.BoolStringsTrue.Contains(flag)) { return true; }
         if (Converter.BoolStringsFalse.Contains(flag)) { return false; }
         return null;
      }

      public static string RemoveStartIfPresent(this string self, string start)
      {
         return self.StartsWith(start, StringComparison.Ordinal) ? self.Substring(start.Length) : self;
      }

      public static string RemoveEndIfPresent(this string self, string end)
      {
         return self.EndsWith(end, StringComparison.Ordinal) ? self.Substring(0, self.Length - end.Length) : self;
      }

      public static string Append(this string self, params object[] args)
      {
         return self + string.Concat(args);
      }

      public static string Cat(this IEnumerable<string> self, string separator, bool skipEmpty)
      {
         return string.Join(separator, skipEmpty ? self.Where(HasData) : self);
      }

      /// <summary>
      /// Splits at each separator and keeps empty fields, so column positions stay
      /// </summary>
      public static string[] Split(this string self, string separator)
      {
         return self.Split(separator, StringSplitOptions.None);
      }

      public static string[] Split(this string self, string separator, StringSplitOptions options)
      {
         return self.Split(new[] { separator }, options);
      }

      public static string[] Split(this string self, string separator, int count, StringSplitOptions options)
      {
         return self.Split(new[] { separator }, count, options);
      }

      /// <summary>
      /// The lowest index from start on of any of the values, -1 if none is found
      /// </summary>
      public static int IndexOf(this string self, string[] anyOf, int startIndex, StringComparison comparison)
      {
         var found = anyOf.Select(value => self.IndexOf(value, startIndex, comparison)).Where(index => index > -1);
         return found.Any() ? found.Min() : -1;
      }

      /// <summary>
      /// The highest index of any of the values, -1 if none is found
      /// </summary>
      public static int LastIndexOf(this string self, IList<string> anyOf)
      {
         return anyOf.Select(value => self.LastIndexOf(value, StringComparison.Ordinal)).DefaultIfEmpty(-1).Max();
      }

      public static bool Validate(this string self, GenericDelegate<bool, string> validationDelegate)
      {
         return validationDelegate == null || validationDelegate(self);
      }

      /// <summary>
      /// Replaces each of the values in their order
      /// </summary>
      public static string MultiReplace(this string self, IEnumerable<string> oldValues, string newValue)
      {
         return oldValues.Aggregate(self, (current, oldValue) => current.Replace(oldValue, newValue));
      }

      public static string HtmlEncode(this string self)
      {
         return HttpUtility.HtmlEncode(self);
      }
   }
}
