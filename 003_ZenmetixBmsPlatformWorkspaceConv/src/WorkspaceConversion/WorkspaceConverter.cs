/*
 * Converts a building-management workspace under a root path into a new layout in a temporary
 * folder, and can pack the result into a .sew4 zip archive. The constructor fixes the source and
 * temp paths and counts source files. ConvertAsync clears earlier output, loads gateway
 * definitions into shared state, then starts five directory conversions and awaits them together;
 * each file is routed by name to a skip, a plain copy or a line-by-line rewrite. Rewrites go
 * through ParseLine, which leaves comment and empty lines alone and comments out any line whose
 * parser throws. CreateZipFile packs the output after ConvertAsync has finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZENMETIX.Toolbox.IO.Logging;
using ZENMETIX.Toolbox.Data.Extensions;

namespace Zenmetix.Bms.Platform.WorkspaceConverter.ViewModel.WorkspaceConversion
{
    /// <summary>
    /// Holds one source workspace and its temp output paths; one instance converts one workspace,
    /// and ConvertAsync must complete before CreateZipFile is called.
    /// </summary>
    public class WorkspaceConverter
    {
        private const string cTempDirectoryName__ = "WorkspaceConverter";

        /// <summary>
        /// Files in ConfigFiles whose full path ends with any of these strings are skipped and not
        /// written to the output; because the match is EndsWith, the ".old" entry skips every file
        /// ending in .old.
        /// </summary>
        private static readonly string[] ConfigFileBlackList =
            {
                "zenmetixNMesh.35.cfg",
                "xio.JSON.cfg",
                "xio.OPCUA.xml",
                ".old"
            };

        /// <summary>
        /// Matched with EndsWith in ConvertDataFile, so a listed file or any file ending in .old is
        /// left out of the output.
        /// </summary>
        private static readonly string[] DataFileBlackList =
            {
                "zenmetixClientDefinitions.10.dat",
                "zenmetixLinkDefinitions.35.dat",
                "xio.JSON.ABBEQGateways.dat",
                "xio.JSON.ABBEQMeters.dat",
                "zenmetixValues.xdb",
                "zenmetixValues.backup.xdb",
                "zenmetixData.xdb",
                "zenmetixData.backup.xdb",
                ".old"
            };

        /// <summary>
        /// Matched with EndsWith in ConvertEventFile; these files are not copied or rewritten.
        /// </summary>
        private static readonly string[] EventFileBlackList =
            {
                "zenmetixNMeshRouting.35.dat",
                "zenmetixResponseEvents.35.dat",
                "zenmetixTimerEvents.35.dat",
                "zenmetixCyclicEvents.35.dat",
                "zenmetixXEvents.xdb",
                "zenmetixXEvents.backup.xdb"
            };

        private readonly LoggerFile _logger;

        private readonly string mBmsPath__;
        private readonly string mTempDirectoryPath__;
        private readonly string mTempExportFilePath__;
        private readonly string mTempWorkspacePath__;
        /// <summary>
        /// Assigned nowhere in this class; the password and PIN come in through ConvertAsync
        /// instead.
        /// </summary>
        private readonly Func<(string Password, string Pin)> mVoyageServerCallback__;
        private readonly string mWorkSpace__;
        /// <summary>
        /// Filled by ParseGatewayDefinitions before any file is converted; every KNX IP and path
        /// rewrite looks up gateways here, so conversions read it without ever changing it.
        /// </summary>
        private List<GatewayDefinition> _gatewayDefinitions;

        private IProgress<int> progress;
        /// <summary>
        /// Set at the start of ConvertAsync and read only when zenmetixVoyagerServer.10.cfg is
        /// rewritten.
        /// </summary>
        private (string Password, string Pin) voyageConfig;

        /// <summary>
        /// Throws if bmsPath combined with workSpace is not an existing directory, because
        /// Directory.GetDirectories is called on it here.
        /// </summary>
        public WorkspaceConverter(string bmsPath, string workSpace)
        {
            mBmsPath__ = bmsPath;
            mWorkSpace__ = workSpace;

            _logger = new LoggerFile(Path.Combine(Directory.GetCurrentDirectory(), @"log", "converter.log"), false);

            // For workSpace "demo" the output goes to <temp>/WorkspaceConverter/DEMO and the
            // archive to <temp>/WorkspaceConverter/demo.sew4; the workspace folder name is
            // upper-cased but the archive name is not.
            mTempDirectoryPath__ = Path.Combine(Path.GetTempPath(), cTempDirectoryName__);
            mTempWorkspacePath__ = Path.Combine(mTempDirectoryPath__, mWorkSpace__.ToUpper());
            mTempExportFilePath__ = Path.Combine(mTempDirectoryPath__, mWorkSpace__ + ".sew4");

            ProcessedFiles = 0;
            FileCount = 0;
            // Only subdirectories whose name parses as a ConfigDirectory value are counted, so
            // FileCount covers skipped and blacklisted files too; it is the total that
            // ProcessedFiles climbs toward.
            foreach (var directory in Directory.GetDirectories(Path.Combine(mBmsPath__, mWorkSpace__)))
            {
                var directoryInfo = new DirectoryInfo(directory);
                if (!Enum.TryParse<ConfigDirectory>(directoryInfo.Name, out var _)) { continue; }

                FileCount += Directory.GetFiles(directory).Length;
            }
        }

        /// <summary>
        /// Fixed at construction; it is not recounted if the source changes before conversion.
        /// </summary>
        public int FileCount { get; }

        /// <summary>
        /// Raised by one for every file attempted, whether it was converted, copied, skipped or
        /// failed.
        /// </summary>
        public int ProcessedFiles { get; private set; }

        /// <summary>
        /// Carries message keys rather than text; the only key raised here is "MarsModuleIgnore".
        /// </summary>
        public event EventHandler<string> ConversionMessage;

        /// <summary>
        /// Stores the password and PIN and the progress sink before any file work, because
        /// ConvertConfigFile and OnProgressMade read them while the directory tasks run.
        /// </summary>
        public async Task ConvertAsync((string Password, string Pin) voyageConfig, IProgress<int> progressIndicator = null)
        {
            _logger.WriteLog(new LogEntryBag(LogLevel.Debug, "# STARTING conversion on " + mWorkSpace__ + " #"));
            this.voyageConfig = voyageConfig;

            progress = progressIndicator;

            // Both earlier outputs are removed so no stale file survives and so
            // ZipFile.CreateFromDirectory, which fails when the target archive exists, can write
            // it again.
            if (Directory.Exists(mTempWorkspacePath__))
            {
                Directory.Delete(mTempWorkspacePath__, true);
            }
            if (File.Exists(mTempExportFilePath__))
            {
                File.Delete(mTempExportFilePath__);
            }
            Directory.CreateDirectory(mTempWorkspacePath__);

            // Must run before the directory conversions: the KNX rewrites and the rewrite of the
            // gateway file itself depend on the list it builds.
            ParseGatewayDefinitions();

            // The five tasks share the output root and the ProcessedFiles counter; if any file
            // fails, the awaited WhenAll rethrows its IOException.
            await Task.WhenAll(
                ConvertFilesAsync(ConfigDirectory.ConfigFiles),
                ConvertFilesAsync(ConfigDirectory.DataFiles),
                ConvertFilesAsync(ConfigDirectory.EventFiles),
                ConvertFilesAsync(ConfigDirectory.ScriptFiles),
                ConvertFilesAsync(ConfigDirectory.ProjectFiles));

            _logger.WriteLog(new LogEntryBag(LogLevel.Debug, "# ENDING conversion on " + mWorkSpace__ + " #"));
        }

        /// <summary>
        /// Throws if ConvertAsync has not created the output folder; only the folder's contents are
        /// stored, not the DEMO folder itself.
        /// </summary>
        public string CreateZipFile()
        {
            ZipFile.CreateFromDirectory(mTempWorkspacePath__, mTempExportFilePath__, CompressionLevel.Fastest, includeBaseDirectory: false);

            return mTempExportFilePath__;
        }

        /// <summary>
        /// Reads the gateway file from DataFiles and throws if it is absent, which stops
        /// ConvertAsync before any directory is converted.
        /// </summary>
        private void ParseGatewayDefinitions()
        {
            var lines = File.ReadAllLines(Path.Combine(mBmsPath__, mWorkSpace__, ConfigDirectory.DataFiles.ToString(), "zenmetixGatewayDefinitions.35.dat"));
            _gatewayDefinitions = new List<GatewayDefinition>();

            foreach (var line in lines)
            {
                // Lines starting with an apostrophe are comments in these files and are not turned
                // into gateways.
                if (string.IsNullOrEmpty(line) || line.StartsWith("'")) { continue; }

                GatewayDefinition gatewayDefinition;
                try
                {
                    // A line the constructor rejects is not added to the list, so the later
                    // rewrite of this same file finds no match for it and writes it commented out.
                    gatewayDefinition = new GatewayDefinition(line);
                }
                catch (Exception)
                {
                    _logger.WriteLog(new LogEntryBag(LogLevel.Warning, $"GatewayDefinition\n\t{line}\nnot valid. Deactivating definition"));
                    continue;
                }

                // Duplicate names get a numeric suffix from the count of names already containing
                // the new one: a first "GW" stays "GW", a second becomes "GW_1", and a third
                // matches both "GW" and "GW_1" and becomes "GW_2".
                int nameCount = _gatewayDefinitions.Where(definition => definition.Name.Contains(gatewayDefinition.Name)).Count();
                if (nameCount != 0)
                {
                    gatewayDefinition.Name += $"_{nameCount}";
                }

                _gatewayDefinitions.Add(gatewayDefinition);
            }
        }

        /// <summary>
        /// Creates the output subfolder even when the source subfolder is missing, so the archive
        /// always has all five folders.
        /// </summary>
        private async Task ConvertFilesAsync(ConfigDirectory configDirectory)
        {
            var newDirectoryPath = Path.Combine(mTempWorkspacePath__, configDirectory.ToString());
            Directory.CreateDirectory(newDirectoryPath);

            var oldDirectoryPath = Path.Combine(mBmsPath__, mWorkSpace__, configDirectory.ToString());
            if (!Directory.Exists(oldDirectoryPath))
            {
                return;
            }

            var files = Directory.EnumerateFiles(oldDirectoryPath);
            Func<string, Task> fileConvert = null;
            switch (configDirectory)
            {
                case ConfigDirectory.ConfigFiles:
                    fileConvert = ConvertConfigFile;
                    // An empty zenmetixXLink.40.cfg is always added to the output ConfigFiles,
                    // whatever the source contains.
                    File.Create(Path.Combine(newDirectoryPath, "zenmetixXLink.40.cfg")).Close();
                    break;
                case ConfigDirectory.DataFiles:
                    fileConvert = ConvertDataFile;
                    break;
                case ConfigDirectory.EventFiles:
                    fileConvert = ConvertEventFile;
                    break;
                case ConfigDirectory.ScriptFiles:
                    fileConvert = ConvertScriptFile;
                    break;
                case ConfigDirectory.ProjectFiles:
                    fileConvert = ConvertProjectFile;
                    break;
                default:
                    // Unreachable through ConvertAsync, which passes only the five handled values.
                    throw new NotImplementedException();
            }

            // Files run one after another within a directory; the first failure is logged, wrapped
            // in an IOException naming the file and rethrown, so the rest of that directory is not
            // converted.
            foreach (var file in files)
            {
                try
                {
                    _logger.WriteLog(new LogEntryBag(LogLevel.Debug, "Converting File " + Path.GetFileName(file) + ";"));
                    await fileConvert(file);
                }
                catch (Exception e)
                {
                    _logger.WriteLog(new LogEntryBag(LogLevel.Error, "Error for file " + Path.GetFileName(file) + "! Message => \n " + e.Message + ";"));
                    throw new IOException("There was a problem with File " + file + ", see log for details!", e);
                }
                finally
                {
                    // In finally so progress advances even for a file that threw.
                    OnProgressMade();
                }
            }
        }

        /// <summary>
        /// Writes under the same file name into the output subfolder; with replaceVersion every
        /// "35" in the name becomes "40", so zenmetixTelegramDefinitions.35.dat is written as
        /// zenmetixTelegramDefinitions.40.dat.
        /// </summary>
        private void WriteAllLines(string file, ConfigDirectory configurationDirectory, IEnumerable<string> lines, bool replaceVersion = false)
        {
            File.WriteAllLines(Path.Combine(mTempWorkspacePath__, configurationDirectory.ToString(),
                replaceVersion ? Path.GetFileName(file).Replace("35", "40") : Path.GetFileName(file)), lines, Encoding.Default);
        }

        /// <summary>
        /// ToList runs the parser on every line at once, so warnings are logged and failures caught
        /// here rather than later while the file is written.
        /// </summary>
        private IEnumerable<string> ParseLines(IEnumerable<string> lines, string filename, Func<string, string> parser)
        {
            return lines.Select(line => ParseLine(line, filename, parser)).ToList();
        }

        /// <summary>
        /// Comment and empty lines are passed through untouched. A line whose parser throws, for
        /// example on too few fields, is logged and written back with a leading apostrophe, which
        /// turns it into a comment so the new system ignores it instead of the file failing.
        /// </summary>
        private string ParseLine(string line, string file, Func<string, string> parser)
        {
            if (line.StartsWith("'") || line.IsNullOrEmpty())
            {
                return line;
            }

            try
            {
                return parser(line);
            }
            catch (Exception e)
            {
                _logger.WriteLog(new LogEntryBag(LogLevel.Warning, $"{file}: Conversion failed for line\n\t \"{line}\" \n Error-Message =>{e.Message} \n Deactivating configuration."));
                return "'" + line;
            }
        }

        /// <summary>
        /// Reads the file line by line in the default encoding and applies ParseLine to each,
        /// keeping line order and count.
        /// </summary>
        private async Task<IEnumerable<string>> ParseLinesAsync(string fileName, Func<string, string> parser)
        {
            var newLines = new List<string>();
            var reader = new StreamReader(fileName, Encoding.Default);
            while (true)
            {
                var line = await reader.ReadLineAsync();
                if (line == null) { break; }
                newLines.Add(ParseLine(line, fileName, parser));
            }

            return newLines;
        }

        protected virtual void OnConversionMessage(string message)
        {
            ConversionMessage?.Invoke(this, message);
        }

        /// <summary>
        /// Needs at least five subdirectories and every one of them named after a ConfigDirectory
        /// value; a single unknown folder makes the path invalid.
        /// </summary>
        public static bool ValidateDirectory(string path)
        {
            string[] directories = Directory.GetDirectories(path);
            return
                directories.Length >= 5 &&
                directories.All(directory => Enum.TryParse<ConfigDirectory>(new DirectoryInfo(directory).Name, out var _));
        }

        /// <summary>
        /// ProcessedFiles is reported as an absolute count, not as a percentage or increment.
        /// </summary>
        protected virtual void OnProgressMade()
        {
            ProcessedFiles++;
            progress?.Report(ProcessedFiles);
        }

        /// <summary>
        /// .vxf files are dropped; every other project file is copied unchanged.
        /// </summary>
        private async Task ConvertProjectFile(string file)
        {
            if (file == null || file.EndsWith(".vxf"))
            {
                return;
            }

            File.Copy(file, Path.Combine(mTempWorkspacePath__, ConfigDirectory.ProjectFiles.ToString(), Path.GetFileName(file)));
        }

        private async Task ConvertScriptFile(string file)
        {
            if (file == null)
            {
                return;
            }

            // In this script each line that calls Create__SysSimpleInterface() is turned into a
            // Lua comment with "--", while the line that defines the function, which contains
            // "function", is kept.
            if (file.EndsWith("zenmetixSystemXCON.lua"))
            {
                var lines = File.ReadAllLines(file);
                WriteAllLines(file, configurationDirectory: ConfigDirectory.ScriptFiles, lines.Select(line =>
                    {
                        return line.Contains("Create__SysSimpleInterface()")
                               && !line.Contains("function")
                                   ? "--" + line
                                   : line;
                    }));
                return;
            }

            // These library scripts are copied unchanged into the output DataFiles folder, not
            // into ScriptFiles.
            if (file.EndsWith("zenmetixBaseFunctions.lua")
                || file.EndsWith("zenmetixCsvHandling.lua")
                || file.EndsWith("zenmetixDefinitions.lua")
                || file.EndsWith("zenmetixHotelFunctions.lua")
                || file.EndsWith("zenmetixLogicFunctions.lua")
                || file.EndsWith("zenmetixMathFunctions.lua")
                || file.EndsWith("zenmetixDefinition.lua"))
            {
                File.Copy(file, Path.Combine(mTempWorkspacePath__, ConfigDirectory.DataFiles.ToString(), Path.GetFileName(file)));
            }
            else if (file.EndsWith("lua"))
            {
                var newLines = File.ReadAllLines(file)
                            .Select(line => line.ReplaceKnxPathMultiple(_gatewayDefinitions))
                            .Select(line => line.ReplaceItemIdMultiple());
                WriteAllLines(file, configurationDirectory: ConfigDirectory.ScriptFiles, newLines);
            }
            else
            {
                _logger.WriteLog(new LogEntryBag(LogLevel.Debug, "Script file \"" + Path.GetFileName(file) + "\" is not a script file and will be ignored."));
            }
        }

        /// <summary>
        /// Event files not matched by a rule below are copied unchanged under their own names.
        /// </summary>
        private async Task ConvertEventFile(string file)
        {
            if (file == null || EventFileBlackList.Any(file.EndsWith))
            {
                return;
            }

            if (file.EndsWith("zenmetixXLogicEvents.dat"))
            {
                // The mapping is read from WorkspaceConversion/XLogicMapping.json under the
                // current working directory, so the converter must be started from the folder that
                // holds it.
                var xLogicMaps = JsonConvert.DeserializeObject<List<XLogicMap>>(File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), "WorkspaceConversion", "XLogicMapping.json")));

                var lines = File.ReadAllLines(file).ToList();
                WriteAllLines(file, configurationDirectory: ConfigDirectory.EventFiles, ParseLines(lines, Path.GetFileName(file), line => line.ParseXLogic(xLogicMaps)));
            }
            else if (file.EndsWith("zenmetixTaskDefinitions.35.dat"))
            {
                // The item ID rewrite runs first, then the paths in fields 0 and 1 and the gateway
                // paths in field 7 are rewritten; the output keeps the .35 name because
                // replaceVersion is not set.
                var newLines = await ParseLinesAsync(file, line => 
                    line.ReplaceItemIdMultiple()
                    .ReplaceKnxPath(0, _gatewayDefinitions)
                    .ReplaceKnxPath(1, _gatewayDefinitions)
                    .ReplaceKnxPathMultiple(_gatewayDefinitions, new[] { 7 }));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.EventFiles, newLines);
            }
            else
            {
                File.Copy(file, Path.Combine(mTempWorkspacePath__, ConfigDirectory.EventFiles.ToString(), Path.GetFileName(file)));
            }
        }

        /// <summary>
        /// Each known data file gets its own rewrite. Any file not listed is copied with every "35"
        /// in its name changed to "40", and blacklisted files are dropped.
        /// </summary>
        private async Task ConvertDataFile(string file)
        {
            if (file == null || DataFileBlackList.Any(file.EndsWith))
            {
                return;
            }

            if (file.EndsWith("zenmetixTelegramDefinitions.35.dat"))
            {
                // Field 1 has its gateway IP replaced by the gateway name before fields 8, 9, 10,
                // 14, 16 and 17 are removed, so the removal indexes refer to the original layout.
                var newLines = await ParseLinesAsync(file, line => line.ReplaceKnxIp(1, _gatewayDefinitions).SimpleExclude(new[] { 8, 9, 10, 14, 16, 17 }));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines, replaceVersion: true);
            }
            else if (file.EndsWith("zenmetixVLinks.40.dat"))
            {
                var newLines = await ParseLinesAsync(file, line => line.ReplaceItemIdMultiple().ReplaceKnxPathMultiple(_gatewayDefinitions));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines);
            }
            else if (file.EndsWith("zenmetixVirtualItems.40.dat"))
            {
                // The exclusion runs last, so the earlier replacements use the original field
                // indexes 8 to 11.
                var newLines = await ParseLinesAsync(file, line => line.ReplaceKnxPath(8, _gatewayDefinitions).ReplaceKnxPathMultiple(_gatewayDefinitions, new[] { 9, 10, 11 }).SimpleExclude(new[] { 6 }));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines);
            }
            else if (file.EndsWith("zenmetixClusterItem.40.dat"))
            {
                // Pads a short line to eight fields, inserts an empty field after the second,
                // drops field 6 and ignores anything past field 7; "a;b;c" becomes "a;b;;c;;;;".
                var newLines = await ParseLinesAsync(file, line =>
                {
                    var lineParts = new List<string>(line.Split(';'));
                    var diff = 8 - lineParts.Count;
                    if (diff > 0)
                    {
                        for (int i = 0; i < diff; i++)
                        {
                            lineParts.Add("");
                        }
                    }

                    return $"{lineParts[0]};{lineParts[1]};;{lineParts[2]};{lineParts[3]};{lineParts[4]};{lineParts[5]};{lineParts[7]}";
                });

                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines);
            }
            else if (file.EndsWith("zenmetixDeviceDefinitions.35.dat"))
            {
                var newLines = await ParseLinesAsync(file, line => line.ReplaceKnxIp(1, _gatewayDefinitions).SimpleExclude(new[] { 4 }));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines, replaceVersion: true);
            }
            else if (file.EndsWith("zenmetixKNXObjectDefinitions.dat"))
            {
                var newLines = await ParseLinesAsync(file, line => line.ReplaceKnxIpMultiple(12, _gatewayDefinitions));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines);
            }
            else if (file.EndsWith("zenmetixGroupAliases.35.dat"))
            {
                var newLines = await ParseLinesAsync(file, line => line.ReplaceKnxIp(2, _gatewayDefinitions));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines, replaceVersion: true);
            }
            else if (file.EndsWith("zenmetixGatewayDefinitions.35.dat"))
            {
                // Each source line is matched by its original text to a parsed gateway and written
                // back with that gateway's ToString form, including any renamed duplicate. A line
                // the gateway parser rejected has no match, First throws, and ParseLine writes it
                // commented out.
                var newLines = await ParseLinesAsync(file, line => _gatewayDefinitions.First(definition => definition.Line.Equals(line)).ToString());
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines, replaceVersion: true);
            }
            else if (file.EndsWith("xio.BACnet.ObjectDefinitions.dat"))
            {
                var newLines = await ParseLinesAsync(file, line => line.SimpleExclude(new[] { 7 }));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines);
            }
            else if (file.EndsWith("xio.Modbus.DatapointDefinitions.dat"))
            {
                var newLines = await ParseLinesAsync(file, line => line.SimpleExclude(new[] { 8 }));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines);
            }
            else if (file.EndsWith("xio.SNMP.PollingDefinitions.dat"))
            {
                var newLines = await ParseLinesAsync(file, line => line.SimpleExclude(new[] { 8 }));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines);
            }
            else if (file.EndsWith("xio.SNMP.TrapDefinitions.dat")
                     || file.EndsWith("xio.Kaba.DeviceDefinitions.dat")
                     || file.EndsWith("xio.Salto.DoorDefinitions.dat"))
            {
                var newLines = await ParseLinesAsync(file, line => line.SimpleExclude(new[] { 5 }));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines);
            }
            else if (file.EndsWith("xio.HTTP.DatapointDefinitions.dat"))
            {
                var newLines = await ParseLinesAsync(file, line => line.SimpleExclude(new[] { 13 }));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines);
            }
            else if (file.EndsWith("xio.VingCard.RoomDefinitions.dat"))
            {
                var newLines = await ParseLinesAsync(file, line => line.SimpleExclude(new[] { 4 }));
                WriteAllLines(file, configurationDirectory: ConfigDirectory.DataFiles, newLines);
            }
            else if (file.EndsWith("xmo.MaRS.Meter.dat"))
            {
                // The MaRS meter file is not written to the output; only a message key is raised
                // for the listener.
                OnConversionMessage("MarsModuleIgnore");
            }
            else
            {
                File.Copy(file, Path.Combine(mTempWorkspacePath__, ConfigDirectory.DataFiles.ToString(), Path.GetFileName(file).Replace("35", "40")));
            }
        }

        private async Task ConvertConfigFile(string file)
        {
            if (file == null || ConfigFileBlackList.Any(file.EndsWith))
            {
                return;
            }

            // Read for every config file but used only by the Voyager server branch; the other
            // branches read the file again or copy it.
            var lines = new List<string>(File.ReadAllLines(file, Encoding.Default));

            if (file.EndsWith("zenmetixOPCSystem.35.cfg"))
            {
                // Lines whose trimmed text starts with either key are turned into null by the
                // parser and then filtered out below; commented-out lines are not parsed, so they
                // survive.
                var blackList = new List<string> { "XDB.MaxDataAge", "SYS.Historizing" };

                var newLines = await ParseLinesAsync(file, line =>
                {
                    return blackList.Any(b => line.Trim().StartsWith(b)) ? null : line;
                });

                WriteAllLines(file, configurationDirectory: ConfigDirectory.ConfigFiles, newLines.Where(line => line != null));
            }
            else if (file.EndsWith("zenmetixOPCRouter.35.cfg"))
            {
                var blackList = new List<string>
                {
                    "UDP.ReceiveBroadcastTelegrams",
                    "UDP.ReceiveOwnTelegrams",
                    "UDP.SendBroadcastAsMultipleUnicast",
                    "UDP.NetworkCardIPAddress",
                    "IGS.ReceiveMulticastAddress",
                    "eibNode.SenderNetID",
                    "eibNode.ReceiverNetIDFilter"
                };

                var newLines = await ParseLinesAsync(file, line =>
                {
                    return blackList.Any(b => line.Trim().StartsWith(b)) ? null : line;
                });

                WriteAllLines(file, configurationDirectory: ConfigDirectory.ConfigFiles, newLines.Where(line => line != null));
            }
            else if (file.EndsWith("zenmetixVoyagerServer.10.cfg"))
            {
                // Only the first line with each key is removed; when none exists FirstOrDefault
                // yields null and List.Remove simply returns false.
                lines.Remove(lines.FirstOrDefault(line => line.Trim().StartsWith("VNET.NetworkPortNumber")));
                lines.Remove(lines.FirstOrDefault(line => line.Trim().StartsWith("VNET.WebServerPort")));
                // The password and PIN given to ConvertAsync are appended as new settings at the
                // end of the file.
                lines.Add("VNET.Password:" + voyageConfig.Password);
                lines.Add("VNET.PIN:" + voyageConfig.Pin);
                WriteAllLines(file, configurationDirectory: ConfigDirectory.ConfigFiles, lines);
            }
            else
            {
                File.Copy(file, Path.Combine(mTempWorkspacePath__, ConfigDirectory.ConfigFiles.ToString(), Path.GetFileName(file)));
            }
        }
    }

    internal static class WorkspaceConverterParserExtensions
    {
        /// <summary>
        /// Splits on ';' and rejoins without the listed zero-based fields; "a;b;c;d" with {1} gives
        /// "a;c;d", and indexes beyond the field count have no effect.
        /// </summary>
        public static string SimpleExclude(this string line, IEnumerable<int> excludeIndexes)
        {
            if (excludeIndexes == null)
            {
                throw new ArgumentNullException(nameof(excludeIndexes), "The argument cannot be null!");
            }

            var splits = line.Split(';');
            return string.Join(";", splits.Where((split, i) => !excludeIndexes.Contains(i)));
        }

        /// <summary>
        /// Throws when the line has fewer than knxIndex + 1 fields, which ParseLine turns into a
        /// commented-out line.
        /// </summary>
        public static string ReplaceKnxIp(this string line, int knxIndex, IEnumerable<GatewayDefinition> gatewayDefinitions)
        {
            string address = line.Split(';')[knxIndex];
            if (string.IsNullOrEmpty(address))
                return line;

            // The comparison ignores case, and the replacement acts on the whole line, so every
            // occurrence of that text becomes "BROADCAST".
            if (address.Equals("broadcast", StringComparison.CurrentCultureIgnoreCase))
                return line.Replace(address, "BROADCAST");

            // The first gateway whose CheckIpAddress accepts the field wins; with no match the
            // line is kept as is.
            var definition = gatewayDefinitions.FirstOrDefault(gatewayDefinition => gatewayDefinition.CheckIpAddress(address));
            if (definition == null)
                return line;

            // String.Replace acts on the whole line, so the same text in other fields is renamed
            // too.
            return line.Replace(address, definition.Name);
        }

        /// <summary>
        /// The field may hold several addresses; each gateway address in it is replaced, and the
        /// rewritten field then takes the place of the original text in the line.
        /// </summary>
        public static string ReplaceKnxIpMultiple(this string line, int knxIndex, IEnumerable<GatewayDefinition> gatewayDefinitions)
        {
            string address = line.Split(';')[knxIndex];
            if (string.IsNullOrEmpty(address))
                return line;

            var newAddress = address;
            foreach (var definition in gatewayDefinitions)
            {
                // Whole addresses only, so 10.0.0.1 is not replaced inside 10.0.0.10
                newAddress = System.Text.RegularExpressions.Regex.Replace(newAddress, @"(?<![\d.])" + System.Text.RegularExpressions.Regex.Escape(definition.Address) + @"(?![\d.])", definition.Name);
            }

            return line.Replace(address, newAddress);
        }

        /// <summary>
        /// The fourth backslash-separated segment of the path field is taken as the gateway
        /// address; a path with fewer segments throws, which ParseLine turns into a commented-out
        /// line.
        /// </summary>
        public static string ReplaceKnxPath(this string line, int pathIndex, IEnumerable<GatewayDefinition> gatewayDefinitions)
        {
            string path = line.Split(';')[pathIndex];
            if (string.IsNullOrEmpty(path))
                return line;

            string address = path.Split('\\')[3];
            var definition = gatewayDefinitions.FirstOrDefault(gatewayDefinition => gatewayDefinition.CheckIpAddress(address));
            if (definition != null)
            {
                string newPath = path.Replace(address, definition.Name);
                return line.Replace(path, newPath);
            }

            return null;
        }

        /// <summary>
        /// Only the listed field indexes are rewritten with the whole-text overload below; the
        /// parts are then joined again with ';', so the field count stays the same.
        /// </summary>
        public static string ReplaceKnxPathMultiple(this string line, IEnumerable<GatewayDefinition> gatewayDefinitions, IEnumerable<int> fields)
        {
            var lineParts = line.Split(";");
            foreach (var field in fields)
            {
                lineParts[field] = lineParts[field].ReplaceKnxPathMultiple(gatewayDefinitions);
            }

            var stringBuilder = new StringBuilder();
            for (var i = 0; i < lineParts.Length; i++)
            {
                stringBuilder.Append(lineParts[i]);
                if (i != lineParts.Length - 1) { stringBuilder.Append(";"); }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// For each gateway, both path forms from GetIpPath, with true and with false, are replaced
        /// by the matching name paths anywhere in the text.
        /// </summary>
        public static string ReplaceKnxPathMultiple(this string line, IEnumerable<GatewayDefinition> gatewayDefinitions)
        {
            var newLine = line;
            foreach (var definition in gatewayDefinitions)
            {
                newLine = newLine.Replace(definition.GetIpPath(true), definition.GetNamePath(true)).Replace(definition.GetIpPath(false), definition.GetNamePath(false));
            }

            return newLine;
        }

        /// <summary>
        /// The match includes the leading backslash, so "\Item7" is handed to ParseItemId, whose
        /// Substring(5) gives "7", and the result "\Item007" is written back.
        /// </summary>
        public static string ReplaceItemIdMultiple(this string line)
        {
            var regex = new System.Text.RegularExpressions.Regex(@"\\Item[\d]+");
            return regex.Replace(line, match => "\\" + match.Value.ParseItemId());
        }

        /// <summary>
        /// Expects the five-character prefix "\Item" before the digits; numbers with more than
        /// three digits keep their width, so "\Item1234" gives "Item1234".
        /// </summary>
        public static string ParseItemId(this string id)
        {
            if(!int.TryParse(id.Substring(5), out var itemId))
            {
                return id;
            }

            return $"Item{itemId:D3}";
        }

        /// <summary>
        /// Field 4 holds the old logic name; if the map has no entry for it, or the entry's New
        /// value is null, the line is written back commented out with a leading apostrophe.
        /// </summary>
        public static string ParseXLogic(this string line, IEnumerable<XLogicMap> logics)
        {
            var logic = line.Split(';')[4];
            var parsed = logics.FirstOrDefault(xlogic => xlogic.Old.Equals(logic));
            if (parsed?.New == null)
            {
                return "'" + line;
            }
            // The replacement covers the whole line, so the old name is also changed wherever else
            // it appears in other fields.
            return line.Replace(logic, parsed.New);
        }
    }
}
