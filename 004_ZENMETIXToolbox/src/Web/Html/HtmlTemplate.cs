/*
 * Loads the six parts of a named template from files built from base path, name and extension.
 * Each part is stored in the section map of the base class.
 */
using log4net;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.IO;
using ZENMETIX.Toolbox.IO.Extensions;

namespace ZENMETIX.Toolbox.Web.Html
{
    public class HtmlTemplate : HtmlTemplateBase
    {
        /// <summary>
        /// The third slot is always empty here. Example: base "tpl/" and name "login" give
        /// "tpl/login.html", "tpl/login.dis.html" and "tpl/login.init.js".
        /// </summary>
        private const string FileFormatTemplate = "{0}{1}{2}.{3}";

        protected void LoadSectionData(Section section, string fileName)
        {
            // Whatever the read returns replaces any earlier value for that section, so calling
            // Load again reloads every part.
            mDataSections_[section] = fileName.ReadAllTextWithLocalOverride();
        }

        public virtual void Load(string templatename, string templateBasePath)
        {
            var htmlFileName = string.Format(FileFormatTemplate, templateBasePath, templatename, "", "html");
            var htmlDisFileName = string.Format(FileFormatTemplate, templateBasePath, templatename, "", "dis.html");
            var htmlUndefFileName = string.Format(FileFormatTemplate, templateBasePath, templatename, "", "undef.html");
            var cssFileName = string.Format(FileFormatTemplate, templateBasePath, templatename, "", "css");
            var jsFileName = string.Format(FileFormatTemplate, templateBasePath, templatename, "", "js");
            var jsInitFileName = string.Format(FileFormatTemplate, templateBasePath, templatename, "", "init.js");

            LoadSectionData(Section.Html, htmlFileName);
            LoadSectionData(Section.HtmlDisabled, htmlDisFileName);
            LoadSectionData(Section.HtmlUndefined, htmlUndefFileName);
            LoadSectionData(Section.Css, cssFileName);
            LoadSectionData(Section.Js, jsFileName);
            LoadSectionData(Section.JsInit, jsInitFileName);
        }
    }
}
