/*
 * Sets up the forms for a board with no hardware control. The constructor stores form1, pch and
 * xtu, hides BCLK, SpeedStep, TurboMode, Core and VCPU controls, restacks the CPUinfo rows and the
 * cache block, and hides radio buttons and combo boxes on the voltage form. Every override after
 * it is empty except TH_K_type, which always returns 0.
 */
namespace VellaTia.HardwareFeatures
{
    using MiscLIB;
    using System.Windows.Forms;
    using WinIO_NET;
    using VellaTia.SIO;
    using VellaTia.PCH;
    using System.Drawing;

    public class C7H270CGML : HardwareFeatures
    {
        private const uint NCT3933_SMBAddr = 0x15;
        private const uint MP2955_SMBAddr = 0x20;

        private VellaTia.PCH.PCH pch;
        private Form1 form1;
        private XTU xtu;

        public C7H270CGML()
            :base()
        {
        }

        /// <summary>
        /// Needs form1's cpuform and voltageform already built, since every layout line
        /// dereferences them.
        /// </summary>
        public C7H270CGML(Form1 _form1, VellaTia.PCH.PCH _pch, XTU _xtu)
        {
            form1 = _form1;
            pch = _pch;
            xtu = _xtu;

            form1.cpuform.customLabel1.Visible = false;
            form1.cpuform.BCLKtextBox.Enabled = false;
            form1.cpuform.BCLKtextBox.Visible = false;
            form1.cpuform.BCLKscrollBarEx.Enabled = false;
            form1.cpuform.BCLKscrollBarEx.Visible = false;
            form1.cpuform.SpeedStep_Label.Visible = false;
            form1.cpuform.SpeedStep_Box.Visible = false;
            form1.cpuform.TurboMode_Label.Visible = false;
            form1.cpuform.TurboMode_Box.Visible = false;

            // Core* controls are disabled and hidden, CPUinfo_* text turns white, and Cache*
            // controls move up 66 pixels. The length checks keep the longer Substring calls in
            // range.
            foreach (Control ctrl in form1.cpuform.CPUPanel.Controls)
            {
                if (ctrl.Name.Substring(0, 4) == "Core")
                {
                    ctrl.Enabled = false;
                    ctrl.Visible = false;
                }
                else if (ctrl.Name.Length > 8 && ctrl.Name.Substring(0, 8) == "CPUinfo_")
                    ctrl.ForeColor = Color.White;
                else if (ctrl.Name.Length > 5 && ctrl.Name.Substring(0, 5) == "Cache")
                    ctrl.Top -= 66;
            }
            form1.cpuform.ScrollViewRange_Label.Top = form1.cpuform.VCPU_label.Top;
            form1.cpuform.ScrollViewRange_Box.Top = form1.cpuform.VCPU_Box.Top;



            form1.cpuform.CPUinfo_Cores.BackColor = Color.Transparent;
            form1.cpuform.CPUinfo_CoresLabel.BackColor = Color.Transparent;
            form1.cpuform.CPUinfo_Threads.BackColor = Color.Transparent;
            form1.cpuform.CPUinfo_ThreadsLabel.BackColor = Color.Transparent;
            form1.cpuform.CPUinfo_TDP.BackColor = Color.Transparent;
            form1.cpuform.CPUinfo_TDPLabel.BackColor = Color.Transparent;
            // Rows sit 24 pixels apart from y 67 with labels at x 90, so Threads lands at 91 and
            // TDP at 115. Text alignment stays as the designer set it.
            form1.cpuform.CPUinfo_Cores.Top = 67;
            form1.cpuform.CPUinfo_CoresLabel.Left = 90;
            form1.cpuform.CPUinfo_CoresLabel.Top = form1.cpuform.CPUinfo_Cores.Top;
            form1.cpuform.CPUinfo_Threads.Left = form1.cpuform.CPUinfo_Cores.Left;
            form1.cpuform.CPUinfo_Threads.Top = form1.cpuform.CPUinfo_Cores.Top + 24;
            form1.cpuform.CPUinfo_ThreadsLabel.Left = form1.cpuform.CPUinfo_CoresLabel.Left;
            form1.cpuform.CPUinfo_ThreadsLabel.Top = form1.cpuform.CPUinfo_CoresLabel.Top + 24;
            form1.cpuform.CPUinfo_TDP.Left = form1.cpuform.CPUinfo_Cores.Left;
            form1.cpuform.CPUinfo_TDP.Top = form1.cpuform.CPUinfo_Threads.Top + 24;
            form1.cpuform.CPUinfo_TDPLabel.Left = form1.cpuform.CPUinfo_CoresLabel.Left;
            form1.cpuform.CPUinfo_TDPLabel.Top = form1.cpuform.CPUinfo_ThreadsLabel.Top + 24;

            form1.cpuform.VCPU_Box.Visible = false;
            form1.cpuform.VCPU_label.Visible = false;

            form1.cpuform.CPUPanel.Height = 342;
            form1.cpuform.scrollBarEx9.Visible = false;
            int lineheight = 21;
            // 342 - 21 * 8 - 6 = 168 for the cache header, then 189, 210, 231 and 252 for the four
            // rows. These override the earlier 66-pixel shift for these controls.
            int CPUPanel_Cachestart = form1.cpuform.CPUPanel.Height - lineheight * 8 - 6;//-6 is bottom line space
            form1.cpuform.CacheLabel.Top = CPUPanel_Cachestart;
            form1.cpuform.CacheL1Data.Top = form1.cpuform.CacheL1DataSizeLabel.Top = form1.cpuform.CacheL1DataWayLabel.Top = CPUPanel_Cachestart + lineheight;
            form1.cpuform.CacheL1Inst.Top = form1.cpuform.CacheL1InstSizeLabel.Top = form1.cpuform.CacheL1InstWayLabel.Top = CPUPanel_Cachestart + lineheight * 2;
            form1.cpuform.CacheL2.Top = form1.cpuform.CacheL2SizeLabel.Top = form1.cpuform.CacheL2WayLabel.Top = CPUPanel_Cachestart + lineheight * 3;
            form1.cpuform.CacheL3.Top = form1.cpuform.CacheL3SizeLabel.Top = form1.cpuform.CacheL3WayLabel.Top = CPUPanel_Cachestart + lineheight * 4;

            form1.voltageform.VCPUSA_Box.Visible = true;

            // Matching the exact runtime type name hides only plain RadioButton controls directly
            // on voltageform, not subclasses. The panel1 loop hides MyComboBox controls the same
            // way.
            foreach (Control c in form1.voltageform.Controls)
            {
                string typename = c.GetType().Name;
                if (typename == "RadioButton")
                    ((RadioButton)c).Visible = false;
            }

            foreach (Control c in form1.voltageform.panel1.Controls)
            {
                string typename = c.GetType().Name;
                if (typename == "MyComboBox")
                    ((MyComboBox)c).Visible = false;
            }
        }

        /// <summary>
        /// Voltage, clock and fan hooks are no-ops on this board, so UI requests to change them
        /// have no effect.
        /// </summary>
        public override void VCCPLLOCSetting(int index)
        {
        }

        public override void VCPUSetting(int index, double invalue)
        {
        }

        public override void VCPUGTSetting(int index, double invalue)
        {
        }

        public override void VPCHSetting(int index)
        {
        }

        public override void VPCHSetting(int index, double invalue)
        {
        }
        public override void VPCHEnableSetting()
        {

        }

        public override void VCCINSetting(int index,double value)
        {

        }

        public override void LLCSetting(int index)
        {
        }
        public override void VCPUIOSetting(int index)
        {
        }

        public override void VCPUIOSetting(int index, double invalue)
        {
        }

        public override void VCCSASetting(int index)
        {
        }

        public override void VCCSASetting(int index, double invalue)
        {
        }

        public override void VDIMMSetting(int index)
        {
        }

        public override void VDIMMSetting(int index, double invalue)
        {

        }

        public override void BCLKSetting(double freq)
        {

        }

        public override uint TH_K_type(uint invalue)
        {
            // Returns 0 for every input.
            return 0;
        }

        public override void GetPWMDCStatus()
        {
        }

        public override void MultiLanguageSetting()
        {

        }
    }
}
