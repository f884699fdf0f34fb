/*
 * Splits strings into an ordered list of StringToken objects that stores both the text pieces and
 * the separators between them, with separators flagged by IsSeperator. Every AddString overload
 * ends in InternalAddString, which appends to mTokens_, so several calls extend one stream instead
 * of replacing it. Contains, Replace, Process and Validate then walk the tokens in order. ToString
 * joins all token values, separators included, so an untouched stream reproduces the concatenation
 * of the added strings. No member takes a lock.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Base.Delegates;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.Data.Collections {
    /// <summary>
    /// This is String Tokenizer that converts a non parsed input string either based
    /// on a single space character or multiple seperators into a stream of tokens interspersed with
    /// seperator information
    /// </summary>
    public class StringTokenStream : ObjectBase {
        /// <summary>
        /// Class that represents an string token value - internal helper class for string token storage model
        /// </summary>
        public class StringToken : Values.Atom<String> {
            /// <summary>
            /// constructor
            /// </summary>
            public StringToken() {
                // Tokens start as text; InternalAddString sets the flag only on separator pieces.
                IsSeperator = false;
            }

            /// <summary>
            /// Is seperator property - access and query wether the token is a seperator
            /// </summary>
            public bool IsSeperator { get; set; }
        }

        /// <summary>
        /// the formal datastore
        /// </summary>
        protected List<StringToken> mTokens_;

        /// <summary>
        /// constructor
        /// </summary>
        public StringTokenStream() {
            mTokens_ = new List<StringToken>();
        }

        /// <summary>
        /// public usage method that converts a string into a stream of tokens using a single space character as single string token separator
        /// merges multiple tokens separated with the seperator character into a single token
        /// </summary>
        /// <param name="stringToTokenize">the string that should be converted into a token stream</param>
        /// <returns>true in case the operation was successful, false otherwise</returns>
        public bool AddString(String stringToTokenize) {
            // A single space is the only separator. Runs of spaces are not merged: each space
            // becomes its own separator token, so "a  b" gives "a", " ", " ", "b".
            return InternalAddString(stringToTokenize, new List<String> { " " });
        }

        /// <summary>
        /// OverLoaded method that allows the consumer of the data stream to specify the seperators 
        /// that should be used during the tokenization of the string
        /// </summary>
        /// <param name="stringToTokenize">the string that should be converted into a token stream</param>
        /// <param name="seperators">the seperators that should be used for this operation</param>
        /// <returns>true in case the operation was successful, false otherwise</returns>
        public bool AddString(String stringToTokenize, params String[] seperators) {
            var newSeps = new List<String>();
            // A null or empty separator array leaves the list empty, and the whole string then
            // becomes a single text token.
            if (seperators != null && seperators.Length != 0) {
                newSeps.AddRange(seperators);
            }

            return InternalAddString(stringToTokenize, newSeps);
        }

        /// <summary>
        /// Overloaded method that allows to add a string to the tokenstream using a list of seperators - direct consume from the respective list
        /// </summary>
        /// <param name="stringToTokenize">the string that should be converted into a token stream</param>
        /// <param name="seperators">the seperators that should be used for this operation</param>
        /// <returns>true in case the operation was successful, false otherwise</returns>
        public bool AddString(String stringToTokenize, IList<String> seperators) {
            // The caller's list is used directly and is only read.
            return InternalAddString(stringToTokenize, seperators);
        } 

        /// <summary>
        /// returns true if the string element is present within the datastore, false otherwise
        /// </summary>
        /// <param name="element">element that should be checked for</param>
        /// <returns>true if the element is present, false otherwise</returns>
        public bool Contains(String element) {
            return ContainsOneOfThem(new[] {element});
        }

        /// <summary>
        /// Checks whether within the data present atleast one of the string values is present
        /// </summary>
        /// <param name="elements">list of elements</param>
        /// <returns>true in case one or more an of the listed tokens are in the datastore false otherwise</returns>
        public bool ContainsOneOfThem(params String[] elements) {
            // The first match ends the search, and an empty elements array returns false.
            foreach (var element in elements) {
                foreach (var token in mTokens_) {
                    // Whole token values are compared with ordinal string equality, separators
                    // included, so Contains(" ") is true once a space separator has been stored.
                    if (token.Value == element) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// String-based replace method
        /// </summary>
        /// <param name="src">source string</param>
        /// <param name="tgt">target string</param>
        /// <returns>number of replaced occurrences</returns>
        public int Replace(String src, String tgt) {
            var retValue = 0;
            // Every token whose Value equals src, separator or not, gets tgt while IsSeperator
            // stays as it was, and the number of changed tokens is returned.
            foreach (var strToken in mTokens_) {
                if (strToken.Value == src) {
                    strToken.Value = tgt;
                    retValue++;
                }
            }
            return retValue;
        }

        /// <summary>
        /// this method allows to process the string tokens and enrich the semantics of the datastore - for example set certain flags
        /// based upon an analysis stage
        /// </summary>
        /// <param name="worker">worker delegate that is called and supplied on the tokens</param>
        /// <remarks><para>Limitation: This method allows un upplimited amount of effects, but those effects 
        /// are local to the token itself, I.E. OUT value = IN value</para>
        /// <para>
        /// Only altering flags within the stream is possible but thats it
        /// </para>
        /// </remarks>
        /// <returns>true in case the operation was successful, false otherwise</returns>
        public bool Process(GenericDelegate<StringToken, StringToken> worker) {
            foreach (var strToken in mTokens_) {
                // The worker is called once per token, in order. The token passed in then
                // receives the Value and IsSeperator of the token it returns, so returning the same
                // token leaves both unchanged and returning another token copies them from it. A
                // null return throws NullReferenceException.
                var newTokenData = worker(strToken);
                strToken.Value = newTokenData.Value;
                strToken.IsSeperator = newTokenData.IsSeperator;
            }
            return true;
        }

        /// <summary>
        /// internal support method that is repsonsible for tokenizing a given input string according to a list of requested seperators
        /// </summary>
        /// <param name="stringToTokenize">string to be converted into tokens</param>
        /// <param name="seperators">list of seperator strings</param>
        /// <returns>true if the the operation was successful / or could be successfully completed, false otherwise</returns>
        protected bool InternalAddString(String stringToTokenize, IList<String> seperators) {
            // pos marks the first character not yet tokenized. An empty input skips the loop and
            // adds nothing, and a null input throws NullReferenceException.
            var pos = 0;
            while (stringToTokenize.Length > pos) {
                var seppos = -1;
                var sepStr = "";
                // Every separator is searched from pos and the earliest hit wins. On a tie the
                // separator listed first is kept, since only a strictly smaller position replaces
                // it. Separators must be non-empty, because an empty one is found at pos itself
                // and pos would never advance.
                foreach (var seperator in seperators) {
                    var curPos = stringToTokenize.IndexOf(seperator, pos, StringComparison.Ordinal);
                    if (curPos > -1) {
                        if (seppos < 0 || curPos < seppos) {
                            seppos = curPos;
                            sepStr = seperator;
                            // The early exit only fires for a hit at index 0, which can happen
                            // only while pos is still 0.
                            if (seppos == 0) {
                                break;
                            }
                        }
                    }
                }
                // With no separator left, the rest of the string becomes the final text token.
                if (seppos < 0) {
                    mTokens_.Add(new StringToken { Value = stringToTokenize.Substring(pos) });
                    break;
                } 
                // A separator directly at pos, such as one at the start or the second of two
                // adjacent separators, produces no empty text token.
                var length = seppos - pos;
                if (length > 0) {
                    mTokens_.Add(new StringToken { Value = stringToTokenize.Substring(pos, length) });
                }
                // Example with separators "," and ";" on "a,b;c": the tokens are "a", ",", "b",
                // ";", "c", and the two separators are flagged.
                mTokens_.Add(new StringToken { Value = sepStr, IsSeperator = true });
                // pos jumps past the separator so that the same separator is not found again.
                pos = seppos + sepStr.Length;
            }

            return true;
        }

        /// <summary>
        /// ToString-conversion method
        /// </summary>
        /// <returns>the string data within the stream as a string</returns>
        public override String ToString() {
            var retValue = new StringBuilder();

            foreach (var strToken in mTokens_) {
                retValue.Append(strToken.Value);
            }

            return retValue.ToString();
        }

        /// <summary>
        /// validation method that allows to perform validation on the contents of the string stream - the string stream is expected 
        /// to be consumed in a mapped fashion, consuming the Value member of the token
        /// </summary>
        /// <param name="validationDelegate">the validation delegate</param>
        /// <returns>true in case the validation pass, false otherwise</returns>
        public bool Validate(GenericDelegate<bool, String> validationDelegate) {
            // Each token value, separators included, goes through the string Validate extension
            // with the delegate. The first failure stops the walk, and an empty stream passes.
            foreach (var strToken in mTokens_) {
                if (!strToken.Value.Validate(validationDelegate)) {
                    return false;
                }
            }

            return true;
        }
    }
}
