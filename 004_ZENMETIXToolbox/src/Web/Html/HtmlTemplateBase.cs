/*
 * Holds template text per Section in a SortedList and exposes one property per section. Every
 * property reads through GetSectionData.
 */
using System.Collections.Generic;
using ZENMETIX.Toolbox.Base;

namespace ZENMETIX.Toolbox.Web.Html
{
    public class HtmlTemplateBase : ObjectBase
    {
        /// <summary>
        /// Filled by subclasses. The reference is readonly, but its contents can change.
        /// </summary>
        protected readonly SortedList<Section, string> mDataSections_;

        public virtual string HtmlData
        {
            get { return GetSectionData(Section.Html); }
        }

        public virtual string HtmlDisabledData
        {
            get { return GetSectionData(Section.HtmlDisabled); }
        }

        public virtual string HtmlUndefinedData
        {
            get { return GetSectionData(Section.HtmlUndefined); }
        }

        public virtual string CssData
        {
            get { return GetSectionData(Section.Css); }
        }

        public virtual string JsData
        {
            get { return GetSectionData(Section.Js); }
        }

        public virtual string InitJsData
        {
            get { return GetSectionData(Section.JsInit); }
        }

        public enum Section
        {
            Html,
            Css,
            Js,
            JsInit,
            HtmlDisabled,
            HtmlUndefined
        }

        public HtmlTemplateBase()
        {
            mDataSections_ = new SortedList<Section, string>();
        }

        public virtual string GetSectionData(Section section)
        {
            // A missing section gives an empty string, while a section stored as null is returned
            // as null.
            if (!mDataSections_.TryGetValue(section, out var secData)) return "";
            return secData;
        }
    }
}
