/*
 * Hands out HtmlTemplate objects by name, loading them from TemplateBasePath. With CacheMode on,
 * each loaded template is kept under its lowercased name and reused. Turning CacheMode off empties
 * the cache. Every lookup and clear runs under mLockObj_.
 */
using System;
using System.Collections.Generic;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.IO;
using ZENMETIX.Toolbox.IO.Extensions;

namespace ZENMETIX.Toolbox.Web.Html
{
    public class HtmlTemplateManager
    {
        protected object mLockObj_;
        protected bool mCacheMode_;
        protected string mTemplateBasePath_;
        protected SortedList<string, HtmlTemplate> mTemplateLoaders_;

        public bool CacheMode
        {
            get { return mCacheMode_; }
            set
            {
                mCacheMode_ = value;
                if (!CacheMode) Clear();
            }
        }

        public string TemplateBasePath
        {
            get { return mTemplateBasePath_; }
            protected set
            {
                mTemplateBasePath_ = value;
                // Keeps exactly one trailing separator. With "/" as the separator, both "tpl" and
                // "tpl/" become "tpl/". A null path stays null.
                mTemplateBasePath_ = mTemplateBasePath_?.RemoveEndIfPresent(DirecorySeparator.OS.GetFirstSeperator()).Append(DirecorySeparator.OS.GetFirstSeperator());
            }
        }

        public HtmlTemplateManager(string templatePath, bool cachemode)
        {
            // Must come before CacheMode is set, because setting it to false calls Clear, which
            // locks on this object.
            mLockObj_ = new object();
            CacheMode = cachemode;
            mTemplateLoaders_ = new SortedList<string, HtmlTemplate>();
            TemplateBasePath = templatePath;
        }

        public void Clear()
        {
            lock (mLockObj_)
            {
                // Replaces the list rather than emptying it.
                mTemplateLoaders_ = new SortedList<string, HtmlTemplate>();
            }
        }

        public HtmlTemplate Template(string templateName)
        {
            lock (mLockObj_)
            {
                // Makes lookups case-insensitive. The lowercased name is also passed to Load, so
                // file names are built in lowercase.
                templateName = templateName.ToLowerInvariant();
                if (CacheMode)
                {
                    if (mTemplateLoaders_.ContainsKey(templateName)) return mTemplateLoaders_[templateName];
                }

                // Loading happens while the lock is held, so concurrent requests wait on each
                // other even for different names.
                var template = new HtmlTemplate();
                template.Load(templateName, TemplateBasePath);
                if (CacheMode)
                {
                    mTemplateLoaders_[templateName] = template;
                }

                return template;
            }
        }
    }
}
