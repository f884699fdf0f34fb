/*
 * Merges translated texts from resource managers into one process-wide key-to-text table, and
 * answers lookups from it; the XAML markup extension below resolves keys through that same table.
 * Init or AddResourceManager must run before lookups, because the table starts empty. When a key
 * is added twice, the first text added wins. Lookups fall back to the key with its dots removed,
 * and otherwise return the key with a marker suffix.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Markup;

namespace renvoVo.Localization
{
  public class ZenmetixLocalization
  {
    private static ZenmetixLocalization sInstance__;
    private static readonly Dictionary<string, string> Translations = new Dictionary<string, string>();

    public static void Init(CultureInfo culture)
    {
      AddResourceManager(Localization.ResourceManager, culture);
    }

    public static void AddAssemblyResource(Assembly assembly, string resourceName, CultureInfo culture)
    {
      var manager = new ResourceManager(resourceName, assembly);
      AddResourceManager(manager, culture);
    }

    public static void AddResourceManager(ResourceManager manager, CultureInfo culture)
    {
      // Passing true for tryParents lets a culture such as de-AT fall back to de and then to the
      // neutral resources.
      foreach (DictionaryEntry e in manager.GetResourceSet(culture, true, true))
      {
        // A key already present is skipped, so a later manager cannot override a text, and the
        // order of registration decides which text is used.
        if (!Translations.ContainsKey(e.Key.ToString()))
        {
          Translations.Add(e.Key.ToString(), e.Value.ToString());
        }
      }
    }

    public string GetLanguage(string key, params object[] format)
    {
      if (string.IsNullOrEmpty(key))
      {
        return "";
      }
      if (Translations.ContainsKey(key))
      {
        if (format.Length == 0)
          return Translations[key];
        return string.Format(Translations[key], format);
      }
      // For example, "Main.Title" is retried as "MainTitle".
      if (Translations.ContainsKey(key.Replace(".", "")))
      {
        var translation = Translations[key.Replace(".", "")];
        if (format.Length == 0)
          return translation;
        return string.Format(translation, format);
      }
      // An unknown key "Foo" yields "Foo_NO_TRANSLATION".
      return key + "_NO_TRANSLATION";
    }

    public IEnumerable<string> GetAllKeys()
    {
      return Translations.Keys;
    }

    public Dictionary<string, string> GetTranslations()
    {
      // Returns the live static dictionary, so any change a caller makes alters every later
      // lookup.
      return Translations;
    }

    public static ZenmetixLocalization Instance => sInstance__ ?? (sInstance__ = new ZenmetixLocalization());
  }

  [ContentProperty("Key")]
  public class Translation : MarkupExtension
  {
    public Translation()
    {
    }

    public Translation(string key)
      : this()
    {
      Key = key;
    }

    public string Key { get; set; }

    public override object ProvideValue(System.IServiceProvider serviceProvider)
    {
      // The text is resolved once, when the XAML loads, so translations added afterwards do not
      // reach elements already created.
      return ZenmetixLocalization.Instance.GetLanguage(Key ?? "");
    }
  }
}
