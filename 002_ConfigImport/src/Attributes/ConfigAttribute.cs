using System;
using System.Xml.Linq;

namespace ConfigImport.Attributes {
    public class ConfigAttribute : Attribute, INamedAttribute {
        public ConfigAttribute(string key) : this(key, false) {
        }
        public ConfigAttribute(string key, bool isList) : this(key, isList, false) {
        }
        public ConfigAttribute(string key, bool isList, bool hasChilds) {
            KeyName = key;
            IsList = isList;
            HasChilds = hasChilds;
            SetterDelegate = null;
            CreateDelegate = null;
            ListCreateDelegate = null;
            ChildHandler = null;
        }
        public ConfigAttribute(string key, bool isList, bool hasChilds, Type handlerType, string setterName, string creatorName, string listCreatorName, string childHandler) {
            KeyName = key;
            IsList = isList;
            HasChilds = hasChilds;
            SetterDelegate = InternalCreateDelegate(handlerType, setterName, typeof(ValueSetter)) as ValueSetter;
            CreateDelegate = InternalCreateDelegate(handlerType, creatorName, typeof(ValueCreator)) as ValueCreator;
            ListCreateDelegate = InternalCreateDelegate(handlerType, listCreatorName, typeof(ListCreator)) as ListCreator;
            ChildHandler = InternalCreateDelegate(handlerType, childHandler, typeof(XmlChildHandler)) as XmlChildHandler;
        }
        /// <summary>
        /// This property has to be true if the properties type is an IList
        /// </summary>
        public bool IsList { get; set; }
        /// <summary>
        /// This mean the element could contain child nodes and / or the node is a child node of others.
        /// This could be important for XML reading and creating and save handling.
        /// </summary>
        public bool HasChilds { get; set; }
        /// <summary>
        /// The function to use to set the property value
        /// </summary>
        public ValueSetter SetterDelegate { get; set; }
        /// <summary>
        /// The function to use to create the property value
        /// </summary>
        public ValueCreator CreateDelegate { get; set; }
        /// <summary>
        /// The function to use to create the property value if it is a list
        /// </summary>
        public ListCreator ListCreateDelegate { get; set; }
        /// <summary>
        /// The function to use to handle xml child elements if there are some
        /// </summary>
        public XmlChildHandler ChildHandler { get; set; }
        #region INamedAttribute
        /// <summary>
        /// The key name used in files or the like to identify this value
        /// </summary>
        public string KeyName { get; protected set; }
        #endregion INamedAttribute
        /// <summary>
        /// Helper function to create delegates from strings
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="delegateType"></param>
        /// <returns></returns>
        protected Delegate InternalCreateDelegate(Type type, string name, Type delegateType) {
            try {
                if (type == null) { return null; }
                if (string.IsNullOrEmpty(name)) { return null; }
                return Delegate.CreateDelegate(delegateType, type.GetMethod(name));
            } catch (Exception) {
                return null;
            }
        }
        /// <summary>
        /// The delegate for a function to use to create the property value if it is a list
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public delegate System.Collections.IList ListCreator(object target);
        /// <summary>
        /// The delegate for a function to use to create the property value
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public delegate object ValueCreator(object target, object value);
        /// <summary>
        /// The delegate for a function to use to set the property value
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public delegate bool ValueSetter(object target, object value);
        /// <summary>
        /// The delegate for a function to use to handle xml child elements if there are some
        /// </summary>
        /// <param name="target"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public delegate bool XmlChildHandler(object target, XElement node);
    }
}
