/*
 * Describes one KNX object entry of zenmetixKNXObjectDefinitions.dat as a ConfigBase record keyed
 * on Name, ObjectFunction and Path together. Six flags are held as nullable bools, and each is
 * exposed to the file through a string companion that writes "T", "F" or "" and reads back through
 * ToBoolOrNull. TypeInfo rewrites a backslash-separated list of TypeInfoEnum names or numbers on
 * every set and drops segments it cannot map.
 */
using ConfigImport;
using ConfigImport.Attributes;
using ZENMETIX.Toolbox.Data.Extensions;
using System;
using System.ComponentModel.DataAnnotations;

namespace ZENMETIX.Toolbox.KNX
{
    [ConfigFileName(key: "zenmetixKNXObjectDefinitions.dat")]
    public class KnxObjectDefinition : ConfigBase
    {
        /// <summary>
        /// Values run from installation = 0 to trade = 12 in declaration order, and TypeInfo
        /// accepts either the name or the number for each segment.
        /// </summary>
        public enum TypeInfoEnum
        {
            installation,
            view,
            building,
            buildingPart,
            floor,
            stairway,
            room,
            corridor,
            distributionBoard,
            device, 
            area, 
            line, 
            trade
        }

        [ConfigCsv( fieldIndex: 0, parseMask: 0), Key]
        public string Name { get; set; }                        //ObjectName
        [ConfigCsv( fieldIndex: 1, parseMask: 0), Key]
        public string ObjectFunction { get; set; }              //ObjectFunction
        [ConfigCsv( fieldIndex: 2, parseMask: 0), ImportUpdate]
        public string DeviceName { get; set; }                  //DeviceName
        [ConfigCsv( fieldIndex: 3, parseMask: 0), Key]
        public string Path { get; set; }                        //:0\\0\\69\\:
        /// <summary>
        /// Each *Str property is the file form of the nullable flag that follows it: true gives
        /// "T", false gives "F", null gives "". The setter hands the raw text to ToBoolOrNull, and
        /// that result becomes the flag.
        /// </summary>
        [ConfigCsv( fieldIndex: 4, parseMask: 0), ImportUpdate]
        public string CommFlagStr
        {
            get
            {
                return CommFlag.HasValue? (CommFlag.Value ? "T" : "F") : "";
            }
            set
            {
                CommFlag = value.ToBoolOrNull();
            }
        }

        /// <summary>
        /// Not tagged ConfigCsv, so it reaches the file only through CommFlagStr, and setting
        /// either property changes what the other reports.
        /// </summary>
        public bool? CommFlag { get; set; }                      //T, F

        [ConfigCsv( fieldIndex: 5, parseMask: 0), ImportUpdate]
        public string ReadFlagStr
        {
            get
            {
                return ReadFlag.HasValue? (ReadFlag.Value ? "T" : "F") : "";
            }
            set
            {
                ReadFlag = value.ToBoolOrNull();
            }
        }

        public bool? ReadFlag { get; set; }                     //T, F

        [ConfigCsv( fieldIndex: 6, parseMask: 0), ImportUpdate]
        public string WriteFlagStr
        {
            get
            {
                return WriteFlag.HasValue ? (WriteFlag.Value ? "T" : "F") : "";
            }
            set
            {
                WriteFlag = value.ToBoolOrNull();
            }
        }

        public bool? WriteFlag { get; set; }                    //T, F

        [ConfigCsv( fieldIndex: 7, parseMask: 0), ImportUpdate]
        public string TransmitFlagStr
        {
            get
            {
                return TransmitFlag.HasValue ?(TransmitFlag.Value ? "T" : "F"):"";
            }
            set
            {
                TransmitFlag = value.ToBoolOrNull();
            }
        }
        public bool? TransmitFlag   { get; set; }                //T, F

        [ConfigCsv( fieldIndex: 8, parseMask: 0), ImportUpdate]
        public string UpdateFlagStr
        {
            get
            {
                return UpdateFlag.HasValue?(UpdateFlag.Value ? "T" : "F"):"";
            }
            set
            {
                UpdateFlag = value.ToBoolOrNull();
            }
        }
        public bool? UpdateFlag     { get; set; }                //T, F

        [ConfigCsv( fieldIndex: 9, parseMask: 0), ImportUpdate]
        public string InitReadFlagStr
        {
            get
            {
                return InitReadFlag.HasValue? (InitReadFlag.Value ? "T" : "F") : "";
            }
            set
            {
                InitReadFlag = value.ToBoolOrNull();
            }
        }

        public bool? InitReadFlag   { get; set; }                        //T, F

        [ConfigCsv( fieldIndex: 10, parseMask: 0), ImportUpdate]
        public string PhysicalAddr    { get; set; }             //1.0.223
        [ConfigCsv( fieldIndex: 11, parseMask: 0)]
        public string Reserved { get; set; }                    //R
        [ConfigCsv( fieldIndex: 12, parseMask: 0), ImportUpdate]
        public string GroupAddress    { get; set; }             //7/0/1
        [ConfigCsv( fieldIndex: 13, parseMask: 0), ImportUpdate]
        public string TypeInfo
        {
            get
            {
                // Returns an empty string in place of the backing field when IsNullOrEmpty holds
                // for it, which is the case before the first set.
                if (mTypeInfo__.IsNullOrEmpty())
                {
                    return "";
                }
                return mTypeInfo__;
            }
            set
            {
                // Split is called directly on value, so the setter needs a non-null string. An
                // empty string splits into one empty segment that matches nothing, which leaves
                // TypeInfo empty.
                var infos = value.Split("\\");
                if ((infos == null) || (infos.Length < 1))
                {
                    mTypeInfo__ = "";
                    return;
                }
                mTypeInfo__ = "";
                bool first = true;
                foreach (var info in infos)
                {
                    TypeInfoEnum typeInfo;
                    // This Enum.TryParse overload is case-sensitive and also accepts numeric text,
                    // which can yield undefined values, so IsDefined is checked as well. "room"
                    // passes here, while "Room" fails and "99" parses but is undefined, so both
                    // fall through.
                    if (!Enum.TryParse(info, out typeInfo) || !Enum.IsDefined(typeof (TypeInfoEnum), typeInfo))
                    {
                        byte mapBy;
                        // A segment is kept on this path only if it parses as a byte that names a
                        // member. Anything else, such as "foo" or "99", is skipped without error.
                        if (Byte.TryParse(info, out mapBy))
                        {
                            if (Enum.IsDefined(typeof (TypeInfoEnum), (int)mapBy))
                            {
                                typeInfo = (TypeInfoEnum) mapBy;
                            }
                            else
                            {
                                //ignore unknown or invalid output
                                continue;
                            }
                        }
                        else
                        {
                            continue;  //ignore unknown or invalid output
                        }
                    }

                    // The separator goes only before the second and later kept segments, so
                    // skipped segments leave no empty gaps. Example: "building\7\foo\room" is
                    // stored as "building\corridor\room".
                    if (!first)
                    {
                        mTypeInfo__ += "\\";
                    }

                    first = false;
                    // Appending the enum value uses its member name, so numeric input is stored as
                    // names.
                    mTypeInfo__ += typeInfo;
                }
            }
        }

        private string mTypeInfo__;

    }
}
