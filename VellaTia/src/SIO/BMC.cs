/*
 * A Sensor implementation that keeps fan readings but never touches hardware. The constructor
 * stores the MainWindow and fills FANs, while every override has an empty body, so reading, tuning
 * and profile calls leave all state unchanged.
 */
using System.Windows;
using System.Collections.ObjectModel;
namespace VellaTia.SIO
{
    public class BMC : Sensor.Sensor
    {
        MainWindow win;

        public BMC(MainWindow _this)
        {
            this.win = _this;
            // Fifteen zero entries are added before the CollectionChanged handler is attached, so
            // filling the list raises no OnCollectionChanged calls.
            FANs = new ObservableCollection<uint>();
            for (int i = 0; i < 15; i++)
            {
                FANs.Add(0);
            }
            FANs.CollectionChanged += OnCollectionChanged;
        }
  
        public override void SetVirtualTemperature(uint temperature)
        {}

        public override void FANSetting(int index)
        {}

        public override void ConfigSetting(FANMODE thermalplan, ThermalPage thermalpage)
        {}

        public override void GetChipID()
        {}

        public override void GetSuperIO()
        {}

        public override void GetTemperature()
        {}

        public override void GetFANRPM()
        {}

        public override void GetVoltages()
        {}

        public override void FAN_setDefault(int index)
        {}

        public override void FAN_saveProfile(FANMODE thermalplan)
        {}

        public override void FAN_loadProfile(ref int thermalplan)
        {}
    }
}
