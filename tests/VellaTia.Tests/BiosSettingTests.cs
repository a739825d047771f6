using System;
using System.Collections;
using System.Reflection;
using Xunit;

namespace VellaTia.Tests
{
    /// <summary>
    /// CPU apply: a BIOS setting (BCLK) as WMIXTUOC reads it (scale, limits and default from the
    /// control records in physical memory, the value from its settings cache) and writes it (through
    /// the settings buffer, then into the cache). The WMI calls that would leave the records, their
    /// addresses and the cache are not there under Mono, so the test puts them in place. Its
    /// members are internal, and Mono cannot check friend access on this assembly (its theme
    /// attribute names WPF), so they are reached by reflection.
    /// </summary>
    [Collection("device")]
    public class BiosSettingTests
    {
        private const uint Controls = 0x7F000000, Settings = 0x7F100000;
        private const BindingFlags Internal = BindingFlags.Static | BindingFlags.NonPublic;

        private static void Set(string field, object value) => typeof(WMIXTUOC).GetField(field, Internal).SetValue(null, value);

        private static object Call(string method, Type[] signature, object[] args) =>
            typeof(WMIXTUOC).GetMethod(method, Internal, null, signature, null).Invoke(null, args);

        private static uint GetXTU(uint id) => (uint)Call("GetXTU", new[] { typeof(uint) }, new object[] { id });

        [Fact]
        public void SettingsAreReadFromTheTablesScaledAndWrittenThroughTheBuffer()
        {
            Device.Start();
            // Control records are 28 bytes: id, packed word (scale at bits 16..23, count of values
            // below), default, min, max.
            Device.stub_set_mem(Controls, WMIXTUOC.TurboMode_Id);
            Device.stub_set_mem(Controls + 28, WMIXTUOC.BCLK_Id);
            Device.stub_set_mem(Controls + 28 + 4, 2u << 16 | 12001);
            Device.stub_set_mem(Controls + 28 + 8, 10000);
            Device.stub_set_mem(Controls + 28 + 12, 8000);
            Device.stub_set_mem(Controls + 28 + 16, 20000);
            Set("ControlIDBuffer", Controls);
            Set("ControlIDCount", 2u);
            Set("BIOSSettingBuffer", Settings);
            Set("BIOSSettingTable", new Hashtable { { WMIXTUOC.BCLK_Id, 10050u }, { WMIXTUOC.TurboMode_Id, 1u } });
            Set("Enabled", true);
            try
            {
                object[] args = { WMIXTUOC.BCLK_Id, 0u };
                Assert.Equal(100u, Call("GetXTU", new[] { typeof(uint), typeof(uint).MakeByRefType() }, args));
                Assert.Equal(10000u, args[1]);
                args = new object[] { WMIXTUOC.BCLK_Id, 0u, 0u, 0u };
                Type r = typeof(uint).MakeByRefType();
                Assert.Equal(10050u, Call("GetXTU", new[] { typeof(uint), r, r, r }, args));
                Assert.Equal(new object[] { 8000u, 20000u, 10000u }, new[] { args[1], args[2], args[3] });
                // As the chipsets' GetInfo read the BCLK range: 12001 values from 80.00 to 200.00.
                args = new object[] { WMIXTUOC.BCLK_Id, null, null, 0.0 };
                Type o = typeof(object).MakeByRefType();
                Assert.Equal(100u, Call("GetXTU", new[] { typeof(uint), o, o, typeof(double).MakeByRefType() }, args));
                Assert.Equal(new object[] { 80.0, 200.0 }, new[] { args[1], args[2] });
                Assert.Equal(0.01, (double)args[3], 6);

                Call("SetXTU", new[] { typeof(uint), typeof(uint) }, new object[] { WMIXTUOC.BCLK_Id, 10100u });
                Assert.Equal(WMIXTUOC.BCLK_Id, Device.stub_mem(Settings));
                Assert.Equal(10100u, Device.stub_mem(Settings + 4));
                Assert.Equal(101u, GetXTU(WMIXTUOC.BCLK_Id));
                Assert.Equal(0u, GetXTU(12345));
            }
            finally
            {
                Set("Enabled", false);
            }
        }

        [Fact]
        public void ASettingWithOneValueGivesAListOfThatValue()
        {
            Device.Start();
            // LoadLineC offers the single raw value 3 (scale 1, one value).
            Device.stub_set_mem(Controls, WMIXTUOC.LoadLineC_Id);
            Device.stub_set_mem(Controls + 4, 1);
            Device.stub_set_mem(Controls + 8, 3);
            Device.stub_set_mem(Controls + 12, 3);
            Device.stub_set_mem(Controls + 16, 3);
            Set("ControlIDBuffer", Controls);
            Set("ControlIDCount", 1u);
            Set("BIOSSettingTable", new Hashtable { { WMIXTUOC.LoadLineC_Id, 3u } });
            Set("Enabled", true);
            try
            {
                object[] args = { WMIXTUOC.LoadLineC_Id, null, null, false };
                Type o = typeof(object).MakeByRefType();
                Assert.Equal(3u, Call("GetXTU", new[] { typeof(uint), typeof(object[,]).MakeByRefType(), o, typeof(bool) }, args));
                Assert.Equal(new object[,] { { 3.0 }, { 3.0 } }, (object[,])args[1]);
                Assert.Equal(3u, args[2]);
            }
            finally
            {
                Set("Enabled", false);
            }
        }
    }
}
