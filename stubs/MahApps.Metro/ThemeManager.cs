// Stand-in for MahApps.Metro's ThemeManager (1.x API): accents are resource dictionaries registered by name,
// and changing the style merges the chosen accent into the application's resources.
using System;
using System.Collections.Generic;
using System.Windows;

namespace MahApps.Metro
{
    public class Accent
    {
        private ResourceDictionary mResources__;

        public Accent(string name, Uri resourceAddress)
        {
            Name = name;
            ResourceAddress = resourceAddress;
        }

        public string Name { get; }

        public Uri ResourceAddress { get; }

        public ResourceDictionary Resources => mResources__ ?? (mResources__ = new ResourceDictionary { Source = ResourceAddress });
    }

    public class AppTheme
    {
        public AppTheme(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class ThemeManager
    {
        private static readonly Dictionary<string, Accent> Accents = new Dictionary<string, Accent>();
        private static readonly Dictionary<string, AppTheme> AppThemes = new Dictionary<string, AppTheme>
        {
            { "BaseLight", new AppTheme("BaseLight") },
            { "BaseDark", new AppTheme("BaseDark") }
        };

        private static Accent sAppliedAccent__;

        public static bool AddAccent(string name, Uri resourceAddress)
        {
            if (Accents.ContainsKey(name))
                return false;
            Accents.Add(name, new Accent(name, resourceAddress));
            return true;
        }

        public static Accent GetAccent(string accentName)
        {
            return Accents.TryGetValue(accentName, out var accent) ? accent : null;
        }

        public static AppTheme GetAppTheme(string appThemeName)
        {
            return AppThemes.TryGetValue(appThemeName, out var appTheme) ? appTheme : null;
        }

        /// <summary>
        /// The stand-in has no theme resources of its own: only the accent is merged.
        /// </summary>
        public static void ChangeAppStyle(Application app, Accent newAccent, AppTheme newTheme)
        {
            if (sAppliedAccent__ != null)
                app.Resources.MergedDictionaries.Remove(sAppliedAccent__.Resources);
            app.Resources.MergedDictionaries.Add(newAccent.Resources);
            sAppliedAccent__ = newAccent;
        }
    }
}
