/*
 * Reads a whole stream as text and splits it into plain sections and keyword sections marked by a
 * start key and an end key, both "@@" by default. Parse returns the sections in input order as
 * key-value pairs. Plain text has a null key, and a keyword has its name as key and its full
 * markup as value, so a caller can substitute values or write the markup back unchanged. Clone
 * produces a new parser with the same keys.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Data.Values;

namespace ZENMETIX.Toolbox.Data.Collections {
    /// <summary>
    /// Basic Data keyword parser to perform data injection based upon keyword definitions
    /// </summary>
    public class BaseKeywordParser : IKeyWordParser, ZENMETIX.Toolbox.Data.Clones.ICloneable<IKeyWordParser> {

        /// <summary>
        /// start key
        /// </summary>
        protected string mStartKey_ = "@@";

        /// <summary>
        /// endkey
        /// </summary>
        protected string mEndKey_ = "@@";

        /// <summary>
        /// default constructor
        /// </summary>
        public BaseKeywordParser() {
        }

        /// <summary>
        /// constructor based upon extra information
        /// </summary>
        /// <param name="startKey">the start mMarkup</param>
        /// <param name="endKey">the end mMarkup</param>
        public BaseKeywordParser(string startKey, string endKey) {
            mStartKey_ = startKey;
            mEndKey_ = endKey;
        }

        #region IKeyWordParser Member

        /// <summary>
        /// Clone method
        /// </summary>
        /// <returns>this clone method returns a new parser using the same start and end keys</returns>
        public IKeyWordParser Clone() {
            // The copy keeps both keys, so it splits the same input in the same way.
            return new BaseKeywordParser(mStartKey_, mEndKey_);
        }

        /// <summary>
        /// Parse method that pken the data with keywords correctly and notifies the user that a certain key should be 
        /// calculated and injected into the data stream
        /// </summary>
        /// <param name="inStream">input stream data that should be parser</param>
        /// <returns>Enumerator that will provide all parts</returns>
        public IEnumerable<MutableKeyValue<string, string>> Parse(System.IO.Stream inStream) {
            var startKey = mStartKey_;
            var endKey = mEndKey_;
            var startLength = startKey.Length;
            var endLength = endKey.Length;

            // The whole stream is read and converted before parsing starts, so the result is a
            // finished list and not a lazy sequence.
            var inData = Converter.ConvertTo<string>(inStream.GetBytes());

            // sepFound tells whether a start key has been consumed and the parser is now looking
            // for the matching end key.
            var sepFound = false;
            var retValue = new List<MutableKeyValue<string, string>>();
            while (!String.IsNullOrEmpty(inData)) {
                if (!sepFound) {
                    var pos = inData.IndexOf(startKey, StringComparison.Ordinal);
                    if (pos > -1) {
                        if (pos > 0) {
                            // add section
                            retValue.Add(new MutableKeyValue<string, string>(null, inData.Substring(0, pos)));
                        }
                        // The start key is cut off here and reappears in the output as part of the
                        // keyword, or as plain text if no end key follows.
                        inData = inData.Substring(pos + startLength);

                        sepFound = true;
                    } else {
                        // add until end
                        retValue.Add(new MutableKeyValue<string, string>(null, inData));
                        inData = null;
                    }
                } else {
                    // Example with the default keys on "Hi @@name@@!": the result is (null, "Hi
                    // "), ("name", "@@name@@"), (null, "!").
                    var pos = inData.IndexOf(endKey, StringComparison.Ordinal);
                    if (pos > -1) {
                        // An empty name, as in "@@@@", adds nothing, so that markup disappears
                        // from the output.
                        if (pos > 0) {
                            // add section
                            var key = inData.Substring(0, pos);
                            retValue.Add(new MutableKeyValue<string, string>(key, new StringBuilder(startKey).Append(key).Append(endKey).ToString()));
                        }
                        inData = inData.Substring(pos + endLength);
                        sepFound = false;
                    } else {
                        // add until end
                        retValue.Add(new MutableKeyValue<string, string>(null, startKey + inData));
                        // An unterminated keyword has now been stored as plain text with its
                        // start key, and clearing inData ends the loop.
                        inData = null;
                    }
                }
            }

            return retValue;
        }

        #endregion
    }
}
