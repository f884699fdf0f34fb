/*
 * Loads settings objects from XML by mapping child elements and attributes, named by each
 * property's ConfigAttribute KeyName, onto the object's properties. Load reads the file's "root"
 * element, LoadFromNoder takes an element it is given, and both go through InternalLoad.
 * InternalLoad walks the config properties, builds values through the attribute's delegates, the
 * type kernel or Converter, and recurses into nested elements for list items. The line-based
 * helpers at the end work on split text lines and record failures in the error text that Errors
 * returns and resets.
 */
using ConfigImport.Attributes;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Data.Injection;
using ZENMETIX.Toolbox.Enviroment;
using ZENMETIX.Toolbox.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ZENMETIX.Toolbox.IO.Extensions;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ZENMETIX.Toolbox.Config.Extensions;

namespace ZENMETIX.Toolbox.Config
{
    public class XmlConfigReaderWriter
    {
        protected string mConfigFileNameOldBackup_;
        protected string mConfigFileName_;
        protected StringBuilder mErrorBuilder_;
        /// <summary>
        /// Name of the document element Load looks for; a subclass can change it before loading.
        /// </summary>
        protected string mRootNode_ = "root";
        /// <summary>
        /// Creates instances when neither the property nor the attribute supplies one.
        /// </summary>
        protected TypeKernel mTypeKernel_ = Globals.DefaultTypeKernel;

        /// <summary>
        /// XConfigReaderWriter
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="oldBackupFileName"></param>
        public XmlConfigReaderWriter(string fileName, string oldBackupFileName)
        {
            mConfigFileNameOldBackup_ = oldBackupFileName;
            mConfigFileName_ = fileName;
            mErrorBuilder_ = new StringBuilder();
        }

        /// <summary>
        /// Returns all error text gathered since the last read and starts a new buffer, so reading
        /// it twice in a row gives an empty string the second time.
        /// </summary>
        public string Errors
        {
            get
            {
                try
                {
                    return mErrorBuilder_.ToString();
                }
                finally
                {
                    mErrorBuilder_ = new StringBuilder();
                }
            }
        }

        /// <summary>
        /// Load xml file and parse its settup to obj via attributes
        /// </summary>
        /// <param name="settings"></param>
        public virtual void Load(object settings)
        {
            if (mConfigFileName_.FileExists())
            {
                // Only the top-level element named by mRootNode_ is used; a missing file leaves
                // settings unchanged.
                var xElem = XDocument.Load(mConfigFileName_).Element(mRootNode_);
                InternalLoad(xElem, settings);
            }
        }

        /// <summary>
        /// Load xml file and parse its settup to obj via attributes
        /// </summary>
        /// <param name="settings"></param>
        public virtual void LoadFromNoder(XElement xElem, object settings)
        {
            InternalLoad(xElem, settings);
        }

        /// <summary>
        /// For each config property and each of its attributes, list properties fill a collection,
        /// and other properties take their value from matching child elements and then from
        /// matching XML attributes.
        /// </summary>
        protected virtual void InternalLoad(XElement xElement, object obj)
        {
            var attributeInfoDictionary = obj.GetConfigElements();
            foreach (var kvp in attributeInfoDictionary)
            {
                var configAttributes = kvp.Value.PropertyInfo.GetConfigAttributes();
                foreach (var configAttribute in configAttributes)
                {
                    var pi = kvp.Value.PropertyInfo;

                    // The attribute's ListCreateDelegate supplies the list when present; otherwise
                    // the property's current list is reused and new items are appended to it, and
                    // a new list is created by the type kernel and assigned only when that value
                    // is null.
                    if (configAttribute.IsList)
                    {
                        IList newList;
                        if (configAttribute.ListCreateDelegate != null)
                        {
                            newList = configAttribute.ListCreateDelegate(obj);
                        }
                        else
                        {
                            newList = pi.GetValue(obj, null) as IList;
                            if (newList == null)
                            {
                                newList = (IList)mTypeKernel_.Create(pi.PropertyType);
                                SetValue(obj, pi, configAttribute, newList);
                            }
                        }

                        // Items are created as the property type's first generic argument, for
                        // example string for List<string>.
                        var elementType = pi.PropertyType.GetGenericType(0u);
                        // Every child element named by the key becomes one item, which
                        // CreateObject adds to the list in document order. The item is then filled
                        // by ChildHandler if given, otherwise recursively when it has its own
                        // attributes or elements, otherwise from its text through the setter
                        // delegate.
                        foreach (var xelem in xElement.Elements(configAttribute.KeyName))
                        {
                            var o = CreateObject(obj, configAttribute, elementType, xelem, newList);
                            if (configAttribute.ChildHandler != null)
                            {
                                configAttribute.ChildHandler(o, xelem);
                            }
                            else if (xelem.HasAttributes || xelem.HasElements)
                            {
                                InternalLoad(xelem, o);
                            }
                            else if (xelem.Value.Length > 0 && configAttribute.SetterDelegate != null)
                            {
                                SetValue(o, pi, configAttribute, xelem.Value);
                            }
                        }
                    }
                    else
                    {
                        var elementType = pi.PropertyType;
                        // Each matching element is assigned in turn, so when elements repeat the
                        // last one stays.
                        foreach (var xelem in xElement.Elements(configAttribute.KeyName))
                        {
                            var o = CreateObject(obj, configAttribute, elementType, xelem);
                            SetValue(obj, pi, configAttribute, o);
                        }

                        // XML attributes are applied after child elements and therefore win: for
                        // <root Port="80"><Port>81</Port></root> the property ends up as 80.
                        foreach (var xelem in xElement.Attributes(configAttribute.KeyName))
                        {
                            SetValue(obj, pi, configAttribute, Converter.ConvertTo(xelem.Value, elementType));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A SetterDelegate takes over the assignment completely; otherwise the value is set on the
        /// property through reflection.
        /// </summary>
        protected void SetValue(object obj, System.Reflection.PropertyInfo propertyInfo, ConfigAttribute configAttribute, object value)
        {
            if (configAttribute.SetterDelegate != null)
            {
                configAttribute.SetterDelegate(obj, value);
            }
            else
            {
                propertyInfo.SetValue(obj, value, null);
            }
        }

        /// <summary>
        /// A CreateDelegate receives the parent object and the element's text. Otherwise, an
        /// attribute marked HasChilds or an element with empty text gets a new instance from the
        /// type kernel, and any other text is converted to the target type, so "42" for int gives
        /// 42. Non-null results are appended to addList when one is passed.
        /// </summary>
        protected object CreateObject(object obj, ConfigAttribute configAttribute, Type type, XElement valueElement, IList addList = null)
        {
            object newObj;
            if (configAttribute.CreateDelegate != null)
            {
                newObj = configAttribute.CreateDelegate(obj, valueElement.Value);
            }
            else if (configAttribute.HasChilds || valueElement.Value.IsNullOrEmpty())
            {
                newObj = mTypeKernel_.Create(type);
            }
            else
            {
                newObj = Converter.ConvertTo(valueElement.Value, type);
            }

            if (newObj != null && addList != null)
            {
                addList.Add(newObj);
            }

            return newObj;
        }

        /// <summary>
        /// Expects a key and value pair; unknown keys are ignored, and any exception is appended to
        /// the error text instead of being thrown.
        /// </summary>
        protected virtual void ReadConfigLine(object settings, string[] elems)
        {
            if (elems.Length > 1)
            {
                try
                {
                    var property = settings.GetConfigPropInfo(elems[0]);
                    var value = elems[1];

                    if (property != null)
                    {
                        property.SetObjectValue(settings, value);
                    }
                }
                catch (Exception ex)
                {
                    mErrorBuilder_.Append("ReadConfigLine Exception: ").AppendLine(ex.ToString());
                }
            }
        }

        protected static string FilterCommentLines(string line, string commentTag)
        {
            return FilterCommentLines(line, new[] { commentTag });
        }

        /// <summary>
        /// A old methode to filter comments in a line.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="commentTags"></param>
        /// <returns></returns>
        protected static string FilterCommentLines(string line, IEnumerable<string> commentTags)
        {
            if (line != null)
            {
                line = line.Trim();
                if (commentTags != null)
                {
                    foreach (var currentTag in commentTags)
                    {
                        if (line.StartsWith(currentTag))
                        {
                            return null;
                        }
                    }
                }
            }

            return line;
        }

        /// <summary>
        /// Matches case-insensitively through ToLowerInvariant, and returns null rather than an
        /// empty array when nothing matches.
        /// </summary>
        protected string[] FilterConfigLine(string[] elems, string pattern, int idx)
        {
            if (elems != null && elems.Length > idx && elems[idx].ToLowerInvariant() == pattern.ToLowerInvariant())
            {
                return elems;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Splits at every separator, so "a:b:c" with ':' gives three parts, unlike the two-part
        /// split in ConfigReaderWriter; when removeEmpty is set, parts that are empty after
        /// trimming are dropped, and a null line gives an empty array.
        /// </summary>
        protected static string[] SplitConfigLine(string line, char splitchar, bool removeEmpty, bool trimElements)
        {
            if (line == null)
            {
                return new string[0];
            }

            var elems = line.Split(new[] { splitchar });
            if (trimElements)
            {
                for (int i = 0; i < elems.Length; i++)
                {
                    if (elems[i] != null)
                    {
                        elems[i] = elems[i].Trim();
                    }
                }
            }

            if (removeEmpty)
            {
                var list = new List<string>();
                foreach (var s in elems)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        list.Add(s);
                    }
                }

                elems = list.ToArray();
            }

            return elems;
        }
    }
}
