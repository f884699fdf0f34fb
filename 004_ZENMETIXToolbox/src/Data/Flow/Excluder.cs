using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENMETIX.Toolbox.Data.Flow
{
    /// <summary>
    /// Base class for all excluders that are used to test if datasets should be excluded 
    /// for e.g. filetering tasks.
    /// </summary>
    /// <typeparam name="T">Typ of the test data.</typeparam>
    public abstract class Excluder<T>
    {
        /// <summary>
        /// Abstact method to be implemented by derived types to test if a dataset should be excluded.
        /// </summary>
        /// <param name="dataToTest">The data to test.</param>
        /// <returns>True if the dataSet should be excluded. False otherwise.</returns>
        public abstract bool Exclude(T dataToTest);
    }

    /// <summary>
    /// Exludes strings.
    /// </summary>
    public class StringExcluder : Excluder<string>
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="stringsToExclude">Strings to test against.</param>
        /// <param name="matchCase">If set to true case sensitive with exact upper/lower is used. If set to false no 
        /// sensitive matching is performed. So the case of the string to test or the list of strings is obsolate. 
        /// <see cref="MatchCase"/> can alter the behavior.</param>
        public StringExcluder(List<string> stringsToExclude, bool matchCase)
        {
            MatchCase = matchCase;
            ExcludeList = stringsToExclude;
        }

        /// <summary>
        /// Gets or sets the list of stings to exclude. If set the cases sensitive and cases insitive representation 
        /// of the  strings so fare are replaced with new ones.
        /// </summary>
        public List<string> ExcludeList
        {
            get
            {
                return mExcludeListOrigCase_;
            }

            set
            {
                mExcludeListOrigCase_ = value;
                if (mExcludeListOrigCase_ == null)
                    mExcludeListLowerCase_ = null;
                else
                {
                    mExcludeListLowerCase_ = new List<string>();
                    foreach (string s in mExcludeListOrigCase_)
                        mExcludeListLowerCase_.Add(s.ToLowerInvariant());
                }
            }
        }

        /// <summary>
        /// Set this to true to get case sensitive test otherwise no case sensitivity is applied.
        /// </summary>
        public bool MatchCase { get; set; }



        #region Excluder<string> methods
        /// <summary>
        /// Test if the given string should be excluded.
        /// </summary>
        /// <param name="dataToTest">The string to test.</param>
        /// <returns>True if it should be excluded</returns>
        public override bool Exclude(string dataToTest)
        {
            if (ExcludeList != null)
            {
                if (!MatchCase)
                    return mExcludeListLowerCase_.Contains(dataToTest.ToLowerInvariant());
                return mExcludeListOrigCase_.Contains(dataToTest);
            }

            return false;
        }
        #endregion

        protected List<string> mExcludeListLowerCase_;
        protected List<string> mExcludeListOrigCase_;
    }
}
