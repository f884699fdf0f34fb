/*
 * Describes the values a setting may take: an optional inclusive numeric range with a step, a list
 * of allowed strings, and a sorted map from enum texts to value strings. ParseSelect and ParseEnum
 * fill the list and the map from comma-separated input, either replacing or appending. The IsIn
 * methods and GetEnumValue query them.
 */
using System;
using System.Collections.Generic;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.Data.Values
{
   public class ValueMetaInfo
   {

      //===============
      //===== FIELDS 

      private const string cSeperator__ = ",";

      protected SortedList<string, string> mEnumDict_ =
           new SortedList<string, string>();

      protected List<string> mSelectList_ = new List<string>();


      //===============
      //===== PROPERTIES 

      public double? Maximum { get; set; }
      public double? Minimum { get; set; }
      public double Step { get; set; }


      //==================
      //===== CONSTRUCTION

      public ValueMetaInfo()
      {
         Step = 0;
         Minimum = null;
         Maximum = null;
      }


      //===============
      //===== METHODS

      public List<string> SelectValues
      {
         get { return mSelectList_; }
      }

      public SortedList<string, string> SelectEnums
      {
         get { return mEnumDict_; }
      }

      /// <summary>
      /// Both bounds are inclusive, and an unset bound sets no limit; with Minimum 0 and Maximum
      /// 10, both 0 and 10 pass while 10.5 fails.
      /// </summary>
      public bool IsInRange( double value )
      {
         if( Minimum.HasValue )
         {
            if( Minimum.Value > value )
            {
               return false;
            }
         }

         if( Maximum.HasValue )
         {
            if( Maximum.Value < value )
            {
               return false;
            }
         }

         return true;
      }

      public bool IsInSelect( string value )
      {
         return mSelectList_.Contains( value );
      }

      public bool IsInEnum( string value )
      {
         return mEnumDict_.ContainsKey( value );
      }

      /// <summary>
      /// Yields null for an unknown text or for a text mapped to null; otherwise it returns a pair
      /// of the text and its value converted to T.
      /// </summary>
      public MutableKeyValue<string, T> GetEnumValue<T>( string name )
      {
         string outVal;

         if( mEnumDict_.TryGetValue( name, out outVal ) )
         {
            if( outVal != null )
            {
               return new MutableKeyValue<string, T>( name )
               {
                  Value = outVal.ConvertTo<T>()
               };
            }
         }

         return null;
      }

      public int ParseSelect( string valueIn, bool append = false )
      {
         int cnt = append ? mSelectList_.Count : 0;

         // A new list replaces the old one instead of clearing it, so a list obtained earlier from
         // SelectValues keeps its old contents.
         if( !append )
         {
            mSelectList_ = new List<string>();
         }

         if( !valueIn.IsNullOrEmpty() )
         {
            foreach( var vin in valueIn.Split( cSeperator__, StringSplitOptions.RemoveEmptyEntries ) )
            {
               mSelectList_.Add( vin );
            }
         }

         // Returns the number of items added, with empty items dropped and repeats kept. Example:
         // for [a], ParseSelect("b,,c", true) gives [a, b, c] and returns 2.
         return mSelectList_.Count - cnt;
      }

      public int ParseEnum( string textIn, string valueIn, bool append = false )
      {
         var cnt = append ? mEnumDict_.Count : 0;

         if( !append )
         {
            mEnumDict_ = new SortedList<string, string>();
         }

         if( !textIn.IsNullOrEmpty() && !valueIn.IsNullOrEmpty() )
         {
            var texts = textIn.Split( cSeperator__, StringSplitOptions.RemoveEmptyEntries );
            var values = valueIn.Split( cSeperator__, StringSplitOptions.RemoveEmptyEntries );

            // Texts and values pair by position; if their counts differ, nothing is added,
            // although without append the map has already been emptied.
            if( texts.Length == values.Length )
            {
               for( int i = 0; i < texts.Length; i++ )
               {
                  mEnumDict_[texts[i]] = values[i];
               }
            }
         }

         // A repeated text overwrites its value instead of adding an entry. Example: with {A:1},
         // ParseEnum("A,B", "5,6", true) sets A to 5, adds B and returns 1.
         return mEnumDict_.Count - cnt;
      }
   }
}
