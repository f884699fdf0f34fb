/*
 * Parses column definitions from a semicolon-separated file, one per non-empty line: a name, a
 * column width, a mandatory flag and, optionally, a data type with extra arguments. FromLine
 * checks each line and throws on malformed input, so FromFile either returns every definition or
 * fails outright. ToFile writes ConfigData entries back out as lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZENMETIX.Toolbox.Config.Definition
{
    public class ConfigDefinition
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public int ColumnWidth { get; set; }
        public bool Mandatory { get; set; }
        public ConfigDataType DataType { get; set; }
        public string DefaultValue { get; set; }
        public string MinValue { get; set; }
        public string MaxValue { get; set; }

        public string ClassInfo { get { return GetType().Name; } }

        /// <summary>
        /// Example: "Speed;10;T;LIM;0;100" gives Name "Speed", ColumnWidth 10, Mandatory true,
        /// DataType LIM, MinValue "0", MaxValue "100" and DefaultValue "0". Fewer than three fields
        /// throws ArgumentException, and a non-numeric width throws from Convert.ToInt32.
        /// </summary>
        public static ConfigDefinition FromLine(string line, int index)
        {
            var lineElems = line.Split(';');

            if (lineElems.Length < 3)
            {
                throw new System.ArgumentException("Data line is invalid " + line);
            }

            var configData = new ConfigDefinition()
            {
                Index = index,
                Name = lineElems[0],
                ColumnWidth = Convert.ToInt32(lineElems[1]),
                Mandatory = lineElems[2] == "T"
            };

            if (lineElems.Length > 3)
            {
                ConfigDataType dataType;
                // Upper-casing lets "lim" match LIM; Enum.TryParse also accepts numeric text.
                if (Enum.TryParse(lineElems[3].ToUpper(), out dataType))
                {
                    configData.DataType = dataType;
                }
                else
                {
                    throw new System.ArgumentException("The definition " + lineElems[3] + " does not exist!");
                }
            }

            // Without a fourth field, DataType keeps the enum's default value and the switch
            // decides from that; types other than LIM, STRING and UNDEFINED throw
            // NotImplementedException even when they parsed.
            switch (configData.DataType)
            {
                case ConfigDataType.LIM:
                    if (lineElems.Length > 5)
                    {
                        configData.MinValue = lineElems[4];
                        configData.MaxValue = lineElems[5];
                        // LIM needs at least six fields, and its default value is its minimum.
                        configData.DefaultValue = configData.MinValue;
                    }
                    else
                    {
                        throw new ArgumentException(string.Format("The configuration type \"{0}\" is not configured correctly, too few arguments are parsed", ConfigDataType.LIM));
                    }

                    break;
                case ConfigDataType.STRING:
                    configData.DefaultValue = "";
                    break;
                case ConfigDataType.UNDEFINED:
                    configData.DefaultValue = null;
                    break;
                default:
                    throw new NotImplementedException(string.Format("DataType Parser was not implemented for {0}!", configData.DataType));
            }

            return configData;
        }

        public static IList<ConfigDefinition> FromFile(string file)
        {
            if (!File.Exists(file))
            {
                throw new FileNotFoundException(file + " could not be found");
            }

            var properties = new List<ConfigDefinition>();
            //open the file and get all property
            using (var sr = new StreamReader(file))
            {
                string line;
                int l = 0;
                while ((line = sr.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        // Index is zero-based and counts only non-empty lines, unlike
                        // ConfigData.Order, which starts at 1.
                        properties.Add(FromLine(line, l));
                        l++;
                    }
                }
            }

            return properties;
        }

        public static bool ToFile(string file, IEnumerable<ConfigData> values)
        {
            // Overwrites the file in the system default encoding; exceptions from opening the file
            // propagate, while a failure while writing lines returns false.
            using (var sw = new StreamWriter(file, false, Encoding.Default))
            {
                try
                {
                    foreach (var val in values)
                    {
                        sw.WriteLine(val.ToLine());
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
