using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VellaTia.HardwareFeatures;
using VellaTia.MiscLIB;

namespace VellaTia
{
    /// <summary>
    /// The sensor page of boards with a BMC, shown in place of ThermalPage. The board class
    /// (Features.FeatureSetting) builds the rows: one label, reading and limit box per temperature
    /// and fan sensor on IPMICanvas, and the voltage rows that it places on VoltagePage.
    /// </summary>
    public partial class IPMIPage : Page, MyPage
    {
        public static IPMIPage ipmipage;

        /// <summary>
        /// Indexed by the count of temperature, fan or voltage sensors in Features.SDRIDstrings2
        /// order, so never longer than the SDR table. Unused slots stay null.
        /// </summary>
        public TextBlock[] TemperatureLabel = new TextBlock[Features.MAX_SDR_COUNT];
        public TextBlock[] TemperatureStr = new TextBlock[Features.MAX_SDR_COUNT];
        public MyComboBox[] TemperatureBox = new MyComboBox[Features.MAX_SDR_COUNT];
        public TextBlock[] FanLabel = new TextBlock[Features.MAX_SDR_COUNT];
        public TextBlock[] FanStr = new TextBlock[Features.MAX_SDR_COUNT];
        public MyComboBox[] FanBox = new MyComboBox[Features.MAX_SDR_COUNT];
        public TextBlock[] VoltageLabel = new TextBlock[Features.MAX_SDR_COUNT];
        public TextBlock[] VoltageStr = new TextBlock[Features.MAX_SDR_COUNT];
        public MyComboBox[] VoltageBox = new MyComboBox[Features.MAX_SDR_COUNT];

        /// <summary>
        /// Ranges of the limit boxes: item 0 is "Disable", then WarningTemperature to
        /// WarningTemperatureMax in steps of 1 °C, and WarningRPMMin to WarningRPMMax in steps of
        /// 100 RPM. WarningRPM is the lowest fan limit accepted and the fallback. The boards'
        /// default settings index the fan list as lowlimit / 100 - 5 + 1, so it starts at 500.
        /// </summary>
        public int WarningTemperature = 40, WarningTemperatureMax = 110;
        public int WarningRPM = 500, WarningRPMMin = 500, WarningRPMMax = 10000;

        /// <summary>
        /// The IPMI configuration: [Config] sensor id = limit (the boards' IPMISaveCFGINI) and
        /// [sensor id] hiLimit / lowLimit (SetIPMICFGLimit). A limit of 0 means disabled.
        /// </summary>
        public string cfgini = AppDomain.CurrentDomain.BaseDirectory + "IPMI.ini";
        /// <summary>
        /// Set from ReadIPMICFG2: true when the limits in Features.SDRIDstrings2 came from cfgini.
        /// </summary>
        public bool IPMICFGExist;

        public IPMIPage()
        {
            InitializeComponent();
            ipmipage = this;
        }

        public MyPage page()
        {
            return this;
        }

        public void Reload_MultiLanguage()
        {
            if (MainWindow.currentLanguage == "ja-JP")
                IPMIDefaultButton.FontSize = 13;
            else
                IPMIDefaultButton.FontSize = 16;
            IPMIDefaultButton.Tag = FindResource("Common_BIOSDefaultTag");
            IPMIApplyButton.Tag = FindResource("Common_ApplyTag");

            MainWindow.MainWin.HelpScrollViewer.Content = null;
            Features.FeatureSetting.ShowIPMIPageHelpNote();
        }

        void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Reload_MultiLanguage();
        }

        void ButtonHelpTag_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            MainWindow.MainWin.ShowButtonHelpTag(btn, Visibility.Visible);
        }

        void ButtonHelpTag_MouseLeave(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            MainWindow.MainWin.ShowButtonHelpTag(btn, Visibility.Hidden);
        }

        /// <summary>
        /// Builds the rows of sensors not shown yet and places all of them. The board classes call
        /// this when the BMC reports a new sensor count.
        /// </summary>
        public void LoadIPMIPage()
        {
            Features.FeatureSetting.LoadIPMIPage();
        }

        /// <summary>
        /// Reads the limits kept in cfgini into the warning of each temperature (hiLimit) and fan
        /// (lowLimit) in Features.SDRIDstrings2. A sensor with no stored limit gets the BMC's own
        /// critical threshold. Returns false, changing nothing, when cfgini does not exist.
        /// </summary>
        public bool ReadIPMICFG2()
        {
            if (!File.Exists(cfgini))
                return false;
            foreach (Features.SDRIDtype2 item in Features.SDRIDstrings2)
            {
                if (item == null)
                    break;
                if (item.sensortype == Features.SDRSensorType.Temperature)
                    item.warning = INIFile.ReadIntWithDefault(item.id, "hiLimit", cfgini, ((int)item.highlimit).ToString());
                else if (item.sensortype == Features.SDRSensorType.Fan)
                    item.warning = INIFile.ReadIntWithDefault(item.id, "lowLimit", cfgini, ((int)item.lowlimit).ToString());
            }
            return true;
        }

        /// <summary>
        /// Stores one limit ("hiLimit" or "lowLimit") of the sensor id in cfgini. value is a limit
        /// box item or a number; "Disable" is stored as 0.
        /// </summary>
        public void SetIPMICFGLimit(string id, string limit, object value)
        {
            int val;
            int.TryParse(Convert.ToString(value), out val);
            INIFile.WriteValue(id, limit, val, cfgini);
        }

        /// <summary>
        /// Resets the limit boxes to the BMC's thresholds; Apply writes them.
        /// </summary>
        private void IPMIDefaultButton_Click(object sender, RoutedEventArgs e)
        {
            Features.FeatureSetting.ThermalDefaultSetting();
        }

        /// <summary>
        /// Sends the changed limits and rebinds their colours, then saves every limit to cfgini and
        /// to the warnings the IPMI monitor compares against.
        /// </summary>
        private void IPMIApplyButton_Click(object sender, RoutedEventArgs e)
        {
            Features.FeatureSetting.IPMIApply();
            Features.FeatureSetting.IPMISaveCFGINI();
        }
    }
}
