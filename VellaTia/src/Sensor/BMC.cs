/*
 * Sets up a BMC sensor whose state is two observable collections, both seeded with zero
 * placeholders: 15 fan slots and one slot per possible SDR entry. Each collection is then wired to
 * a change handler taken from the base Sensor class. Every hardware override here has an empty
 * body, so only the collections carry data.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using static VellaTia.Sensor.Sensor;

namespace VellaTia.Sensor
{ 
    public class BMC : Sensor
    {
        MainWindow win;

        public BMC(MainWindow _this) : base()
        {
            win = _this;
            FANs = new ObservableCollection<uint>();
            for (Int32 i = 0; i < 15; i++)
            {
                FANs.Add(0);
            }
            // The handler is attached only after the 15 seeding adds, so filling the list raises
            // no change events.
            FANs.CollectionChanged += OnCollectionChanged;

            Sensors = new ObservableCollection<object>();
            for (Int32 i = 0; i < HardwareFeatures.Features.MAX_SDR_COUNT; i++)
            {
                // Each slot holds a boxed Int32 zero, so valid indexes run from 0 to MAX_SDR_COUNT
                // minus one.
                Sensors.Add((object)0);
            }
            Sensors.CollectionChanged += SensorsOnCollectionChanged;
        }

        public override void SetVirtualTemperature(UInt32 temperature)
        {
        }

        public override void FANSetting(Int32 index)
        {
        }

        public override void ConfigSetting(FANMODE thermalplan, ThermalPage thermalpage)
        {
        }

        public override void GetChipID()
        {
        }

        public override void GetFANRPM()
        {
        }

        public override void GetSuperIO()
        {
        }

        public override void FAN_setDefault(Int32 index)
        {
        }

        public override void FAN_saveProfile(FANMODE thermalplan)
        {
        }

        public override void FAN_loadProfile(ref Int32 thermalplan)
        {
        }
    }
}
