/*
 * Loads typed definitions from CSV and XML test files and checks KNX item ID building, DALI
 * diagnostic decoding, and the maps between type name strings, variant ids and .NET types. File
 * contents come from TestFiles.Create. They are read back through ConfigReaderWriterCsv or
 * XmlConfigReaderWriter into lists and objects that each test creates itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;
using ZENMETIX.Toolbox.BMS.Items;
using ZENMETIX.Toolbox.BMS.Types;
using ZENMETIX.Toolbox.Config;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Data.Extensions.Variant;
using ZENMETIX.Toolbox.Data.VoyagerWorkspace.Config;
using ZENMETIX.Toolbox.KNX;
using ZENMETIX.Toolbox.Modbus;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// Typed BMS file models, KNX helpers and the VNET type maps
    /// </summary>
    public class BmsModelTests
    {
        [Fact]
        public void LoadsKnxObjectAndModbusDefinitions()
        {
            var objects = new List<KnxObjectDefinition>();
            // Fields are separated by ";". "T" and "F" give true and false, an empty field leaves
            // a nullable flag null, and 7/0/1 becomes the group address.
            new ConfigReaderWriterCsv(TestFiles.Create("zenmetixKNXObjectDefinitions.dat",
                    @"Lamp;Switch;Actor;:0\0\69\:;T;F;;t;F;T;1.0.223;R;7/0/1;building\3\junk\floor"))
                .Load(null, objects);

            var lamp = objects.Single();
            Assert.True(lamp.CommFlag);
            Assert.False(lamp.ReadFlag);
            Assert.Null(lamp.WriteFlag);
            Assert.True(lamp.TransmitFlag);
            Assert.Equal("7/0/1", lamp.GroupAddress);
            // The stored type path is not the raw field: its middle segments are replaced, and
            // only the first and last survive.
            Assert.Equal(@"building\buildingPart\floor", lamp.TypeInfo);

            var points = new List<ModbusDatapointDefinition>();
            // The text "holding register" selects HoldingRegister, the empty size field stays
            // null, and "T" sets Persistent.
            new ConfigReaderWriterCsv(TestFiles.Create("xio.Modbus.DatapointDefinitions.dat", "Meter;holding register;40001;int16;;Power;1000;T"))
                .Load(null, points);
            Assert.Equal(ModbusDatapointDefinition.ModbusDatapointType.HoldingRegister, points[0].DatapointType);
            Assert.Equal(40001, points[0].Address);
            Assert.Null(points[0].Size);
            Assert.True(points[0].Persistent);
        }

        [Fact]
        public void LoadsWorkspaceCommandsFromXml()
        {
            var file = TestFiles.Create("xcommands.xml",
                "<root>",
                "  <cmd name=\"Reset\" type=\"button\"><desc>Resets</desc>",
                "    <params name=\"Mode\" type=\"enum\"><enum>Soft</enum><enum>Hard</enum></params>",
                "  </cmd>",
                "</root>");
            var commands = new XCommands { Commands = new List<XCommand>() };

            new XmlConfigReaderWriter(file, null).Load(commands);

            var command = commands.Commands.Single();
            Assert.Equal("Reset", command.Name);
            Assert.Equal("Resets", command.Description);
            var param = command.Params.Single();
            Assert.Equal("Mode", param.Name);
            Assert.True(param.IsEnum());
            // The values are written as Soft, Hard but expected as Hard, Soft, so the keys come
            // back sorted, not in document order.
            Assert.Equal(new[] { "Hard", "Soft" }, param.EnumValues.Props.Keys);
        }

        [Fact]
        public void BuildsKnxItemIds()
        {
            // The three address parts are padded to 2, 1 and 3 digits, so 1/2/3 becomes 01/2/003.
            Assert.Equal(@"QualaTo\XIO\KNX\10.0.0.1\01/2/003", KnxHelper.BmsItemId("10.0.0.1", "1/2/3"));
            // The gateway name is upper-cased, and a two-part address is padded to 3 digits per
            // part, so 1/2 becomes 001/002.
            Assert.Equal(@"QualaTo\XIO\KNX\BROADCAST\001/002", KnxHelper.BmsItemId("Broadcast", "1/2"));
            Assert.Null(KnxHelper.BmsItemId("any", "1/2/3"));
            Assert.Null(KnxHelper.BmsItemId("gateway", "1/2/3"));
            // A middle group of 8 is outside the 0–7 range of three-level KNX addresses, and four
            // parts are not an address, so both give null.
            Assert.Null(KnxHelper.ExpandKnxAdress("1/8/3"));
            Assert.Null(KnxHelper.ExpandKnxAdress("1/2/3/4"));
        }

        [Fact]
        public void DecodesDaliDiagnostics()
        {
            // Both types report DALI address 5 from different raw words, so each has its own bit
            // layout. Only the flags asserted here are pinned.
            var group = new KnxHelper.Dpt237600(0x0245);
            Assert.Equal(5, group.DaliAddress);
            Assert.True(group.IsGroup);
            Assert.True(group.IsResponse);
            Assert.False(group.FaultLamp);
            Assert.True(group.FaultBallast);

            var device = new KnxHelper.AbbDiagnostic(0x0485);
            Assert.Equal(5, device.DaliAddress);
            Assert.False(device.IsGroup);
            Assert.False(device.IsResponse);
            Assert.True(device.TestSupported);
        }

        [Fact]
        public void MapsVoyagerTypes()
        {
            // Names match case-insensitively (int8, UINT8), and "wid" maps to long.
            Assert.Equal(typeof(sbyte), "int8".SystemTypeFromVoyagerString());
            Assert.Equal(typeof(byte), "UINT8".SystemTypeFromVoyagerString());
            Assert.Equal(typeof(ushort), "uint16".SystemTypeFromVoyagerString());
            Assert.Equal(typeof(uint), "uint32".SystemTypeFromVoyagerString());
            Assert.Equal(typeof(ulong), "uint64".SystemTypeFromVoyagerString());
            Assert.Equal(typeof(long), "wid".SystemTypeFromVoyagerString());

            Assert.Equal(7, TypeIdConverter.VnetTypeIdFromVariantTypeId((int)VarEnum.VT_INT));
            Assert.Equal(1, TypeIdConverter.VnetTypeIdFromVariantTypeId(0x7FFF));
            Assert.Equal(typeof(string), VarEnum.VT_BSTR.TypeForVar());
            Assert.Equal(ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_NUMBER, typeof(double).GetEnumPropertyType());

            var access = new ZenmetixPropertiesDefinition.PropertyAccessHandler().Parse(0x07);
            Assert.Equal(ZenmetixPropertiesDefinition.EnumPropAccess.ReadWrite, access.Access);

            // Version is split at its last backslash, into the server path and the final segment.
            Assert.Equal(@"QualaTo\Server", ItemId.GetParent(ItemId.Version));
            Assert.Equal("Version", ItemId.GetName(ItemId.Version));
        }
    }
}
