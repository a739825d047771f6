using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VellaTia.Chipset;
using MiscLIB;
using System.Linq;

namespace VellaTia
{
    public partial class MemoryForm : System.Windows.Forms.Form
    {
        #region "Show params Function"

        private void ShowXMP2tFAW(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    XMP2tFAW_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowXMP2tCWL(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    XMP2tCWL_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowXMP2tREFI(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    XMP2tREFI_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }

        #region "deftTiming"
        private void ShowdefTiming()
        {
            ShowdeftCL(string.Format("{0}", chipset.deftCL));
            ShowdeftRCD(string.Format("{0}", chipset.deftRCD));
            ShowdeftRP(string.Format("{0}", chipset.deftRP));
            ShowdeftRAS(string.Format("{0}", chipset.deftRAS));
            ShowdeftCWL(string.Format("{0}", chipset.deftCWL));
            ShowdeftFAW(string.Format("{0}", chipset.deftFAW));
            ShowdeftREFI(string.Format("{0}", chipset.deftREFI));
            ShowdeftRFC(string.Format("{0}", chipset.deftRFC));
            ShowdeftRRD(string.Format("{0}", chipset.deftRRD));
            ShowdeftRTP(string.Format("{0}", chipset.deftRTP));
            ShowdeftWR(string.Format("{0}", chipset.deftWR));
            ShowdeftWTR(string.Format("{0}", chipset.deftWTR));
            ShowdeftRC(string.Format("{0}", chipset.deftRC));
            ShowdeftCMDRate(string.Format("{0}", chipset.deftCMDRate));
        }

        private void ShowdeftCL(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftCL_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftRCD(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftRCD_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftRP(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftRP_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftRC(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftRC_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftCMDRate(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftCMDRate_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftRAS(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftRAS_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftWR(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftWR_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftRFC(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftRFC_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftRRD(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftRRD_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftWTR(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftWTR_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftRTP(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftRTP_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftFAW(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftFAW_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftCWL(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftCWL_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowdeftREFI(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    deftREFI_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        #endregion

        #region "customTiming"
        private void ShowcustomTiming()
        {
            ShowcustomtCL(string.Format("{0}", chipset.customtCL));
            ShowcustomtRCD(string.Format("{0}", chipset.customtRCD));
            ShowcustomtRP(string.Format("{0}", chipset.customtRP));
            ShowcustomtRAS(string.Format("{0}", chipset.customtRAS));
            ShowcustomtCWL(string.Format("{0}", chipset.customtCWL));
            ShowcustomtFAW(string.Format("{0}", chipset.customtFAW));
            ShowcustomtREFI(string.Format("{0}", chipset.customtREFI));
            ShowcustomtRFC(string.Format("{0}", chipset.customtRFC));
            ShowcustomtRRD(string.Format("{0}", chipset.customtRRD));
            ShowcustomtRTP(string.Format("{0}", chipset.customtRTP));
            ShowcustomtWR(string.Format("{0}", chipset.customtWR));
            ShowcustomtWTR(string.Format("{0}", chipset.customtWTR));
            ShowcustomtRC(string.Format("{0}", chipset.customtRC));
            ShowcustomtCMDRate(string.Format("{0}", chipset.customtCMDRate));
        }
        
        private void ShowcustomtCL(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtCL_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtRCD(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtRCD_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtRP(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtRP_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtRC(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtRC_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtCMDRate(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    if (string.IsNullOrEmpty(_s)) _s = "-";
                    customtCMDRate_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtRAS(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtRAS_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtWR(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtWR_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtRFC(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtRFC_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtRRD(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtRRD_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtWTR(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtWTR_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtRTP(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtRTP_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtFAW(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtFAW_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtCWL(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtCWL_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        private void ShowcustomtREFI(string s)
        {
            try
            {
                Action<string> action = delegate(string _s)
                {
                    customtREFI_str.Text = _s;
                };
                this.Invoke((Delegate)action, new object[] { s });
            }
            catch { }
        }
        #endregion

        #endregion
        #region "MemoryForm_ComboBox_Event"
        
        private bool IteminList(ComboBox box, string str)
        {
            int count = 0;

            int UBX = alist.GetUpperBound(0);
            int UBY = alist.GetUpperBound(1);
            for (int ix = alist.GetLowerBound(0); ix <= UBX; ix++)
            {
                for (int iy = alist.GetLowerBound(1); iy <= UBY; iy++)
                {
                    if (str.ToUpper() == alist[ix, iy].ToString().ToUpper())
                    {
                        box.SelectedIndex = count;
                        return true;
                    }
                    count++;
                }
            }
            return false;
        }

        private void SetVARbyBox(ComboBox box)
        {
            #region "Set variables by Box"
            if (box.Name == "tCL_Box")
            {
                alist = chipset.tCLlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tCL = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tCL = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tCL.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtCL = chipset.tCL;
                }
            }
            else if (box.Name == "tRCD_Box")
            {
                alist = chipset.tRCDlist; 
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tRCD = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tRCD = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tRCD.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtRCD = chipset.tRCD;
                }
            }
            else if (box.Name == "tRP_Box")
            {
                alist = chipset.tRPlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tRP = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tRP = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tRP.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtRP = chipset.tRP;
                }
            }
            else if (box.Name == "tRAS_Box")
            {
                alist = chipset.tRASlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tRAS = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tRAS = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tRAS.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtRAS = chipset.tRAS;
                }
            }
            else if (box.Name == "tWR_Box")
            {
                alist = chipset.tWRlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tWR = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tWR = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tWR.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtWR = chipset.tWR;
                }
            }
            else if (box.Name == "tRFC_Box")
            {
                alist = chipset.tRFClist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tRFC = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tRFC = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tRFC.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtRFC = chipset.tRFC;
                }
            }
            else if (box.Name == "tRRD_Box")
            {
                alist = chipset.tRRDlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tRRD = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tRRD = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tRRD.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtRRD = chipset.tRRD;
                }
            }
            else if (box.Name == "tWTR_Box")
            {
                alist = chipset.tWTRlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tWTR = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tWTR = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tWTR.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtWTR = chipset.tWTR;
                }
            }
            else if (box.Name == "tRTP_Box")
            {
                alist = chipset.tRTPlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tRTP = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tRTP = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tRTP.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtRTP = chipset.tRTP;
                }
            }
            else if (box.Name == "tFAW_Box")
            {
                alist = chipset.tFAWlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tFAW = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tFAW = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tFAW.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtFAW = chipset.tFAW;
                }
            }
            else if (box.Name == "tCWL_Box")
            {
                alist = chipset.tCWLlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tCWL = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tCWL = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tCWL.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtCWL = chipset.tCWL;
                }
            }
            else if (box.Name == "tREFI_Box")
            {
                alist = chipset.tREFIlist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tREFI = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tREFI = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tREFI.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtREFI = chipset.tREFI;
                }
            }
            else if (box.Name == "tRC_Box")
            {
                alist = chipset.tRClist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tRC = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tRC = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tRC.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtRC = chipset.tRC;
                }
            }
            else if (box.Name == "tCMDRate_Box")
            {
                alist = chipset.tCMDRatelist;
                if (alist != null)
                {
                    if (box.SelectedIndex >= 0) chipset.tCMDRate = alist[0, box.SelectedIndex];
                    else
                    {
                        if (IteminList(box, box.Text)) chipset.tCMDRate = alist[0, box.SelectedIndex];
                        else IteminList(box, chipset.tCMDRate.ToString());
                    }
                    if (chipset.XMPProfileSelect == 1) chipset.customtCMDRate = chipset.tCMDRate;
                }
            }
            else if (box.Name == "MemoryMultiplier_Box")
            {
                if (box.SelectedIndex >= 0)
                {
                    string b = ((ComboBox)MemoryMultiplier_Box).Items[box.SelectedIndex].ToString();
                    chipset.MemoryClockMultiplier = Decimal.Parse(b.Substring(b.IndexOf("(") + 1, 3));
                    chipset.MemoryMultiplier = Decimal.Parse(b.Substring(b.IndexOf("x") + 1, 2));
                }
                else
                {
                    int count = 0;
                    foreach (object o in ((ComboBox)MemoryMultiplier_Box).Items)
                    {
                        string s = o.ToString();
                        int nummem = int.Parse(s.Substring(s.IndexOf("(") + 1, 3));
                        int busmem = int.Parse(s.Substring(s.IndexOf("x") + 1, 2));
                        if (Convert.ToInt32(chipset.MemoryClockMultiplier) == nummem && Convert.ToInt32(chipset.MemoryMultiplier) == busmem)
                        {
                            ((ComboBox)MemoryMultiplier_Box).SelectedIndex = count;
                        }
                        else
                        {
                            count++;
                        }
                    }

                }
            }
            else if (box.Name == "MemoryFrequency_Box")
            {
                int memfindex;
                if (box.SelectedIndex >= 0)
                {
                    for (memfindex = 0; memfindex < chipset.MemoryFrequencylist.GetLength(1); memfindex++)
                    {
                        if (((ComboBox)MemoryMultiplier_Box).Text == chipset.MemoryFrequencylist[0, memfindex].ToString())
                        {
                            chipset.MemoryFrequency = memfindex;
                            break;
                        }
                    }
                }
                if (chipset.XMPProfileSelect == 1) chipset.customMemoryFrequency = chipset.MemoryFrequency;
            }
            #endregion
        }

        private void timingBox_Validating(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            ComboBox box = sender as ComboBox;
            SetVARbyBox(box);
        }

        private void timingBox_KeyDown(object sender, KeyEventArgs e)
        {
            ComboBox box = sender as ComboBox;
            if (e.KeyValue == 13) SetVARbyBox(box);
        }
        private void timingBox_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            ComboBox box = sender as ComboBox;
            SetVARbyBox(box);
        }

        #endregion
        #region "MemoryForm Event"
        private void MemoryForm_FormClosed(Object sender, FormClosedEventArgs e)
        {
        }

        private void XMPapply_button_Click(Object sender, System.EventArgs e)
        {
            ShowXMPProfileSelect();
            chipset.CheckXTUreboot();
            MemoryPanel.Focus();
        }

        private void MemoryForm_myComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            MyComboBox combobox = sender as MyComboBox;
            if (e.Index < 0) return;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                e = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State ^ DrawItemState.Selected, e.ForeColor, combobox.ColorSystem == Color.Black ? Color.Gray : combobox.ColorSystem);
            }
            e.DrawBackground();
            e.Graphics.DrawString(combobox.Items[e.Index].ToString(), e.Font, System.Drawing.Brushes.White, e.Bounds, StringFormat.GenericDefault);
            e.DrawFocusRectangle();
        }


        #endregion
        #region "XMP Events"
        private void ShowMemoryItems(bool display)
        {
            this.MemoryMultiplier_Label.Visible = display;
            this.MemoryMultiplier_Box.Visible = display;
            this.tCL_Box.Enabled = display;
            this.tRCD_Box.Enabled = display;
            this.tRP_Box.Enabled = display;
            this.tRAS_Box.Enabled = display;
            this.tCWL_Box.Enabled = display;
            this.tFAW_Box.Enabled = display;
            this.tREFI_Box.Enabled = display;
            this.tRFC_Box.Enabled = display;
            this.tRRD_Box.Enabled = display;
            this.tRTP_Box.Enabled = display;
            this.tWR_Box.Enabled = display;
            this.tWTR_Box.Enabled = display;
            this.tRC_Box.Enabled = display;
            this.tCMDRate_Box.Enabled = display;
        }
        private void XMPdefault_button_Click(object sender, EventArgs e)
        {
            chipset.XMPProfileSelect = 0;
            ShowXMPProfileSelect();
            ShowMemoryItems(false);

            if (chipset.deftCL != null) tCL_Box.Text = chipset.deftCL.ToString();
            if (chipset.deftRCD != null) tRCD_Box.Text = chipset.deftRCD.ToString();
            if (chipset.deftRP != null) tRP_Box.Text = chipset.deftRP.ToString();
            if (chipset.deftRAS != null) tRAS_Box.Text = chipset.deftRAS.ToString();
            if (chipset.deftWR != null) tWR_Box.Text = chipset.deftWR.ToString();
            if (chipset.deftRFC != null) tRFC_Box.Text = chipset.deftRFC.ToString();
            if (chipset.deftRRD != null) tRRD_Box.Text = chipset.deftRRD.ToString();
            if (chipset.deftWTR != null) tWTR_Box.Text = chipset.deftWTR.ToString();
            if (chipset.deftRTP != null) tRTP_Box.Text = chipset.deftRTP.ToString();
            if (chipset.deftFAW != null) tFAW_Box.Text = chipset.deftFAW.ToString();
            if (chipset.deftCWL != null) tCWL_Box.Text = chipset.deftCWL.ToString();
            if (chipset.deftREFI != null) tREFI_Box.Text = chipset.deftREFI.ToString();
            if (chipset.deftRC != null) tRC_Box.Text = chipset.deftRC.ToString();
            if (chipset.deftCMDRate != null) tCMDRate_Box.Text = chipset.deftCMDRate.ToString();
            if (chipset.defMemoryMultiplier != null) chipset.MemoryMultiplier = chipset.defMemoryMultiplier;
            if (chipset.defMemoryClockMultiplier != null) chipset.MemoryClockMultiplier = chipset.defMemoryClockMultiplier;
            if (chipset.defMemoryFrequency != null) MemoryMultiplier_Box.Text = chipset.MemoryFrequencylist[0, Convert.ToInt32(chipset.defMemoryFrequency)].ToString();
            SetVARbyBox(MemoryMultiplier_Box);
            MemoryPanel.Focus();
        }

        #endregion
    }
}
