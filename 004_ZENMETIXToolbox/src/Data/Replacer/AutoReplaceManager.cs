/*
 * Fills placeholders for any object from the patterns that the AutoReplace attribute attaches to
 * its methods, properties and fields, looked up by the object's runtime type. The first Replace or
 * ReplaceList call for a type builds its settings through Generate. It caches them in one shared
 * instance keyed by the type's full name, so later calls for that type skip reflection. A
 * non-empty group narrows the work to that group's entries; a null or empty group uses the type's
 * settings as a whole.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZENMETIX.Toolbox.Data.Replacer {
	public class AutoReplaceManager {
		private static AutoReplaceManager _instance;
		/// <summary>
		/// Cache of built settings keyed by Type.FullName; entries are added on first use and never
		/// removed.
		/// </summary>
		readonly SortedList<string, AutoReplaceTypeSettings> mTypeArList__;

		protected AutoReplaceManager () {
			mTypeArList__ = new SortedList<string, AutoReplaceTypeSettings> ();
		}

		public static AutoReplaceManager Instance {
			get { return _instance ?? (_instance = new AutoReplaceManager ()); }
		}

		public string Replace (object obj, string replaceString) {
			return Replace (obj, replaceString, null);
		}

		/// <summary>
		/// The obj argument must not be null, because its runtime type is read first.
		/// </summary>
		public string Replace (object obj, string replaceString, string group) {
			var type = obj.GetType ();
			// A type without a full name can't be cached, so the text comes back unchanged.
			if (type.FullName == null)
				return replaceString;

			if (!mTypeArList__.ContainsKey (type.FullName))
				mTypeArList__[type.FullName] = Generate (type);

			return !string.IsNullOrEmpty (group)
				       ? mTypeArList__[type.FullName].Group (group).Replace (replaceString, obj)
				       : mTypeArList__[type.FullName].Replace (replaceString, obj);
		}

		public bool ReplaceList (object obj, SortedList<string, string> resList) {
			return ReplaceList (obj, null, resList);
		}

		public bool ReplaceList (object obj, string group, SortedList<string, string> resList) {
			var type = obj.GetType ();
			// Same rule as in Replace; here the result is true.
			if (type.FullName == null)
				return true;

			if (!mTypeArList__.ContainsKey (type.FullName))
				mTypeArList__[type.FullName] = Generate (type);

			return !string.IsNullOrEmpty (group)
				       ? mTypeArList__[type.FullName].Group (group).ReplaceKeyValuePairs (resList, obj)
				       : mTypeArList__[type.FullName].ReplaceKeyValuePairs (resList, obj);
		}

		protected AutoReplaceTypeSettings Generate (Type type) {
			var newTypeReplace = new AutoReplaceTypeSettings (type);
			// Methods, properties and fields are scanned alike, both public and non-public. One
			// member may carry several attributes and so add entries to several groups or under
			// several patterns.
			foreach (var m in type.GetMethods (BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy)) {
				var attrs = m.GetCustomAttributes (typeof (AutoReplace), true) as AutoReplace[];
				if (attrs == null || attrs.Length == 0)
					continue;

				foreach (var attr in attrs) {
					var nGroup = newTypeReplace.Group (attr.Group);
					// Storing the group under its own name keeps every group that receives an
					// entry reachable through ReplaceGroups.
					newTypeReplace.ReplaceGroups[nGroup.Name] = nGroup;
					nGroup.Entries.Add (new AutoReplaceEntry (attr.Pattern, m));
				}
			}

			foreach (var m in type.GetProperties (BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy)) {
				var attrs = m.GetCustomAttributes (typeof (AutoReplace), true) as AutoReplace[];
				if (attrs == null || attrs.Length == 0)
					continue;

				foreach (var attr in attrs) {
					var nGroup = newTypeReplace.Group (attr.Group);
					newTypeReplace.ReplaceGroups[nGroup.Name] = nGroup;
					nGroup.Entries.Add (new AutoReplaceEntry (attr.Pattern, m));
				}
			}

			foreach (var m in type.GetFields (BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy)) {
				var attrs = m.GetCustomAttributes (typeof (AutoReplace), true) as AutoReplace[];
				if (attrs == null || attrs.Length == 0)
					continue;

				foreach (var attr in attrs) {
					var nGroup = newTypeReplace.Group (attr.Group);
					newTypeReplace.ReplaceGroups[nGroup.Name] = nGroup;
					nGroup.Entries.Add (new AutoReplaceEntry (attr.Pattern, m));
				}
			}


			return newTypeReplace;
		}
	}
}
