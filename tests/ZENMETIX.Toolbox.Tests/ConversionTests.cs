/*
 * Checks the ConvertTo extensions and Converter on numbers, booleans, enums, lists, type names,
 * chars and colours, and checks EnumHelper's description lookups.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Xunit;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Enumeration;
using ZENMETIX.Toolbox.Modbus;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// Value conversion and enum descriptions
    /// </summary>
    public class ConversionTests
    {
        [Fact]
        public void ConvertsBetweenTypes()
        {
            // 42.5 rounds up to 43, so the conversion does not round half to even, which would
            // give 42.
            Assert.Equal(43, "42.5".ConvertTo<int>());
            Assert.True("T".ConvertTo<bool>());
            Assert.False("false".ConvertTo<bool>());
            // Both unparsable text and null fall back to the default passed in.
            Assert.Equal(7, "x".ConvertTo(7));
            Assert.Equal(7, ((object)null).ConvertTo(7));
            Assert.Equal(DayOfWeek.Friday, 5.ConvertTo(typeof(DayOfWeek)));
            Assert.Equal(1.5, "1.5".ConvertTo<double>());
            Assert.Equal(new List<int> { 1, 2 }, new[] { "1", "2" }.ConvertList<int>());
            Assert.Equal(typeof(ushort), Converter.StringToType("uint16", null));
            Assert.Equal("UINT16", Converter.TypeToString(typeof(ushort)));
        }

        [Fact]
        public void ConvertsStringsToCharsAndColours()
        {
            Assert.Equal('A', "A".ConvertTo<char>());
            // Six hex digits, after "#" or "0x", are RGB with alpha 255. With eight digits, the
            // first pair is alpha, so 80123456 gives alpha 0x80.
            Assert.Equal(Color.FromArgb(255, 0x12, 0x34, 0x56), "#123456".ConvertTo<Color>());
            Assert.Equal(Color.FromArgb(255, 0x12, 0x34, 0x56), "0x123456".ConvertTo<Color>());
            Assert.Equal(Color.FromArgb(0x80, 0x12, 0x34, 0x56), "#80123456".ConvertTo<Color>());
        }

        [Fact]
        public void ReadsEnumDescriptions()
        {
            Assert.Equal("coil", EnumHelper.GetEnumDescription(ModbusDatapointDefinition.ModbusDatapointType.Coil));
            // A flags value is joined with ", ", and members without a description use their
            // names.
            Assert.Equal("Class, Method", EnumHelper.GetEnumDescription(AttributeTargets.Class | AttributeTargets.Method));
            Assert.True(EnumHelper.TryParseDescription("Input Register", true, out ModbusDatapointDefinition.ModbusDatapointType type));
            Assert.Equal(ModbusDatapointDefinition.ModbusDatapointType.InputRegister, type);
            // The same text is found only when the second argument is true.
            Assert.False(EnumHelper.TryParseDescription("Input Register", false, out type));
        }
    }
}
