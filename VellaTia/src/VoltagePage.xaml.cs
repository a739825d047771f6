/*
 * Runs the voltage page of a hardware tuning window: it holds the voltage selector combo boxes and
 * the text blocks that show live readings, and saves, loads, resets and applies the selected
 * values. The constructor publishes the static instance, takes the shared sensor from the main
 * window and then runs Page_Initial, which hands the board-specific setup to
 * Features.FeatureSetting and, on non-server boards, calls UISetting to set warning points and
 * bind the readouts. Readouts bind either to the sensor or to MainWindow.features, mostly through
 * the main window's shared voltage converter. On server boards, Load, Save and Default work on
 * IPMIPage's VoltageBox/VoltageLabel arrays and on OCVoltageBox/OCVoltageLabel, keyed by label
 * text. Otherwise they work on VoltageBoxs, keyed by control name. Apply hands off to
 * FeatureSetting.VoltageApply while the main grid is disabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;
using VellaTia.MiscLIB;
using VellaTia.HardwareFeatures;
using VellaTia.Sensor;

namespace VellaTia
{
    public partial class VoltagePage : Page, MyPage
    {
        /// <summary>
        /// Static handle to the page, set in the constructor. If more than one VoltagePage is ever
        /// built, the last one built is the one held here. page() and the server-board loops go
        /// through this field instead of this.
        /// </summary>
        public static VoltagePage voltagepage;
        /// <summary>
        /// Shared sensor object copied from MainWindow.MainWin.sensor when the page is built.
        /// UISetting uses it as the Source of most live-reading bindings, so it must be set before
        /// UISetting runs.
        /// </summary>
        private Sensor.Sensor sensor;
        /// <summary>
        /// Created in the constructor before Page_Initial, so it exists when UISetting binds
        /// realLLCStr to it. The binding path is the string "realLLCStr", which nameof yields from
        /// the TextBlock field's name.
        /// </summary>
        public LoadLineCalibration LLCalibration;

        //AMD
        public TextBlock CoreOverrideVoltageStr, CoreExtraVoltageStr, CoreVoltageModeStr;
        /// <summary>
        /// These are plain public fields, not generated from markup, so each stays null until other
        /// code assigns it. That is why UISetting and the handlers check each one for null.
        /// </summary>
        public TextBlock VCPUStr, SVIDStr, VCPUGTStr, VCPUIOStr, VCPUSAStr, VDIMMStr,
            VPCHStr, LLCStr, VCCINStr, VCCPLLStr, VCCSTStr, VPCH18Str, CPUPLLStr,
            VCCDMIStr, VCCST2Str, UncoreVoltageModeStr, UncoreExtraVoltageStr, UncoreOverrideVoltageStr;

        //real
        public TextBlock realCoreOverrideVoltageStr, realCoreExtraVoltageStr, realCoreVoltageModeStr;
        /// <summary>
        /// Read-only readouts. UISetting binds any of them that are non-null to a sensor, feature
        /// or calibration property, so they update through WPF data binding and not through code in
        /// this class.
        /// </summary>
        public TextBlock realVCPUStr, realSVIDStr, realVCPUGTStr, realVCPUIOStr, realVCPUSAStr, realVDIMMStr,
            realVPCHStr, realLLCStr, realVCCINStr, realVCCPLLStr, realVCCSTStr, realVPCH18Str, realCPUPLLStr,
            realVCCDMIStr, realVCCST2Str, realUncoreVoltageModeStr, realUncoreExtraVoltageStr, realUncoreOverrideVoltageStr;

        //AMD
        public MyComboBox CoreOverrideVoltageBox, CoreExtraVoltageBox, CoreVoltageModeBox;
        /// <summary>
        /// Value selectors. Only the boxes listed in VoltageBoxs take part in the non-server Load,
        /// Save and Default handlers; their Name is the key in the profile file.
        /// </summary>
        public MyComboBox VCPUBox, SVIDBox, VCPUGTBox, VCPUIOBox, VCPUSABox, VDIMMBox,
            VPCHBox, LLCBox, VCCINBox, VCCPLLBox, VCCSTBox, VPCH18Box, CPUPLLBox,
            VCCDMIBox, VCCST2Box, UncoreVoltageModeBox, UncoreOverrideVoltageBox, UncoreExtraVoltageBox;

        //Intel
        public MyComboBox VCPUIO2Box;

        //AMD APU
        public TextBlock VCCGTStr, realVCCGTStr;

        //ASUS AMD
        public TextBlock SASVIDStr, realSASVIDStr;
        /// <summary>
        /// SASVIDBox is in VoltageBoxs. ExtVRMOverrideBox and ExtVRMVcoreVoltageBox, declared
        /// below, are too.
        /// </summary>
        public MyComboBox SASVIDBox;
        public TextBlock ExtVRMOverrideStr, realExtVRMOverrideStr;
        public MyComboBox ExtVRMOverrideBox;
        public TextBlock ExtVRMVcoreVoltageStr, realExtVRMVcoreVoltageStr;
        public MyComboBox ExtVRMVcoreVoltageBox;

        //Intel Memory
        public TextBlock MemoryVoltageStr, MemoryVoltageVDDQStr, MemoryVoltageVPPStr, VDD2OCStr;
        public TextBlock realMemoryVoltageStr, realMemoryVoltageVDDQStr, realMemoryVoltageVPPStr, realVDD2OCStr;
        /// <summary>
        /// VCCINAUXBox, VDD2OCBox, VCCIOBox, VCC1P8Box, VDD2Box, VCC1P8DDRBox, VCC1P8CPUBox and
        /// VNNAONBox are listed in VoltageBoxs. MemoryVoltage, MemoryVoltageVDDQ, MemoryVoltageVPP,
        /// VCCINAUX and VDD2OC also get the MouseLeave focus handler.
        /// </summary>
        public MyComboBox MemoryVoltageBox, MemoryVoltageVDDQBox, MemoryVoltageVPPBox, VCCINAUXBox,
            VDD2OCBox, VCCIOBox, VCC1P8Box, VDD2Box, VCC1P8DDRBox, VCC1P8CPUBox, VNNAONBox;

        //Intel Uncore
        public TextBlock realVDDCRStr;
        /// <summary>
        /// VDDCRBox is not in VoltageBoxs, so the Load, Save and Default handlers here leave it
        /// alone. The same holds for SOCRUNBox, the DUAL, VDIMMABCD/EFGH and VPVNNPCH boxes, and
        /// the BMC boxes declared below.
        /// </summary>
        public MyComboBox VDDCRBox;
        public TextBlock realSOCRUNStr;
        public MyComboBox SOCRUNBox;

        //Intel LGA 1200
        public TextBlock realVDD_5_DUALStr;
        public MyComboBox VDD_5_DUALBox;
        public TextBlock realVDD_33_DUALStr;
        public MyComboBox VDD_33_DUALBox;

        //Intel LGA 1700
        public TextBlock realVDIMMABCDStr;
        public MyComboBox VDIMMABCDBox;
        public TextBlock realVDIMMEFGHStr;
        public MyComboBox VDIMMEFGHBox;

        //Intel LGA 1851
        public TextBlock realVPVNNPCHStr;
        public MyComboBox VPVNNPCHBox;

        //MSI Intel
        public TextBlock VPPStr, realVPPStr;
        public MyComboBox VPPBox;

        //Server BMC
        public TextBlock P2V5_AUX_BMCStr, realP2V5_AUX_BMCStr;
        public MyComboBox P2V5_AUX_BMCBox;
        public TextBlock P1V2_AUX_BMCStr, realP1V2_AUX_BMCStr;
        public MyComboBox P1V2_AUX_BMCBox;
        public TextBlock P1V15_AUX_BMCStr, realP1V15_AUX_BMCStr;
        public MyComboBox P1V15_AUX_BMCBox;

        //Monitor
        public TextBlock V12Str, V5VCCStr, V33VCCStr, V33DLStr, V5VSBStr, VSBStr, VBATStr, VCPUSTPLLStr,
            VDIMM25Str, VCCSAStr, VCCIOStr, VCCINAUXStr, VCC3ALWStr, VCC5ALWStr, VCC1P8Str, VDD2Str,
            VCC1P8DDRStr, VCC1P8CPUStr, VNNAONStr;
        public TextBlock realV12Str, realV5VCCStr, realV33VCCStr, realV33DLStr, realV5VSBStr, realVSBStr, realVBATStr, realVCPUSTPLLStr,
            realVDIMM25Str, realVCCSAStr, realVCCIOStr, realVCCINAUXStr, realVCC3ALWStr, realVCC5ALWStr, realVCC1P8Str,
            realVDD2Str, realVCC1P8DDRStr, realVCC1P8CPUStr, realVNNAONStr;

        //cursor help text
        public TextBlock HelpNoteStr;

        //warning usage
        public MsgDialog warningDialog;
        /// <summary>
        /// Localized strings, refreshed from resources by Reload_MultiLanguage each time the page
        /// loads. They are public fields, so other code can read them after that.
        /// </summary>
        public string LANG_Warning;
        public string LANG_Yes;
        public string LANG_No;
        public string LANG_VoltageWarning_PopUpMsg;
        public string LANG_VoltageNoteThat_PopUpMsg;
        public string LANG_Disable;
        /// <summary>
        /// LANG_Auto is also filled in Page_Initial, because Page_Initial runs in the constructor
        /// before the first Page_Loaded fills the rest.
        /// </summary>
        public string LANG_Auto;
        public string LANG_Enable;

        /// <summary>
        /// Server-board arrays, filled outside this class and used in parallel:
        /// OCVoltageLabel[n].Text is the profile key for OCVoltageBox[n]. OCVoltageLabel therefore
        /// needs at least as many entries as OCVoltageBox.
        /// </summary>
        public TextBlock[] OCVoltageLabel;
        public TextBlock[] OCVoltageStr;
        public MyComboBox[] OCVoltageBox;
        /// <summary>
        /// Built once at the end of Page_Initial from the box fields as they stand then. The array
        /// holds the references of that moment, so a field that is null at that point stays a null
        /// entry even if it is assigned later.
        /// </summary>
        private MyComboBox[] VoltageBoxs;

        /// <summary>
        /// The order of steps matters. voltagepage is set first, so it is already non-null while
        /// InitializeComponent and Page_Initial run. sensor and LLCalibration are set before
        /// Page_Initial, because it can reach UISetting, which binds to both.
        /// </summary>
        public VoltagePage()
        {
            voltagepage = this;
            sensor = MainWindow.MainWin.sensor;
            LLCalibration = new LoadLineCalibration();
            InitializeComponent();
            Page_Initial();
        }

        /// <summary>
        /// Shows the help tag of the hovered button through the main window. If the sender is not a
        /// Button, as yields null and that null is passed on.
        /// </summary>
        private void ButtonHelpTag_MouseEnter(object sender, MouseEventArgs e)
        {
            Button OneButton = sender as Button;
            MainWindow.MainWin.ShowButtonHelpTag(OneButton, Visibility.Visible);
        }

        /// <summary>
        /// Hides the help tag. The Load and Save handlers also call this directly with a null event
        /// argument after their file dialog closes, because the tag would otherwise stay on screen.
        /// </summary>
        private void ButtonHelpTag_MouseLeave(object sender, MouseEventArgs e)
        {
            Button OneButton = sender as Button;
            MainWindow.MainWin.ShowButtonHelpTag(OneButton, Visibility.Hidden);
        }

        /// <summary>
        /// Runs once, from the constructor. It prepares the page for the detected board, then
        /// snapshots the box fields into VoltageBoxs. Whatever FeatureSetting and UISetting assign
        /// before the snapshot is what Load, Save and Default later see.
        /// </summary>
        private void Page_Initial()
        {
            if (Features.OCSupport)
            {
                // Overclock-capable boards let FeatureSetting set up the page before the one-time
                // load below.
                Features.FeatureSetting.PreLoadVoltagePage();
            }
            else
            {
                // Without overclock support the page is read-only: the canvas shrinks to 345 and
                // the Load, Save, Apply and Default buttons are hidden. Hidden still takes layout
                // space, unlike Collapsed.
                VoltageCanvas.Height = 345;
                VoltageLoadButton.Visibility = VoltageSaveButton.Visibility = VoltageApplyButton.Visibility = VoltageDefaultButton.Visibility = Visibility.Hidden;
            }

            // Read early because the first Reload_MultiLanguage only runs on Page_Loaded.
            LANG_Auto = FindResource("Common_Auto").ToString();
            // Called on every board type, after the OCSupport branch.
            Features.FeatureSetting.LoadVoltagePageOnce();

            // On server boards UISetting is skipped, so warning points, readout bindings and
            // MouseLeave hooks are not set from here.
            if (!Features.IsServerBoard)
            {
                UISetting();
            }

            // Array order has no effect on the file format, because each entry is keyed by its box
            // Name. Order only sets the order of reads and writes.
            VoltageBoxs = new MyComboBox[]
            {
                CoreVoltageModeBox, CoreExtraVoltageBox, SVIDBox, CoreOverrideVoltageBox, VCPUBox, VCPUGTBox,
                UncoreVoltageModeBox, UncoreExtraVoltageBox, SASVIDBox, UncoreOverrideVoltageBox, VCPUSABox,
                VCPUIOBox, VCPUIO2Box, VDIMMBox, MemoryVoltageBox, MemoryVoltageVDDQBox, MemoryVoltageVPPBox,
                VPCHBox, LLCBox, VCCINBox, VCCPLLBox, VCCSTBox, VCCST2Box, VCCDMIBox, CPUPLLBox, VPCH18Box,
                VPPBox, VDD2OCBox, VCCINAUXBox, VCCIOBox, VCC1P8Box, VDD2Box, VCC1P8DDRBox, VCC1P8CPUBox,
                VNNAONBox, ExtVRMOverrideBox, ExtVRMVcoreVoltageBox
            };
        }

        /// <summary>
        /// Configures the non-server page after the board-specific code has created its controls.
        /// Each step is guarded by a null check, so a board lacking a control simply skips it. It
        /// first sets warning thresholds, then binds every present readout, then hooks MouseLeave
        /// on a subset of boxes.
        /// </summary>
        internal void UISetting()
        {
            if (VCPUBox != null) VCPUBox.WarningPoint = Features.FeatureSetting.VCPU_WarningPoint;
            // The Core override and extra boxes share the VCPU threshold. The Uncore override and
            // extra boxes below share the VCPUSA threshold.
            if (CoreOverrideVoltageBox != null) CoreOverrideVoltageBox.WarningPoint = Features.FeatureSetting.VCPU_WarningPoint;
            if (CoreExtraVoltageBox != null) CoreExtraVoltageBox.WarningPoint = Features.FeatureSetting.VCPU_WarningPoint;
            if (UncoreOverrideVoltageBox != null) UncoreOverrideVoltageBox.WarningPoint = Features.FeatureSetting.VCPUSA_WarningPoint;
            if (UncoreExtraVoltageBox != null) UncoreExtraVoltageBox.WarningPoint = Features.FeatureSetting.VCPUSA_WarningPoint;
            if (VCPUGTBox != null) VCPUGTBox.WarningPoint = Features.FeatureSetting.VCCGT_WarningPoint;
            if (VCPUSABox != null) VCPUSABox.WarningPoint = Features.FeatureSetting.VCPUSA_WarningPoint;
            if (VCPUIOBox != null) VCPUIOBox.WarningPoint = Features.FeatureSetting.VCPUIO_WarningPoint;
            if (VPCHBox != null) VPCHBox.WarningPoint = Features.FeatureSetting.VPCH_WarningPoint;
            if (VPCH18Box != null) VPCH18Box.WarningPoint = Features.FeatureSetting.VPCH18_WarningPoint;
            if (VCCPLLBox != null) VCCPLLBox.WarningPoint = Features.FeatureSetting.VCCPLL_WarningPoint;
            if (VCCSTBox != null) VCCSTBox.WarningPoint = Features.FeatureSetting.VCCST_WarningPoint;
            if (VCCST2Box != null) VCCST2Box.WarningPoint = Features.FeatureSetting.VCCST2_WarningPoint;
            if (VCCDMIBox != null) VCCDMIBox.WarningPoint = Features.FeatureSetting.VCCDMI_WarningPoint;
            if (CPUPLLBox != null) CPUPLLBox.WarningPoint = Features.FeatureSetting.CPUPLL_WarningPoint;
            if (VDIMMBox != null) VDIMMBox.WarningPoint = Features.FeatureSetting.VDIMM_WarningPoint;
            if (VCCINBox != null) VCCINBox.WarningPoint = Features.FeatureSetting.VCCIN_WarningPoint;
            if (VPPBox != null) VPPBox.WarningPoint = Features.FeatureSetting.VPP_WarningPoint;

            if (realLLCStr != null)
            {
                // Binds to LLCalibration with no converter, so the value appears as formatted by
                // "{0}" and not as a voltage string.
                Binding binding = new Binding { Source = LLCalibration, StringFormat = "{0}", Path = new PropertyPath(nameof(realLLCStr)) };
                realLLCStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCPUStr != null)
            {
                // The sensor-backed readouts all pass through MainWindow.MainWin.voltageconverter.
                // They update only if the sensor raises property-change notifications for the
                // bound property.
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VCPU)) };
                realVCPUStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVDDCRStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VDDCR)) };
                realVDDCRStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realSOCRUNStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.SOCRUN)) };
                realSOCRUNStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVDD_5_DUALStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VDD_5_DUAL)) };
                realVDD_5_DUALStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVDD_33_DUALStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VDD_33_DUAL)) };
                realVDD_33_DUALStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCPUGTStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VCPU_GT)) };
                realVCPUGTStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCCGTStr != null)
            {
                // Binds the same VCPU_GT property as realVCPUGTStr but passes ConverterParameter
                // 1, so the converter receives a parameter here that it does not get for
                // realVCPUGTStr.
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, ConverterParameter = 1, Path = new PropertyPath(nameof(sensor.VCPU_GT)) };
                realVCCGTStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCPUIOStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VCPU_IO)) };
                realVCPUIOStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCPUSAStr != null)
            {
                // Both realVCPUSAStr and realVCCSAStr, further down, read sensor.VCCSA.
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VCCSA)) };
                realVCPUSAStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVDIMMStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VDIMM)) };
                realVDIMMStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVDIMMABCDStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VDIMMABCD)) };
                realVDIMMABCDStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVDIMMEFGHStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VDIMMEFGH)) };
                realVDIMMEFGHStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVPVNNPCHStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VPVNNPCH)) };
                realVPVNNPCHStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realP2V5_AUX_BMCStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.P2V5_AUX_BMC)) };
                realP2V5_AUX_BMCStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realP1V2_AUX_BMCStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.P1V2_AUX_BMC)) };
                realP1V2_AUX_BMCStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realP1V15_AUX_BMCStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.P1V15_AUX_BMC)) };
                realP1V15_AUX_BMCStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVPCHStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VPCH)) };
                realVPCHStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVPCH18Str != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VPCH18)) };
                realVPCH18Str.SetBinding(TextBlock.TextProperty, binding);
            }

            //AMD
            if (realVPPStr != null)
            {
                // From here the source is MainWindow.features, not the sensor. These readings
                // therefore come from the feature object's properties, still formatted by the same
                // voltage converter.
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VPP)) };
                realVPPStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realCPUPLLStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.CPUPLL)) };
                realCPUPLLStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCCDMIStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VCCDMI)) };
                realVCCDMIStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCCSTStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VCCST)) };
                realVCCSTStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCCST2Str != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VCCST2)) };
                realVCCST2Str.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCCIOStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VCCIO)) };
                realVCCIOStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVDD2Str != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VDD2)) };
                realVDD2Str.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCC1P8Str != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VCC1P8)) };
                realVCC1P8Str.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCC1P8DDRStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VCC1P8DDR)) };
                realVCC1P8DDRStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCC1P8CPUStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VCC1P8CPU)) };
                realVCC1P8CPUStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVNNAONStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VNNAON)) };
                realVNNAONStr.SetBinding(TextBlock.TextProperty, binding);
            }

            //Intel
            if (realVCCPLLStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.VCCPLL)) };
                realVCCPLLStr.SetBinding(TextBlock.TextProperty, binding);
            }

            //ASUS AMD
            if (realExtVRMOverrideStr != null)
            {
                // ExtVRMOverride, SVID and SASVID bind with StringFormat "{0}" and no converter,
                // because they are shown as plain values rather than as voltages.
                Binding binding = new Binding { Source = MainWindow.features, StringFormat = "{0}", Path = new PropertyPath(nameof(MainWindow.features.ExtVRMOverride)) };
                realExtVRMOverrideStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realExtVRMVcoreVoltageStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(MainWindow.features.ExtVRMVcoreVoltage)) };
                realExtVRMVcoreVoltageStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realSVIDStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, StringFormat = "{0}", Path = new PropertyPath(nameof(MainWindow.features.SVID)) };
                realSVIDStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realSASVIDStr != null)
            {
                Binding binding = new Binding { Source = MainWindow.features, StringFormat = "{0}", Path = new PropertyPath(nameof(MainWindow.features.SASVID)) };
                realSASVIDStr.SetBinding(TextBlock.TextProperty, binding);
            }

            //monitor
            if (realV12Str != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.V12)) };
                realV12Str.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realV5VCCStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.V5VCC)) };
                realV5VCCStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realV33VCCStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.V33VCC)) };
                realV33VCCStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realV33DLStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.V33DL)) };
                realV33DLStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realV5VSBStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.V5VSB)) };
                realV5VSBStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVSBStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VSB)) };
                realVSBStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVBATStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VBAT)) };
                realVBATStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVDIMM25Str != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VDIMM25)) };
                realVDIMM25Str.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCPUSTPLLStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VCPU_STPLL)) };
                realVCPUSTPLLStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCCSAStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VCCSA)) };
                realVCCSAStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCC3ALWStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VCC3ALW)) };
                realVCC3ALWStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCC5ALWStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VCC5ALW)) };
                realVCC5ALWStr.SetBinding(TextBlock.TextProperty, binding);
            }
            if (realVCCINAUXStr != null)
            {
                Binding binding = new Binding { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(nameof(sensor.VCCINAUX)) };
                realVCCINAUXStr.SetBinding(TextBlock.TextProperty, binding);
            }

            // Only these boxes get the focus-returning MouseLeave handler; the others keep focus
            // after the pointer leaves.
            if (LLCBox != null) LLCBox.MouseLeave += MyComboBox_MouseLeave;
            if (VCPUBox != null) VCPUBox.MouseLeave += MyComboBox_MouseLeave;
            if (VCPUGTBox != null) VCPUGTBox.MouseLeave += MyComboBox_MouseLeave;
            if (VDIMMBox != null) VDIMMBox.MouseLeave += MyComboBox_MouseLeave;
            if (VPPBox != null) VPPBox.MouseLeave += MyComboBox_MouseLeave;
            if (CPUPLLBox != null) CPUPLLBox.MouseLeave += MyComboBox_MouseLeave;
            if (VPCHBox != null) VPCHBox.MouseLeave += MyComboBox_MouseLeave;
            if (VPCH18Box != null) VPCH18Box.MouseLeave += MyComboBox_MouseLeave;
            if (VCPUIOBox != null) VCPUIOBox.MouseLeave += MyComboBox_MouseLeave;
            if (VCPUSABox != null) VCPUSABox.MouseLeave += MyComboBox_MouseLeave;
            if (VCCDMIBox != null) VCCDMIBox.MouseLeave += MyComboBox_MouseLeave;
            if (VCCSTBox != null) VCCSTBox.MouseLeave += MyComboBox_MouseLeave;
            if (VCCST2Box != null) VCCST2Box.MouseLeave += MyComboBox_MouseLeave;
            if (VCCPLLBox != null) VCCPLLBox.MouseLeave += MyComboBox_MouseLeave;
            if (SVIDBox != null) SVIDBox.MouseLeave += MyComboBox_MouseLeave;
            if (MemoryVoltageBox != null) MemoryVoltageBox.MouseLeave += MyComboBox_MouseLeave;
            if (MemoryVoltageVDDQBox != null) MemoryVoltageVDDQBox.MouseLeave += MyComboBox_MouseLeave;
            if (MemoryVoltageVPPBox != null) MemoryVoltageVPPBox.MouseLeave += MyComboBox_MouseLeave;
            if (VCCINAUXBox != null) VCCINAUXBox.MouseLeave += MyComboBox_MouseLeave;
            if (VDD2OCBox != null) VDD2OCBox.MouseLeave += MyComboBox_MouseLeave;
        }

        /// <summary>
        /// MyPage member. It returns the static instance, which is this page unless a later
        /// VoltagePage replaced it.
        /// </summary>
        public MyPage page()
        {
            return voltagepage;
        }

        /// <summary>
        /// Re-reads every localized text so the page follows the current language. It runs on each
        /// Page_Loaded.
        /// </summary>
        public void Reload_MultiLanguage()
        {
            #region Text Resource Binding
            // The help panel is cleared before FeatureSetting puts in the voltage-page note, so a
            // note left by another page does not remain.
            MainWindow.MainWin.HelpScrollViewer.Content = null;
            Features.FeatureSetting.ShowVoltagePageHelpNote();

            // The Default button's font drops to 13 for Japanese and is 16 for every other
            // language.
            if (MainWindow.currentLanguage == "ja-JP")
                VoltageDefaultButton.FontSize = 13;
            else
                VoltageDefaultButton.FontSize = 16;

            // These Tag values are the help texts that ButtonHelpTag_MouseEnter shows on hover.
            VoltageLoadButton.Tag = FindResource("Common_LoadTag");
            VoltageSaveButton.Tag = FindResource("Common_SaveTag");
            VoltageDefaultButton.Tag = FindResource("Common_BIOSDefaultTag");
            VoltageApplyButton.Tag = FindResource("Common_ApplyTag");

            LANG_Warning = FindResource("Common_Warning").ToString();
            LANG_Yes = FindResource("Common_Yes").ToString();
            LANG_No = FindResource("Common_No").ToString();
            LANG_VoltageWarning_PopUpMsg = FindResource("Voltage_Warning").ToString();
            LANG_VoltageNoteThat_PopUpMsg = FindResource("Voltage_NoteThat").ToString();
            LANG_Disable = FindResource("Common_Disable").ToString();
            LANG_Auto = FindResource("Common_Auto").ToString();
            LANG_Enable = FindResource("Common_Enable").ToString();

            // Board-specific label texts are refreshed after the common strings above are loaded.
            Features.FeatureSetting.MultiLanguageVoltageSetting();

            // Server boards with overclock support clear the Default and Apply tags, so those two
            // buttons carry no tag text to show.
            if (Features.IsServerBoard && Features.OCSupport)
            {
                VoltageDefaultButton.Tag = VoltageApplyButton.Tag = null;
            }
            #endregion
        }

        /// <summary>
        /// WPF raises Loaded each time the page enters the visual tree. Reloading here picks up a
        /// language change whenever the page is shown again, and focusing the canvas keeps focus
        /// off the combo boxes.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Reload_MultiLanguage();
            VoltageCanvas.Focus();
        }

        /// <summary>
        /// Loads a profile written by VoltageSaveButton_Click. The file must carry the marker, and
        /// each box keeps its old index if its entry cannot be read.
        /// </summary>
        private void VoltageLoadButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            ofd.RestoreDirectory = true;

            // ShowDialog returns a nullable bool. Only true counts as a chosen file; false and
            // null both skip the load.
            bool? result = ofd.ShowDialog();
            ButtonHelpTag_MouseLeave(sender, null);

            if (result == true)
            {
                // The file must contain Note = "Don't modify" in the "Voltage Profile" section,
                // which Save always writes last. Any other file is rejected without changing any
                // box.
                if (((string)INIFile.ReadValue("Voltage Profile", "Note", ofd.FileName)) != "Don't modify") 
                {
                    VoltageCanvas.Focus();
                    return;
                }

                // Holds the box's index before each attempt, so the catch restores that same box's
                // previous selection.
                int num = 0;

                // Server boards store values keyed by label text and return early, never reaching
                // the VoltageBoxs loop.
                if (Features.IsServerBoard)
                {
                    // n indexes VoltageLabel in step with the box being visited. It is advanced
                    // for every element, null or disabled included, so labels stay aligned with
                    // boxes.
                    int n = 0;
                    foreach (MyComboBox VoltageBox in IPMIPage.ipmipage.VoltageBox)
                    {
                        // The server path filters on IsEnabled, while the non-server path below
                        // filters on Visibility.
                        if (VoltageBox != null && VoltageBox.IsEnabled)
                        {
                            try
                            {
                                num = VoltageBox.SelectedIndex;
                                string str = (string)INIFile.ReadValue("Voltage Profile", IPMIPage.ipmipage.VoltageLabel[n].Text, ofd.FileName);
                                // Entries are stored as "text;index", and only the part after the
                                // first ';' is parsed. Example: "1.200V;5" gives "5", so index 5
                                // is selected. Without a ';', IndexOf gives -1, the Substring
                                // starts at 0 and the whole string is parsed.
                                string text = str.Substring(str.IndexOf(";") + 1);
                                VoltageBox.SelectedIndex = int.Parse(text);
                            }
                            catch
                            {
                                // Any exception in the try, such as a missing key or non-numeric
                                // text, lands here and puts back the index saved in num.
                                VoltageBox.SelectedIndex = num;
                            }
                        }

                        n++;
                    }

                    // The OC boxes are loaded only when the board supports overclocking, and in
                    // the same "text;index" format keyed by OCVoltageLabel text.
                    if (Features.OCSupport)
                    {
                        n = 0;
                        foreach (MyComboBox voltageBox in voltagepage.OCVoltageBox)
                        {
                            if (voltageBox != null && voltageBox.IsEnabled)
                            {
                                try
                                {
                                    num = voltageBox.SelectedIndex;
                                    string str = (string)INIFile.ReadValue("Voltage Profile", voltagepage.OCVoltageLabel[n].Text, ofd.FileName);
                                    string text = str.Substring(str.IndexOf(";") + 1);
                                    voltageBox.SelectedIndex = int.Parse(text);
                                }
                                catch
                                {
                                    voltageBox.SelectedIndex = num;
                                }
                            }

                            n++;
                        }
                    }

                    VoltageCanvas.Focus();
                    return;
                }

                // Non-server profiles key each entry by the box Name and store a bare index. Only
                // visible boxes are read, so hidden ones keep their current selection.
                foreach (MyComboBox VoltageBox in VoltageBoxs)
                {
                    if (VoltageBox != null && VoltageBox.Visibility == Visibility.Visible)
                    {
                        try
                        {
                            num = VoltageBox.SelectedIndex;
                            // If ReadInt throws, the catch restores num. A value it returns
                            // without throwing is assigned directly.
                            VoltageBox.SelectedIndex = INIFile.ReadInt("Voltage Profile", VoltageBox.Name, ofd.FileName);
                        }
                        catch
                        {
                            VoltageBox.SelectedIndex = num;
                        }
                    }
                }
            }

            VoltageCanvas.Focus();
        }

        /// <summary>
        /// Writes the current selections as a profile that VoltageLoadButton_Click can read back.
        /// It uses the same section name and keys, and finishes with the Note marker that Load
        /// checks.
        /// </summary>
        private void VoltageSaveButton_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            sfd.RestoreDirectory = true;

            bool? result = sfd.ShowDialog();
            ButtonHelpTag_MouseLeave(sender, null);

            if (result == true)
            {
                try
                {
                    // An existing file is deleted first, so the profile starts from an empty file.
                    // If the delete fails, the error is ignored and the writes go into the
                    // existing file.
                    if (System.IO.File.Exists(sfd.FileName))
                        System.IO.File.Delete(sfd.FileName);
                }
                catch { }

                // The server format writes "Text;SelectedIndex" under the label text. For example,
                // a box showing "Auto" at index 0 is written as "Auto;0". Load reads only the
                // index after the ';'.
                if (Features.IsServerBoard)
                {
                    int n = 0;
                    // n again tracks every element, so VoltageLabel[n] matches the current box.
                    foreach (MyComboBox VoltageBox in IPMIPage.ipmipage.VoltageBox)
                    {
                        if (VoltageBox != null && VoltageBox.IsEnabled)
                        {
                            INIFile.WriteValue("Voltage Profile", IPMIPage.ipmipage.VoltageLabel[n].Text, VoltageBox.Text + ";" + VoltageBox.SelectedIndex, sfd.FileName);
                        }

                        n++;
                    }

                    if (Features.OCSupport)
                    {
                        n = 0;
                        foreach (MyComboBox voltageBox in voltagepage.OCVoltageBox)
                        {
                            if (voltageBox != null && voltageBox.IsEnabled)
                            {
                                INIFile.WriteValue("Voltage Profile", voltagepage.OCVoltageLabel[n].Text, voltageBox.Text + ";" + voltageBox.SelectedIndex, sfd.FileName);
                            }

                            n++;
                        }
                    }

                    // The marker is written after all values, and Load refuses files without it.
                    INIFile.WriteValue("Voltage Profile", "Note", "Don't modify", sfd.FileName);
                    VoltageCanvas.Focus();
                    return;
                }

                // Only visible, non-null boxes are written, keyed by Name, so a profile from one
                // board layout loads only the boxes that match by name on another.
                foreach (MyComboBox VoltageBox in VoltageBoxs)
                {
                    if (VoltageBox != null && VoltageBox.Visibility == Visibility.Visible)
                        INIFile.WriteValue("Voltage Profile", VoltageBox.Name, VoltageBox.SelectedIndex, sfd.FileName);
                }

                // The marker is written last on this path too.
                INIFile.WriteValue("Voltage Profile", "Note", "Don't modify", sfd.FileName);
            }

            VoltageCanvas.Focus();
        }

        /// <summary>
        /// Resets the selections to each box's DefaultSelectedIndex. Nothing is applied until Apply
        /// is pressed.
        /// </summary>
        private void VoltageDefaultButton_Click(object sender, RoutedEventArgs e)
        {
            if (Features.IsServerBoard)
            {
                int n = 0;
                foreach (MyComboBox VoltageBox in IPMIPage.ipmipage.VoltageBox)
                {
                    if (VoltageBox != null && VoltageBox.IsEnabled)
                    {
                        // Indexing VoltageBox[n] reaches the same element as the loop variable,
                        // because n advances once per element.
                        IPMIPage.ipmipage.VoltageBox[n].SelectedIndex = VoltageBox.DefaultSelectedIndex;
                    }

                    n++;
                }

                // Unlike Load and Save, the OC boxes are reset here whether or not
                // Features.OCSupport is set.
                n = 0;
                foreach (MyComboBox voltageBox in voltagepage.OCVoltageBox)
                {
                    if (voltageBox != null && voltageBox.IsEnabled)
                    {
                        voltagepage.OCVoltageBox[n].SelectedIndex = voltageBox.DefaultSelectedIndex;
                    }

                    n++;
                }

                VoltageCanvas.Focus();
                return;
            }

            // The non-server reset covers every non-null entry of VoltageBoxs, hidden ones
            // included. It differs from Load and Save, which touch only visible boxes.
            foreach (MyComboBox VoltageBox in VoltageBoxs)
            {
                try
                {
                    // Each box has its own try, so an exception on one box does not stop the rest
                    // from resetting.
                    if (VoltageBox != null)
                        VoltageBox.SelectedIndex = VoltageBox.DefaultSelectedIndex;
                }
                catch { }
            }

            VoltageCanvas.Focus();
        }

        /// <summary>
        /// Sends the current selections to FeatureSetting.VoltageApply.
        /// </summary>
        private void VoltageApplyButton_Click(object sender, RoutedEventArgs e)
        {
            VoltageCanvas.Focus();
            // The wait cursor and the disabled main grid block further input while VoltageApply
            // runs synchronously on the UI thread.
            MainWindow.MainWin.Cursor = Cursors.Wait;
            MainWindow.MainWin.MainGrid.IsEnabled = false;

            Features.FeatureSetting.VoltageApply();

            // Setting Cursor back to null lets the window inherit its normal cursor again.
            MainWindow.MainWin.MainGrid.IsEnabled = true;
            MainWindow.MainWin.Cursor = null;
        }

        /// <summary>
        /// Hooked by UISetting. It moves keyboard focus to the canvas when the pointer leaves a
        /// box, so the box no longer holds focus.
        /// </summary>
        private void MyComboBox_MouseLeave(object sender, MouseEventArgs e)
        {
            VoltageCanvas.Focus();
        }
    }
}
