/*
 * Reads and writes lists of configuration objects as lines of separator-delimited text. Each token
 * position maps to the property whose ConfigCsvAttribute carries that index. Static helpers look
 * for types tagged with ConfigFileNameAttribute, match a file name to a type, and build a producer
 * delegate that creates instances for the loaders. The filtered loaders funnel into the Load that
 * takes an explicit element type; it fills one new object per non-blank line through
 * ReadConfigLine and appends it to the caller's List<T>, subject to the validity and enabled
 * filters. Problems are collected in the inherited mErrors_ list instead of being thrown, and Save
 * moves the current file to the backup name before writing header, column and data lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using ConfigImport;
using ConfigImport.Attributes;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Base.Delegates;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.IO;
using ZENMETIX.Toolbox.IO.Extensions;

namespace ZENMETIX.Toolbox.Config
{
    public class ConfigReaderWriterCsv : ConfigReaderWriter
    {
    

    /// <summary>
    /// The separator defaults to a semicolon and is handed to the base class; Encoding.Default is
    /// used by both the StreamReader in Load and the StreamWriter in Save unless the Encoding
    /// property is changed afterwards.
    /// </summary>
    public ConfigReaderWriterCsv(string fileName, string oldBackupFileName = null, string seperator = ";") : base(fileName, oldBackupFileName, seperator)
        {
            Encoding = Encoding.Default;
        }

    #region Statics
    /// <summary>
    /// Groups a flat list by each element's runtime type, keeping list order inside each group; for
    /// example [A1, B1, A2] yields {A: [A1, A2], B: [B1]}. A null element throws at GetType.
    /// </summary>
    public static IDictionary<Type, IList<object>> ToConfigDictionary(IList<object> list)
    {
        IDictionary<Type, IList<object>> dict = new Dictionary<Type, IList<object>>();
        foreach (var setting in list)
        {
            if (!dict.ContainsKey(setting.GetType()))
            {
                dict.Add(setting.GetType(), new List<object>());
            }
            dict[setting.GetType()].Add(setting);
        }
        return dict;
    }
    /// <summary>
    /// Directory.GetFiles treats the attribute's FileName as a search pattern in the top directory
    /// only. A type's list is filled only when exactly one file matches; zero or several matches
    /// leave that list untouched. Only valid lines are kept, and disabled and comment entries are
    /// kept as well.
    /// </summary>
    public static void LoadAllFromDirectory(string directory, Dictionary<Type, List<Object>> configTypes)
    {
        foreach (KeyValuePair<Type, List<object>> type in configTypes)
        {
            Type currentType = type.Key;
            foreach (object attribute in currentType.GetCustomAttributes(typeof(ConfigFileNameAttribute), true))
            {
                ConfigFileNameAttribute configFile = attribute as ConfigFileNameAttribute;
                if (configFile != null)
                {
                    string[] files = Directory.GetFiles(directory, configFile.FileName, SearchOption.TopDirectoryOnly);
                    if (files.Length == 1)
                    {
                        ConfigReaderWriterCsv reader = new ConfigReaderWriterCsv(files[0], null);
                        reader.LoadOnlyValid(() => Activator.CreateInstance(currentType), type.Value);
                    }
                }
            }
        }
    }
    public static IList<object> LoadOnlyEnabledAndValidConfigFiles(string fileName, IList<Type> configTypes)
    {
        IList<object> configList = new List<object>();
        // The type is chosen from the lowercased name passed through FileNameWithoutPath, and
        // IsConfigFile compares it case-insensitively. When no type matches, the producer is null
        // and an empty list is returned without opening the file.
        ProducerDelegate<object> producer = GetProducer(fileName.ToLowerInvariant().FileNameWithoutPath(DirecorySeparator.All, true), configTypes);
        if (producer != null)
        {
            ConfigReaderWriterCsv objReader = new ConfigReaderWriterCsv(fileName, null);
            objReader.LoadOnlyValidAndEnabled(producer, configList);
        }
        return configList;
    }
    public static IList<object> LoadConfigFiles(string fileName, IList<Type> configTypes, bool loadOnlyValid)
    {
        IList<object> configList = new List<object>();
        // The same lookup as the enabled-only loader; loadOnlyValid becomes ignoreInvalid, so true
        // drops lines that reported a conversion error and false keeps them. State is not filtered
        // here.
        ProducerDelegate<object> producer = GetProducer(fileName.ToLowerInvariant().FileNameWithoutPath(DirecorySeparator.All, true), configTypes);
        if (producer != null)
        {
            ConfigReaderWriterCsv objReader = new ConfigReaderWriterCsv(fileName, null);
            objReader.Load(producer, configList, ignoreInvalid: loadOnlyValid);
        }
        return configList;
    }
    
    /// <summary>
    /// Returns the FileName of the first ConfigFileNameAttribute found, inherited ones included, or
    /// null when the type has none.
    /// </summary>
    public static string GetConfigFileName(Type type)
    {
        object[] attributes = type.GetCustomAttributes(typeof(ConfigFileNameAttribute), true);
        if (attributes.Any())
        {
            ConfigFileNameAttribute configFileName = (ConfigFileNameAttribute)attributes.First();
            if (configFileName != null)
            {
                return configFileName.FileName;
            }
        }
        return null;
    }
    public static IList<Type> GetTypesWithConfigAttribute(Assembly assembly, string pattern = "")
    {
        // Turns a wildcard pattern into an anchored regex. Regex.Escape turns * and ? into \* and
        // \?, which are then replaced, so "lamp*.csv" becomes "^lamp.*\.csv$". A null or empty
        // pattern is left as it is and means every type that has a config file name is returned.
        // The match is case-sensitive.
        pattern = String.IsNullOrEmpty(pattern) ? pattern : "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        IList<Type> returnList = new List<Type>();
        Type[] types = assembly.GetTypes();
        foreach (Type type in types)
        {
            string fileName = GetConfigFileName(type);
            if ((fileName != null))
            {
                if (String.IsNullOrEmpty(pattern))
                {
                    returnList.Add(type);
                }
                else
                if (Regex.Match(fileName, pattern).Success)
                {
                    returnList.Add(type);
                }
            }
        }
        return returnList;
    }
    
    /// <summary>
    /// Returns a producer for the first type whose attribute file name equals componentFileName
    /// ignoring case, or null when none does. The lambda captures the per-iteration loop variable,
    /// so it creates the matched type each time it is invoked.
    /// </summary>
    public static ProducerDelegate<object> GetProducer(string componentFileName, IEnumerable<Type> types)
    {
        foreach (Type type in types)
        {
            ConfigFileNameAttribute fileName;
            if (IsConfigFile(componentFileName, type, out fileName))
            {
                return () => Activator.CreateInstance(type);
            }
        }
        return null;
    }
    /// <summary>
    /// Both sides are lowercased with ToLowerInvariant. The out parameter receives the matching
    /// attribute, or null when the method returns false.
    /// </summary>
    private static bool IsConfigFile(string filename, Type type, out ConfigFileNameAttribute lampsConfig)
    {
        foreach (object attribute in type.GetCustomAttributes(typeof(ConfigFileNameAttribute), true))
        {
            ConfigFileNameAttribute attr = attribute as ConfigFileNameAttribute;
            if (attr != null)
            {
                if (attr.FileName.ToLowerInvariant() == filename.ToLowerInvariant())
                {
                    lampsConfig = attr;
                    return true;
                }
            }
        }
        lampsConfig = null;
        return false;
    }
    /// <summary>
    /// Unlike the pattern overload, only the first attribute is checked, and its name must equal
    /// one of fileNames exactly, case included. A ReflectionTypeLoadException is logged and turned
    /// into an empty list.
    /// </summary>
    public static IList<Type> GetTypesWithConfigAttribute(Assembly assembly, string[] fileNames)
    {
        try
        {
            IList<Type> returnList = new List<Type>();
            Type[] types = assembly.GetTypes();
            foreach (Type type in types)
            {
                object[] attributes = type.GetCustomAttributes(typeof(ConfigFileNameAttribute), true);
                if (attributes.Length > 0)
                {
                    string configFileName = ((ConfigFileNameAttribute)attributes[0]).FileName;
                    if (fileNames.Any(a => a == configFileName))
                    {
                        returnList.Add(type);
                    }
                }
            }
            return returnList;
        }
        catch (ReflectionTypeLoadException e)
        {
            new ObjectBase().LogDebug("GetTypesWithConfigAttribute: " + e);
        }
        return new List<Type>();
    }
    #endregion

    
    #region Properties

        public Encoding Encoding { get; set; }
        
    #endregion

            #region Filtered Loader

        /// <summary>
        /// Overloads without a producer pass null, so Load creates each entry with
        /// Activator.CreateInstance on the list's generic argument. With enabledOnly, ConfigBase
        /// entries are kept only when State is Enabled, and objects that are not ConfigBase always
        /// pass.
        /// </summary>
        public void LoadOnlyEnabledAndValid(object settings)
        {
            Load(null, settings, false, trimElements: true, ignoreInvalid: true, enabledOnly: true);
        }
        public void LoadOnlyEnabledAndValid(object settings, bool removeEmptyElements)
        {
            Load(null, settings, removeEmptyElements, trimElements: true, ignoreInvalid: true, enabledOnly: true);
        }
        public void LoadOnlyEnabledAndValid(object settings, bool removeEmptyElements, bool trimElements)
        {
            Load(null, settings, removeEmptyElements, trimElements, ignoreInvalid: true, enabledOnly: true);
        }

        /// <summary>
        /// Producer variants let the list's element type differ from the created type.
        /// LoadOnlyEnabledAndValidConfigFiles relies on this, because its List&lt;object&gt; alone
        /// would make Load instantiate plain object.
        /// </summary>
        public void LoadOnlyValidAndEnabled(ProducerDelegate<object> producer, object settings)
        {
            Load(producer, settings, false, trimElements: true, ignoreInvalid: true, enabledOnly: true);
        }
        public void LoadOnlyValidAndEnabled(ProducerDelegate<object> producer, object settings, bool removeEmptyElements)
        {
            Load(producer, settings, removeEmptyElements, trimElements: true, ignoreInvalid: true, enabledOnly: true);
        }
        public void LoadOnlyValidAndEnabled(ProducerDelegate<object> producer, object settings, bool removeEmptyElements, bool trimElements)
        {
            Load(producer, settings, removeEmptyElements, trimElements, ignoreInvalid: true, enabledOnly: true);
        }

        public void LoadOnlyValid(object settings)
        {
            Load(null, settings, false, trimElements: true, ignoreInvalid: true, enabledOnly: false);
        }
        public void LoadOnlyValid(object settings, bool removeEmptyElements)
        {
            Load(null, settings, removeEmptyElements, trimElements: true, ignoreInvalid: true, enabledOnly: false);
        }
        public void LoadOnlyValid(object settings, bool removeEmptyElements, bool trimElements)
        {
            Load(null, settings, removeEmptyElements, trimElements, ignoreInvalid: true, enabledOnly: false);
        }

        public virtual void LoadOnlyValid(ProducerDelegate<object> producer, object settings)
        {
            Load(producer, settings, false, trimElements: true, ignoreInvalid: true, enabledOnly: false);
        }
        public virtual void LoadOnlyValid(ProducerDelegate<object> producer, object settings, bool removeEmptyElements)
        {
            Load(producer, settings, removeEmptyElements, trimElements: true, ignoreInvalid: true, enabledOnly: false);
        }
        public virtual void LoadOnlyValid(ProducerDelegate<object> producer, object settings, bool removeEmptyElements, bool trimElements, bool ignoreInvalid)
        {
            Load(producer, settings, removeEmptyElements, trimElements, ignoreInvalid: true, enabledOnly: false);
        }

        public virtual void LoadOnlyValid(ProducerDelegate<object> producer, object settings, bool removeEmptyElements, bool trimElements, bool ignoreInvalid, bool enabledOnly)
        {
            Load(producer, settings, removeEmptyElements, trimElements, true, enabledOnly);
        }

        #endregion
        
        #region Public Functions
        /// <summary>
        /// Goes to the base class loader with fixed flags, not to the CSV line reader below.
        /// </summary>
        public void Load(object settings)
        {
            base.Load(settings, false, true);
        }
        /// <summary>
        /// Core loader: validates the target list, then reads the file line by line. Blank and
        /// whitespace-only lines are skipped but still counted, so the stored line number matches
        /// the physical line in the file. ReadConfigLine fills each new object, and the flags
        /// decide whether it is appended.
        /// </summary>
        public virtual void Load(ProducerDelegate<object> producer, object settings, Type configType, bool removeEmptyElements = false, bool trimElements = true,
        bool ignoreInvalid = false, bool enabledOnly = false
            )
        {
            
            // Each guard only records a ConfigError and returns, so a wrong target type leaves the
            // caller with an unchanged object and an entry in the error list.
            if (!settings.GetType().IsGenericType)
            {
                ConfigError configError = new ConfigError() {ErrorException = new Exception("ReadConfigLine Exception: object is not a generic list"), ConfigObject = settings};
                mErrors_.Add(configError);
                return;
            }
            if (settings.GetType().GetGenericTypeDefinition() != typeof(List<>))
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("ReadConfigLine Exception: object is not a generic list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return;
            }
            IList dataList = settings as IList;
            if (dataList == null)
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("ReadConfigLine Exception: object is not a list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return;
            }
            // A missing file loads nothing and records no error.
            if (mConfigFileName_.FileExists())
            {
                using (FileStream fs = mConfigFileName_.OpenRead())
                {
                    StreamReader reader = new StreamReader(fs, Encoding);
                    string line;
                    int lineNr = 0;
                    while ((line = reader.ReadLine()) != null)
                    {
                        ++lineNr;
                        if (!line.Trim().IsNullOrEmpty())
                        {
                            object obj;
                            List<PropertyInfo> lineProps;
                            if (producer != null)
                            {
                                // A produced object may be a subtype of configType, so its
                                // line-number properties are taken from its runtime type.
                                obj = producer.Invoke();
                                lineProps = GetLineProperties(obj);
                            }
                            else
                            {
                                obj = System.Activator.CreateInstance(configType);
                                lineProps = GetLineProperties(configType);
                            }
                            // ReadConfigLine returns true when at least one token failed to
                            // convert or assign.
                            bool error = ReadConfigLine(obj, line, lineNr, lineProps, removeEmptyElements, trimElements);
                            // The object is appended when ignoreInvalid is false or the line had
                            // no error. With ignoreInvalid true, one bad token drops the whole
                            // line, while a pure comment line returns false and is kept.
                            if (!ignoreInvalid || !error)
                            {
                                // The enabled filter skips Disabled and Comment entries. Continue
                                // skips the Add but goes on reading the next line.
                                if (enabledOnly)
                                {
                                    ConfigBase baseObj = obj as ConfigBase;
                                    if (baseObj != null)
                                    {
                                        if (baseObj.State != ConfigState.Enabled)
                                        {
                                            continue;
                                        }
                                    }
                                }
                                dataList.Add(obj);
                            }
                        }
                    }
                }
            }
        }
        public virtual void Load(ProducerDelegate<object> producer, object settings, bool removeEmptyElements = false,bool trimElements = true,
        bool ignoreInvalid = false, bool enabledOnly = false)
        {
            // The checks are repeated here because GetGenericArguments is only meaningful on a
            // generic type. List<Lamp> yields Lamp as the element type for the core loader.
            if (!settings.GetType().IsGenericType)
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("ReadConfigLine Exception: object is not a generic list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return;
            }
            if (settings.GetType().GetGenericTypeDefinition() != typeof(List<>))
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("ReadConfigLine Exception: object is not a generic list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return;
            }
            Type configType = settings.GetType().GetGenericArguments()[0];
            Load(producer, settings, configType, removeEmptyElements, trimElements, ignoreInvalid, enabledOnly);
        }

        /// <summary>
        /// Returns an empty array for a null line. Trimming runs before empty removal, so tokens
        /// "a", " ", "b" become "a", "b" when both flags are set, but stay three when only
        /// removeEmpty is set, because " " is not empty until trimmed.
        /// </summary>
        public static string[] SplitConfigLineCsvFormat(string line, string splitchar, bool removeEmpty, bool trimElements)
        {
            if (line == null)
            {
                return new string[0];
            }
            string[] elements = StringExtensions.Split(line, splitchar);
            if (trimElements)
            {
                for (int i = 0; i < elements.Length; i++)
                {
                    if (elements[i] != null)
                    {
                        elements[i] = elements[i].Trim();
                    }
                }
            }
            if (removeEmpty)
            {
                List<string> nonEmpty = new List<string>();
                foreach (string element in elements)
                {
                    if (!string.IsNullOrEmpty(element))
                    {
                        nonEmpty.Add(element);
                    }
                }
                elements = nonEmpty.ToArray();
            }
            return elements;
        }
       
        /// <summary>
        /// Fills one object from one line and returns whether any token failed. The apostrophe
        /// marks a comment: it is detected and stripped before splitting.
        /// </summary>
        protected bool ReadConfigLine(object settings, string line, int lineNumber, List<PropertyInfo> lineProps,
        bool removeEmptyElements, bool trimElements)
        {
            bool hasError = false;
            ConfigBase cfg = settings as ConfigBase;
            bool isCommentLine = IsCommentLine(line, "'");
            string lineWithoutCommentChar = RemoveCommentTags(line, "'");
            string[] tokens = SplitConfigLineCsvFormat(lineWithoutCommentChar, mConfigElementSeperator_, removeEmptyElements, trimElements);
            // A commented line with exactly one token becomes a pure comment entry holding the
            // text and returns early without setting properties. A commented line with more tokens
            // is parsed as a Disabled entry, so saving and reloading keeps disabled rows.
            if (isCommentLine && cfg != null)
            {
                //line consists only of commented object
                if (tokens.Length == 1)
                {
                    cfg.Comment = lineWithoutCommentChar;
                    cfg.State = ConfigState.Comment;
                    return false;
                }
                cfg.State = ConfigState.Disabled;
            }
            //store linenumber
            foreach (PropertyInfo propertyInfo in lineProps)
            {
                try
                {
                    // Every ConfigLineAttribute property receives the one-based line number
                    // converted to its own type; a failed conversion is only logged and does not
                    // count as a line error.
                    propertyInfo.SetValue(settings, Converter.ConvertTo(lineNumber, propertyInfo.PropertyType), null);
                }
                catch (Exception ex)
                {
                    LogDebug(ex);
                }
            }

            // Tokens map by position: token i goes to the property whose ConfigCsvAttribute Index
            // is i. A position without such a property is skipped silently.
            if (tokens.Length > 0)
            {
                ushort configPropertyIndex = 0;
                int configTypePropCount = settings.GetType().GetProperties().Length;
                foreach (string token in tokens)
                {
                    try
                    {
                        // The bound is the count of all public properties, not only the indexed
                        // ones; with three properties, positions 0 through 3 are still tried and
                        // the loop stops at position 4.
                        if (configPropertyIndex > configTypePropCount)
                        {
                            break;
                        }
                        PropertyInfoObject configPropInfo = GetConfigPropInfo(settings, configPropertyIndex);
                        if (configPropInfo != null)
                        {
                            try
                            {
                                configPropInfo.SetObjectValue(settings, token);
                            }
                            catch (Exception propertyError)
                            {
                                // On a commented line, a value that fails to convert turns the
                                // whole object into a comment holding the raw text instead of an
                                // error. A commented column header with non-text fields therefore
                                // reloads as a comment.
                                if (isCommentLine)
                                {
                                    if (cfg != null)
                                    {
                                        cfg.State = ConfigState.Comment;
                                        cfg.Comment = lineWithoutCommentChar;
                                    }
                                }
                                else
                                {
                                    // The error records the property name and type, the zero-based
                                    // token position and the line number, plus the texts of the
                                    // property's ConfigCommentCsv when it has one.
                                    ConfigError configError = new ConfigError()
                                    {
                                        ErrorException = propertyError,
                                        ConfigObject = settings,
                                        PropertyName = configPropInfo.PropertyInfo.Name,
                                        PropertyType = configPropInfo.PropertyInfo.PropertyType,
                                    };
                                    // Failures while reading the comment attribute are swallowed
                                    // so the conversion error itself is still recorded.
                                    try
                                    {
                                        ConfigCommentCsv attribute = GetCommentForProperty(configPropInfo.PropertyInfo);
                                        if (attribute != null)
                                        {
                                            configError.Comment[ConfigError.CommentSection.Name] = attribute.Comment??"";
                                            configError.Comment[ConfigError.CommentSection.ErrorText] = attribute.ErrorText??"";
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    configError.Comment[ConfigError.CommentSection.Position] = Converter.ConvertTo<string>(configPropertyIndex);
                                    configError.Comment[ConfigError.CommentSection.LineNr] = Converter.ConvertTo<string>(lineNumber);
                                    mErrors_.Add(configError);
                                    hasError = true;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // This outer handler catches failures outside the assignment, such as the
                        // property lookup, so its error record has no property name or type.
                        if (isCommentLine)
                        {
                            if (cfg != null)
                            {
                                cfg.State = ConfigState.Comment;
                                cfg.Comment = lineWithoutCommentChar;
                            }
                        }
                        else
                        {
                            ConfigError configError = new ConfigError()
                            {
                                ErrorException = ex,
                                ConfigObject = settings,
                                Comment = {[ConfigError.CommentSection.Position] = Converter.ConvertTo<string>(configPropertyIndex), [ConfigError.CommentSection.LineNr] = Converter.ConvertTo<string>(lineNumber)},
                            };
                            mErrors_.Add(configError);
                            hasError = true;
                        }
                    }
                    // The position advances after failures too, so later tokens keep their column.
                    configPropertyIndex++;
                }
            }
            return hasError;
        }
        
        

        #endregion



        #region Save

        /// <summary>
        /// Writes the apostrophe-prefixed column line: for indexes 0, 1, 2 and onward it writes the
        /// property's ConfigCommentCsv comment, or its name when there is none. The walk stops at
        /// the first index with no property, so a gap in the indexes ends the row there.
        /// </summary>
        protected void WriteCommentLine(StreamWriter fs, Type objectType)
        {
            byte idx = 0;
            fs.Write("'");
            PropertyInfoObject config;
            while ((config = GetConfigPropInfo(objectType, idx)) != null)
            {
                if (idx != 0)
                {
                    fs.Write(mConfigElementSeperator_);
                }
                
                object[] attributes = config.PropertyInfo.GetCustomAttributes(typeof(ConfigCommentCsv), true) as ConfigCommentCsv[];

                if (attributes != null && attributes.Length > 0)
                {
                    fs.Write(((ConfigCommentCsv)attributes[0]).Comment);
                }
                else
                {
                    fs.Write(config.PropertyInfo.Name);
                }
                idx++;
            }
            fs.WriteLine();
        }
        /// <summary>
        /// Walks the same consecutive indexes as the column line, so data fields line up with
        /// header columns. A null value is written as an empty field and other values through
        /// ToString.
        /// </summary>
        protected void WriteConfigLine(StreamWriter fs, object setting)
        {
            byte idx = 0;
            PropertyInfoObject config;
            while ((config = GetConfigPropInfo(setting, idx)) != null)
            {
                if (idx != 0)
                {
                    fs.Write(mConfigElementSeperator_);
                }
                // The value is written only from inside the callback; if
                // GetObjectValueAfterCondition does not invoke it, the field stays empty between
                // separators.
                config.GetObjectValueAfterCondition(setting, delegate(object data)
                                                   {
                                                       fs.Write(data != null ? data.ToString() : "");
                                                   });
                idx++;
            }
            fs.WriteLine();
        }
        /// <summary>
        /// Returns the first ConfigCommentCsv on the property, or null.
        /// </summary>
        protected ConfigCommentCsv GetCommentForProperty(PropertyInfo propertyInfo)
        {
            ConfigCommentCsv[] attributes = propertyInfo.GetCustomAttributes(typeof(ConfigCommentCsv), true) as ConfigCommentCsv[];
            if (attributes != null && attributes.Length > 0)
            {
                return attributes[0];
            }
            return null;
        }
        /// <summary>
        /// Used for objects that are not ConfigBase: the first property carrying exactly one
        /// ConfigAttributeIsCommentCsv decides. Its value is returned when it is a bool; otherwise
        /// false is returned without checking further properties.
        /// </summary>
        protected bool IsCommentLine(object setting)
        {
            PropertyInfo[] properties = setting.GetType().GetProperties();
            foreach (PropertyInfo propertyInfo in properties)
            {
                ConfigAttributeIsCommentCsv[] attributes = propertyInfo.GetCustomAttributes(typeof(ConfigAttributeIsCommentCsv), true) as ConfigAttributeIsCommentCsv[];
                if (attributes != null && attributes.Length == 1)
                {
                    object value = propertyInfo.GetValue(setting, null);
                    if (value is bool)
                    {
                        bool data = (bool)value;
                        return data;
                    }
                    return false;
                }
            }
            return false;
        }
        protected List<PropertyInfo> GetLineProperties(object obj)
        {
            return GetLineProperties(obj.GetType());
        }
        /// <summary>
        /// Collects the properties marked ConfigLineAttribute, which ReadConfigLine fills with the
        /// source line number.
        /// </summary>
        protected List<PropertyInfo> GetLineProperties(Type type)
        {
            //search all line properties
            List<PropertyInfo> lineProps = new List<PropertyInfo>();
            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo propertyInfo in properties)
            {
                ConfigLineAttribute[] attributes = propertyInfo.GetCustomAttributes(typeof(ConfigLineAttribute), true) as ConfigLineAttribute[];
                if (attributes != null && attributes.Length > 0)
                {
                    lineProps.Add(propertyInfo);
                }
            }
            return lineProps;
        }
        protected PropertyInfoObject GetConfigPropInfo(object obj, ushort index)
        {
            Type type = obj.GetType();
            return GetConfigPropInfo(type, index);
        }
        /// <summary>
        /// Scans all public properties on every call and returns the first one whose
        /// ConfigCsvAttribute Index equals index, after ParseAttributes has run. Null means no
        /// property has that index, and the writers treat that as the end of the row.
        /// </summary>
        protected PropertyInfoObject GetConfigPropInfo(Type type, ushort index)
        {
            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo propertyInfo in properties)
            {
                ConfigCsvAttribute[] attributes = propertyInfo.GetCustomAttributes(typeof(ConfigCsvAttribute), true) as ConfigCsvAttribute[];
                if (attributes != null && attributes.Length > 0)
                {
                    foreach (ConfigCsvAttribute attribute in attributes)
                    {
                        if (attribute.Index == index)
                        {
                            PropertyInfoObject config = new PropertyInfoObject() {PropertyInfo = propertyInfo};
                            config.ParseAttributes();
                            return config;
                        }
                    }
                }
            }
            return null;
        }
       
        #endregion

        /// <summary>
        /// Saves with no file header and with the column line.
        /// </summary>
        public override bool Save(object settings)
        {
            return Save(settings, null);
        }
        public virtual bool Save(object settings, List<string> fileHeader)
        {
            return Save(settings, fileHeader, true);
        }
        /// <summary>
        /// Validates the list, ensures the directory exists, clears ReadOnly on the file and its
        /// backup, replaces the backup with the current file, then writes the new file. Each
        /// preparatory step logs its failure and carries on, so only failures in the writing stage
        /// change the result.
        /// </summary>
        public virtual bool Save(object settings, List<string> fileHeader, bool writeColumnHeader)
        {
            if (!settings.GetType().IsGenericType)
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("WriteConfigLine Exception: object is not a generic list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return false;
            }
            if (settings.GetType().GetGenericTypeDefinition() != typeof(List<>))
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("WriteConfigLine Exception: object is not a generic list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return false;
            }
            IList dataList = settings as IList;
            if (dataList == null)
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("WriteConfigLine Exception: object is not a list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return false;
            }
            bool success = true;

            //create dir if not exists
            string filePath = mConfigFileName_.GetFileDirectory();
            if (!filePath.DirectoryExists())
            {
                filePath.DirectoryCreate();
            }
            
            #region Remove Readonly
            try
            {
                if (mConfigFileName_.FileExists())
                {
                    FileInfo fileInfo = new FileInfo(mConfigFileName_);
                    if ((fileInfo.Attributes & FileAttributes.ReadOnly) > 0)
                    {
                        // XOR clears only the ReadOnly bit because the check above found it set;
                        // other attributes are kept.
                        fileInfo.Attributes = fileInfo.Attributes ^ FileAttributes.ReadOnly;
                    }
                }
            }
            catch (Exception ex)
            {
                LogDebug("ConfigReaderWriteCsv: Save1: " + ex.Message);

            }
            try
            {
                if (mConfigFileNameOldBackup_.FileExists())
                {
                    FileInfo fileInfo = new FileInfo(mConfigFileNameOldBackup_);
                    if ((fileInfo.Attributes & FileAttributes.ReadOnly) > 0)
                    {
                        fileInfo.Attributes = fileInfo.Attributes ^ FileAttributes.ReadOnly;
                    }
                }
            }
            catch (Exception ex)
            {
                LogDebug("ConfigReaderWriteCsv: Save2: " + ex.Message);

            }
            #endregion
            
            // File.Move fails when the destination exists, so the old backup is deleted first.
            // When there is no current file yet, the move fails, is logged, and the save still
            // writes the new file.
            try
            {
                if (mConfigFileNameOldBackup_.FileExists())
                {
                    mConfigFileNameOldBackup_.FileDelete();
                }
            }
            catch (Exception ex)
            {
                LogDebug("ConfigReaderWriteCsv: Save3: " + ex.Message);
            }
            try
            {
                File.Move(mConfigFileName_, mConfigFileNameOldBackup_);
            }
            catch (Exception ex)
            {
                LogDebug("ConfigReaderWriteCsv: Save4: " + ex.Message);
            }
            try
            {
                // Output order is the fileHeader lines verbatim, then the column line, then one
                // line per entry.
                using (StreamWriter fs = new StreamWriter(mConfigFileName_.OpenWrite(true), Encoding))
                {
                    try
                    {
                        if (fileHeader != null)
                        {
                            foreach (string line in fileHeader)
                            {
                                fs.WriteLine(line);
                            }
                        }
                        // The column line is built from the first element's type and applies to
                        // every row, and an empty list gets no column line.
                        if (writeColumnHeader && dataList.Count > 0)
                        {
                            Type type = dataList[0].GetType();
                            WriteCommentLine(fs, type);
                        }
                        foreach (object setting in dataList)
                        {
                            ConfigBase baseSetting = setting as ConfigBase;
                            if (baseSetting != null)
                            {
                                // Disabled entries are written as an apostrophe followed by their
                                // fields, so with separator ";" values 5 and "x" become "'5;x",
                                // which ReadConfigLine reloads as Disabled. Comment entries write
                                // only their stored text, and every other state writes a plain
                                // row.
                                switch (baseSetting.State)
                                {
                                    case ConfigState.Disabled:
                                        fs.Write("'");// mark the line as comment
                                        WriteConfigLine(fs, setting);
                                        break;
                                    case ConfigState.Comment:
                                        fs.Write("'");
                                        fs.Write(baseSetting.Comment);
                                        fs.WriteLine();
                                        break;
                                    default:
                                        WriteConfigLine(fs, setting);
                                        break;
                                }
                            }
                            else
                            {
                                // Objects that are not ConfigBase get the comment prefix only from
                                // their comment flag property.
                                if (IsCommentLine(setting))
                                {
                                    fs.Write("'");
                                }
                                WriteConfigLine(fs, setting);
                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        // A write failure sets the result to false, but the flush below still
                        // pushes out what was written.
                        success = false;
                    }
                    try
                    {
                        fs.Flush();
                    }
                    catch (Exception Ex)
                    {
                        success = false;
                    }

                    try
                    {
                        fs.BaseStream.Flush();
                    }
                    catch (Exception Ex)
                    {
                        // A failure flushing the base stream is only logged and does not change
                        // the result.
                        LogDebug("ConfigReaderWriteCsv: Save1: " + Ex.Message);
                    }
                }
            }
            catch (Exception Ex)
            {
                // This handler covers failures opening the file, which make Save return false.
                success = false;
            }

            return success;
        }
    }
}
