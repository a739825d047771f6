namespace VellaTia.HardwareFeatures {
	/// <summary>
	/// Adapts the shared voltage panel and the CPU form to this board: the constructor lays out the
	/// rows, fills the combo boxes from the chipset lists and picks the current and default
	/// entries. Each Setting override then turns a selected index into XTU writes and, where the
	/// change takes effect live, an SWSMI write, and sets RebootLater on the matching box.
	/// </summary>
	public class C9X299 : VellaTia.HardwareFeatures.HardwareFeatures {
		private VellaTia.PCH.PCH pch;
		private VellaTia.Form1 form1;
		private VellaTia.HardwareLib.XTU xtu;
		/// <summary>
		/// Display text for the LLC combo box, where a box index is also a LoadLineClist column
		/// index. Entries 0 and 8 are replaced by localized text in MultiLanguageSetting, so the
		/// literals shown here are only fallbacks.
		/// </summary>
		private object[] LLCselectitems = new object[] {"Disabled", "Level 1", "Level 2", "Level 3", "Level 4", "Level 5", "Level 6", "Level 7", "Auto"};
		/// <summary>
		/// Leaves form1, pch and xtu null, so any override that reaches them throws
		/// NullReferenceException when the object is built this way.
		/// </summary>
		public C9X299() {
		}
		public C9X299(VellaTia.Form1 _form1, VellaTia.PCH.PCH _pch, VellaTia.HardwareLib.XTU _xtu) {
			form1 = _form1;
			pch = _pch;
			xtu = _xtu;
			form1.voltageform.VCPUSA_Box.Visible = true;
			// Five parallel arrays list one voltage row per position in the same order. Arrays 1
			// to 3 (labels, value strings, combo boxes) are restacked vertically, while arrays 4
			// and 5 only get a new font and a fixed Left.
			System.Windows.Forms.Label[] controlsToAdjustFontAndLocation1 = new System.Windows.Forms.Label[] {form1.voltageform.LLC_label, form1.voltageform.VCCIN_label, form1.voltageform.VCPU_label, form1.voltageform.VCPUGT_label, form1.voltageform.VCPUSA_label, form1.voltageform.VCPUIO_label, form1.voltageform.VDIMM_label, form1.voltageform.VPCH_label};
			System.Windows.Forms.Label[] controlsToAdjustFontAndLocation2 = new System.Windows.Forms.Label[] {form1.voltageform.LLC_str, form1.voltageform.VCCIN_str, form1.voltageform.VCPU_str, form1.voltageform.VCPUGT_str, form1.voltageform.VCPUSA_str, form1.voltageform.VCPUIO_str, form1.voltageform.VDIMM_str, form1.voltageform.VPCH_str};
			MiscLIB.MyComboBox[] controlsToAdjustFontAndLocation3 = new MiscLIB.MyComboBox[] {form1.voltageform.LLC_Box, form1.voltageform.VCCIN_Box, form1.voltageform.VCPU_Box, form1.voltageform.VCPUGT_Box, form1.voltageform.VCPUSA_Box, form1.voltageform.VCPUIO_Box, form1.voltageform.VDIMM_Box, form1.voltageform.VPCH_Box};
			System.Windows.Forms.Label[] controlsToAdjustFontAndLocation4 = new System.Windows.Forms.Label[] {form1.voltageform.V12_label, form1.voltageform.V5VCC_label, form1.voltageform.V33VCC_label, form1.voltageform.V33DL_label, form1.voltageform.VSB_label, form1.voltageform.VBAT_label, form1.voltageform.VCPUSTPLL_label, form1.voltageform.VDIMM25_label};
			System.Windows.Forms.Label[] controlsToAdjustFontAndLocation5 = new System.Windows.Forms.Label[] {form1.voltageform.V12_str, form1.voltageform.V5VCC_str, form1.voltageform.V33VCC_str, form1.voltageform.V33DL_str, form1.voltageform.VSB_str, form1.voltageform.VBAT_str, form1.voltageform.VCPUSTPLL_str, form1.voltageform.VDIMM25_str};
			form1.voltageform.VCPU_label.Text = form1.cpuform.VCPU_label.Text = "Vcore";
			form1.voltageform.VCPUIO_label.Text = "VCCIO";
			// Only an exact MB_str match runs this. Enabled is set together with Visible because
			// the layout loops below test Enabled to decide which rows take a vertical slot.
			if (form1.MB_str.Text == "C9X299-PG") {
				form1.voltageform.VCPUGT_label.Visible = form1.voltageform.VCPUGT_str.Visible = form1.voltageform.VCPUGT_Box.Visible = false;
				form1.voltageform.VCPUGT_label.Enabled = form1.voltageform.VCPUGT_str.Enabled = form1.voltageform.VCPUGT_Box.Enabled = false;
				form1.voltageform.VCCIN_label.Visible = form1.voltageform.VCCIN_str.Visible = form1.voltageform.VCCIN_Box.Visible = true;
				form1.voltageform.VCCIN_label.Enabled = form1.voltageform.VCCIN_str.Enabled = form1.voltageform.VCCIN_Box.Enabled = true;
			}
			// The LLC and PCH rows are shown only when the chipset supplies a list for them, which
			// also decides whether they take a slot in the stacking.
			if (form1.chipset.LoadLineClist == null) {
				form1.voltageform.LLC_label.Visible = form1.voltageform.LLC_str.Visible = form1.voltageform.LLC_Box.Visible = false;
				form1.voltageform.LLC_label.Enabled = form1.voltageform.LLC_str.Enabled = form1.voltageform.LLC_Box.Enabled = false;
			} else {
				form1.voltageform.LLC_label.Visible = form1.voltageform.LLC_str.Visible = form1.voltageform.LLC_Box.Visible = true;
				form1.voltageform.LLC_label.Enabled = form1.voltageform.LLC_str.Enabled = form1.voltageform.LLC_Box.Enabled = true;
			}
			if (form1.chipset.PCHVoltagelist == null) {
				form1.voltageform.VPCH_label.Visible = form1.voltageform.VPCH_str.Visible = form1.voltageform.VPCH_Box.Visible = false;
				form1.voltageform.VPCH_label.Enabled = form1.voltageform.VPCH_str.Enabled = form1.voltageform.VPCH_Box.Enabled = false;
			} else {
				form1.voltageform.VPCH_label.Visible = form1.voltageform.VPCH_str.Visible = form1.voltageform.VPCH_Box.Visible = true;
				form1.voltageform.VPCH_label.Enabled = form1.voltageform.VPCH_str.Enabled = form1.voltageform.VPCH_Box.Enabled = true;
			}
			form1.voltageform.panel1.Width = 338;
			// Each enabled control gets Top = 6 + 33·k, where k is the number of enabled controls
			// before it. For example, with the LLC row disabled and VCCIN enabled, VCCIN lands at
			// 6 and Vcore at 39. Disabled controls keep their old Top and font. The new font keeps
			// the family and style and sets only the size.
			int newTopLocation1 = 6;
			foreach (System.Windows.Forms.Control item in controlsToAdjustFontAndLocation1) {
				if (item.Enabled) {
					System.Drawing.FontStyle newFontStyle1 = item.Font.Style;
					System.Drawing.FontFamily newFontFamily1 = new System.Drawing.FontFamily(item.Font.Name);
					System.Drawing.Font newFont1 = new System.Drawing.Font(newFontFamily1, 14.0f, newFontStyle1);
					item.Font = newFont1;
					item.Top = newTopLocation1;
					newTopLocation1 = newTopLocation1 + 33;
				}
			}
			// The counter restarts at 6 so each value string shares the Top of its label, because
			// both arrays list the rows in the same order. The strings also move 63 px right.
			newTopLocation1 = 6;
			foreach (System.Windows.Forms.Control item in controlsToAdjustFontAndLocation2) {
				if (item.Enabled) {
					System.Drawing.FontStyle newFontStyle1 = item.Font.Style;
					System.Drawing.FontFamily newFontFamily1 = new System.Drawing.FontFamily(item.Font.Name);
					System.Drawing.Font newFont1 = new System.Drawing.Font(newFontFamily1, 14.0f, newFontStyle1);
					item.Font = newFont1;
					item.Left = item.Left + 63;
					item.Top = newTopLocation1;
					newTopLocation1 = newTopLocation1 + 33;
				}
			}
			// Runs after the string loop, so the net move for LLC_str is +53 px. It becomes a
			// fixed 68 px, right-aligned field and copies its height from VCPU_str to match the
			// other rows.
			if (form1.chipset.LoadLineClist != null) {
				form1.voltageform.LLC_str.AutoSize = false;
				form1.voltageform.LLC_str.TextAlign = System.Drawing.ContentAlignment.TopRight;
				form1.voltageform.LLC_str.Left = form1.voltageform.LLC_str.Left - 10;
				form1.voltageform.LLC_str.Width = 68;
				form1.voltageform.LLC_str.Height = form1.voltageform.VCPU_str.Height;
			}
			// The combo boxes use 12 pt instead of 14 pt and move 59 px right, but they follow the
			// same enabled-only stacking, so they stay level with their labels.
			newTopLocation1 = 6;
			foreach (System.Windows.Forms.Control item in controlsToAdjustFontAndLocation3) {
				if (item.Enabled) {
					System.Drawing.FontStyle newFontStyle1 = item.Font.Style;
					System.Drawing.FontFamily newFontFamily1 = new System.Drawing.FontFamily(item.Font.Name);
					System.Drawing.Font newFont1 = new System.Drawing.Font(newFontFamily1, 12.0f, newFontStyle1);
					item.Font = newFont1;
					item.Left = item.Left + 59;
					item.Top = newTopLocation1;
					newTopLocation1 = newTopLocation1 + 33;
				}
			}
			// These readings rows are restyled whatever their Enabled state and are not restacked.
			// Labels are pinned at Left 30 and values at 150.
			foreach (System.Windows.Forms.Control item in controlsToAdjustFontAndLocation4) {
				System.Drawing.FontStyle newFontStyle1 = item.Font.Style;
				System.Drawing.FontFamily newFontFamily1 = new System.Drawing.FontFamily(item.Font.Name);
				System.Drawing.Font newFont1 = new System.Drawing.Font(newFontFamily1, 14.0f, newFontStyle1);
				item.Font = newFont1;
				item.Left = 30;
			}
			foreach (System.Windows.Forms.Control item in controlsToAdjustFontAndLocation5) {
				System.Drawing.FontStyle newFontStyle1 = item.Font.Style;
				System.Drawing.FontFamily newFontFamily1 = new System.Drawing.FontFamily(item.Font.Name);
				System.Drawing.Font newFont1 = new System.Drawing.Font(newFontFamily1, 14.0f, newFontStyle1);
				item.Font = newFont1;
				item.Left = 150;
			}
			// Runs before any LLC items are added, so Items.Count is still 0 and only the array is
			// localized. The Add loop further down then inserts the localized text.
			MultiLanguageSetting();
			// Warning thresholds in volts, stored in fields of the base class.
			VCPU_WarningPoint = 1.800;
			VccGT_WarningPoint = 1.800;
			VCPUSA_WarningPoint = 0.951;
			VCPUIO_WarningPoint = 1.057;
			VPCH_WarningPoint = 1.051;
			VDIMM_WarningPoint = 1.261;
			VCCIN_WarningPoint = 2.001;
			// In each chipset list, row 0 holds the raw values, compared as strings with the
			// current and default values, and row 1 holds the display text. A matching entry is
			// selected only when the mode equals CPUVoltageModelist[0,1]. When the mode equals
			// [0,0], index 0 is forced after the loop. Both the voltage form and the CPU form
			// boxes are kept in step.
			if (form1.chipset.CPUVoltagelist != null) {
				string CPUV = form1.chipset.CPUVoltage.ToString();
				string defCPUV = form1.chipset.defCPUVoltage.ToString();
				int initialvcpubox = 0;
				for (int i = 0; i < form1.chipset.CPUVoltagelist.GetLength(1); ++i) {
					form1.voltageform.VCPU_Box.Items.Add(form1.chipset.CPUVoltagelist[1, i]);
					form1.cpuform.VCPU_Box.Items.Add(form1.chipset.CPUVoltagelist[1, i]);
					if (form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 1].ToString() && CPUV == form1.chipset.CPUVoltagelist[0, i].ToString()) {
						form1.voltageform.VCPU_Box.SelectedIndex = initialvcpubox;
						form1.cpuform.VCPU_Box.SelectedIndex = initialvcpubox;
					}
					if (form1.chipset.defCPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 1].ToString() && defCPUV == form1.chipset.CPUVoltagelist[0, i].ToString()) {
						form1.voltageform.VCPU_Box.DefaultSelectedIndex = form1.cpuform.VCPU_Box.DefaultSelectedIndex = initialvcpubox;
					}
					++initialvcpubox;
				}
				if (form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString()) {
					form1.voltageform.VCPU_Box.SelectedIndex = 0;
					form1.cpuform.VCPU_Box.SelectedIndex = 0;
				}
				if (form1.chipset.defCPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString()) {
					form1.voltageform.VCPU_Box.DefaultSelectedIndex = form1.cpuform.VCPU_Box.DefaultSelectedIndex = 0;
				}
				// Records the starting selection, taken from the CPU form box, as oldSelectedIndex
				// on both boxes and as the base-class current-run index.
				form1.voltageform.VCPU_Box.oldSelectedIndex = form1.cpuform.VCPU_Box.oldSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex;
				CurrentRunCPUVoltageSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex;
			}
			// Same scheme as Vcore, but only the voltage form box is filled.
			if (form1.chipset.CPUGTVoltagelist != null) {
				string CPUGTV = form1.chipset.CPUGTVoltage.ToString();
				string defCPUGTV = form1.chipset.defCPUGTVoltage.ToString();
				int initialvccgtbox = 0;
				for (int i = 0; i < form1.chipset.CPUGTVoltagelist.GetLength(1); ++i) {
					form1.voltageform.VCPUGT_Box.Items.Add(form1.chipset.CPUGTVoltagelist[1, i]);
					if (form1.chipset.CPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 1].ToString() && CPUGTV == form1.chipset.CPUGTVoltagelist[0, i].ToString()) {
						form1.voltageform.VCPUGT_Box.SelectedIndex = initialvccgtbox;
					}
					if (form1.chipset.defCPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 1].ToString() && defCPUGTV == form1.chipset.CPUGTVoltagelist[0, i].ToString()) {
						form1.voltageform.VCPUGT_Box.DefaultSelectedIndex = initialvccgtbox;
					}
					++initialvccgtbox;
				}
				if (form1.chipset.CPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 0].ToString()) {
					form1.voltageform.VCPUGT_Box.SelectedIndex = 0;
				}
				if (form1.chipset.defCPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 0].ToString()) {
					form1.voltageform.VCPUGT_Box.DefaultSelectedIndex = 0;
				}
				form1.voltageform.VCPUGT_Box.oldSelectedIndex = form1.voltageform.VCPUGT_Box.SelectedIndex;
				CurrentRunCPUGTVoltageSelectedIndex = form1.voltageform.VCPUGT_Box.SelectedIndex;
			}
			// Row 1 is rewritten in place on the shared chipset array: each value is divided by
			// 1000 and formatted with three decimals, so "1800" becomes "1.800". Column 0 is
			// skipped when it reads "Auto".
			if (form1.chipset.VCCINVoltagelist != null) {
				string VCCINV = form1.chipset.VCCINVoltage.ToString();
				string defVCCINV = form1.chipset.defVCCINVoltage.ToString();
				int initialvccinbox = 0;
				if (form1.chipset.VCCINVoltagelist[1, 0].ToString() != "Auto") {
					form1.chipset.VCCINVoltagelist[1, 0] = string.Format("{0:0.000}", System.Convert.ToDouble(form1.chipset.VCCINVoltagelist[1, 0]) / 1000.0);
				}
				for (int i = 1; i < form1.chipset.VCCINVoltagelist.GetLength(1); ++i) {
					form1.chipset.VCCINVoltagelist[1, i] = string.Format("{0:0.000}", System.Convert.ToDouble(form1.chipset.VCCINVoltagelist[1, i]) / 1000.0);
				}
				for (int i = 0; i < form1.chipset.VCCINVoltagelist.GetLength(1); ++i) {
					form1.voltageform.VCCIN_Box.Items.Add(form1.chipset.VCCINVoltagelist[1, i]);
					// Matching ignores any mode and keeps scanning after a hit. If row 0 holds
					// duplicates, the last match sets the selection. If nothing matches,
					// SelectedIndex is never assigned here.
					if (VCCINV == form1.chipset.VCCINVoltagelist[0, i].ToString()) {
						form1.voltageform.VCCIN_Box.SelectedIndex = initialvccinbox;
						form1.voltageform.VCCIN_Box.oldSelectedIndex = initialvccinbox;
					}
					if (defVCCINV == form1.chipset.VCCINVoltagelist[0, i].ToString()) {
						form1.voltageform.VCCIN_Box.DefaultSelectedIndex = initialvccinbox;
					}
					++initialvccinbox;
				}
			}
			// Needs both the enable flag and the list. The display text comes from the fixed
			// six-entry array by column index, so the list must have at most six columns or the
			// loop throws IndexOutOfRangeException. The (decimal) cast requires PCHVoltageEnable
			// to hold a boxed decimal.
			if (form1.chipset.PCHVoltageEnable != null && form1.chipset.PCHVoltagelist != null) {
				object[] PCHvoltageitems = new object[] {"Auto", "1.000", "1.106", "1.194", "1.288", "1.385"};
				int initialvpchbox = 0;
				// When the enable flag is 0, the current and default values are overwritten with
				// column 0 on the chipset object, so both selections land on index 0.
				if ((decimal) form1.chipset.PCHVoltageEnable == 0) {
					form1.chipset.PCHVoltage = form1.chipset.PCHVoltagelist[0, 0];
					form1.chipset.defPCHVoltage = form1.chipset.PCHVoltagelist[0, 0];
				}
				string PCHV = form1.chipset.PCHVoltage.ToString();
				string defPCHV = form1.chipset.defPCHVoltage.ToString();
				for (int i = 0; i < form1.chipset.PCHVoltagelist.GetLength(1); ++i) {
					form1.voltageform.VPCH_Box.Items.Add(PCHvoltageitems[i]);
					if (PCHV == form1.chipset.PCHVoltagelist[0, i].ToString()) {
						form1.voltageform.VPCH_Box.SelectedIndex = initialvpchbox;
						form1.voltageform.VPCH_Box.oldSelectedIndex = initialvpchbox;
					}
					if (defPCHV == form1.chipset.PCHVoltagelist[0, i].ToString()) {
						form1.voltageform.VPCH_Box.DefaultSelectedIndex = initialvpchbox;
					}
					++initialvpchbox;
				}
			}
			// The same in-place millivolt-to-volt conversion and last-match selection as the VCCIN
			// block.
			if (form1.chipset.CPUIOVoltagelist != null) {
				string CPUIOV = form1.chipset.CPUIOVoltage.ToString();
				string defCPUIOV = form1.chipset.defCPUIOVoltage.ToString();
				int initialvccinbox = 0;
				if (form1.chipset.CPUIOVoltagelist[1, 0].ToString() != "Auto") {
					form1.chipset.CPUIOVoltagelist[1, 0] = string.Format("{0:0.000}", System.Convert.ToDouble(form1.chipset.CPUIOVoltagelist[1, 0]) / 1000.0);
				}
				for (int i = 1; i < form1.chipset.CPUIOVoltagelist.GetLength(1); ++i) {
					form1.chipset.CPUIOVoltagelist[1, i] = string.Format("{0:0.000}", System.Convert.ToDouble(form1.chipset.CPUIOVoltagelist[1, i]) / 1000.0);
				}
				for (int i = 0; i < form1.chipset.CPUIOVoltagelist.GetLength(1); ++i) {
					form1.voltageform.VCPUIO_Box.Items.Add(form1.chipset.CPUIOVoltagelist[1, i]);
					if (CPUIOV == form1.chipset.CPUIOVoltagelist[0, i].ToString()) {
						form1.voltageform.VCPUIO_Box.SelectedIndex = initialvccinbox;
						form1.voltageform.VCPUIO_Box.oldSelectedIndex = initialvccinbox;
					}
					if (defCPUIOV == form1.chipset.CPUIOVoltagelist[0, i].ToString()) {
						form1.voltageform.VCPUIO_Box.DefaultSelectedIndex = initialvccinbox;
					}
					++initialvccinbox;
				}
			}
			if (form1.chipset.CPUSAVoltagelist != null) {
				string CPUSAV = form1.chipset.CPUSAVoltage.ToString();
				string defCPUSAV = form1.chipset.defCPUSAVoltage.ToString();
				int initialvccinbox = 0;
				if (form1.chipset.CPUSAVoltagelist[1, 0].ToString() != "Auto") {
					form1.chipset.CPUSAVoltagelist[1, 0] = string.Format("{0:0.000}", System.Convert.ToDouble(form1.chipset.CPUSAVoltagelist[1, 0]) / 1000.0);
				}
				for (int i = 1; i < form1.chipset.CPUSAVoltagelist.GetLength(1); ++i) {
					form1.chipset.CPUSAVoltagelist[1, i] = string.Format("{0:0.000}", System.Convert.ToDouble(form1.chipset.CPUSAVoltagelist[1, i]) / 1000.0);
				}
				for (int i = 0; i < form1.chipset.CPUSAVoltagelist.GetLength(1); ++i) {
					form1.voltageform.VCPUSA_Box.Items.Add(form1.chipset.CPUSAVoltagelist[1, i]);
					if (CPUSAV == form1.chipset.CPUSAVoltagelist[0, i].ToString()) {
						form1.voltageform.VCPUSA_Box.SelectedIndex = initialvccinbox;
						form1.voltageform.VCPUSA_Box.oldSelectedIndex = initialvccinbox;
					}
					if (defCPUSAV == form1.chipset.CPUSAVoltagelist[0, i].ToString()) {
						form1.voltageform.VCPUSA_Box.DefaultSelectedIndex = initialvccinbox;
					}
					++initialvccinbox;
				}
			}
			// Memory entries are used as they are, with no /1000 conversion of row 1.
			if (form1.chipset.MemoryVoltagelist != null) {
				string mcppoV = form1.chipset.MemoryVoltage.ToString();
				string defmcppoV = form1.chipset.defMemoryVoltage.ToString();
				int initialmemoryvbox = 0;
				for (int i = 0; i < form1.chipset.MemoryVoltagelist.GetLength(1); ++i) {
					form1.voltageform.VDIMM_Box.Items.Add(form1.chipset.MemoryVoltagelist[1, i]);
					if (mcppoV == form1.chipset.MemoryVoltagelist[0, i].ToString()) {
						form1.voltageform.VDIMM_Box.SelectedIndex = initialmemoryvbox;
						form1.voltageform.VDIMM_Box.oldSelectedIndex = initialmemoryvbox;
					}
					if (defmcppoV == form1.chipset.MemoryVoltagelist[0, i].ToString()) {
						form1.voltageform.VDIMM_Box.DefaultSelectedIndex = initialmemoryvbox;
					}
					++initialmemoryvbox;
				}
			}
			// The LLC items come from LLCselectitems, not from row 1 of the list. The first column
			// whose row 0 value equals LoadLineC as UInt64 wins, and the index stays 0 if none
			// matches. For example, LoadLineC 3 matching column 3 selects "Level 3".
			if (form1.chipset.LoadLineClist != null) {
				foreach (object item in LLCselectitems) {
					form1.voltageform.LLC_Box.Items.Add(item);
				}
				int inintialloadlineindex = 0;
				for (int i = 0; i < form1.chipset.LoadLineClist.GetLength(1); ++i) {
					if (System.Convert.ToUInt64(form1.chipset.LoadLineClist[0, i]) == System.Convert.ToUInt64(form1.chipset.LoadLineC)) {
						inintialloadlineindex = i;
						break;
					}
				}
				// An index of 9 or more is outside both the box and the array. The empty catch
				// then swallows the exception, so the selection and the text are left unchanged.
				try {
					form1.voltageform.LLC_Box.SelectedIndex = inintialloadlineindex;
					form1.voltageform.LLC_str.Text = LLCselectitems[inintialloadlineindex].ToString();
				} catch {}
			}
		}
		public override void VCCPLLOCSetting(int index) {
		}
		/// <summary>
		/// An invalue of -1.0 reverts: setting 2 is zeroed, setting 88 gets mode entry [0,0], and a
		/// reboot is flagged. Otherwise, setting 2 gets the raw list value. If the current mode is
		/// [0,0], setting 88 is switched to [0,1] and a reboot is needed. In any other mode the
		/// value is also written live as millivolts, so 1.250 becomes 1250. CPUVoltageMode itself
		/// is not updated here.
		/// </summary>
		public override void VCPUSetting(int index, double invalue) {
			bool ret;
			if (invalue == -1.0) {
				xtu.SetXTU(2, new decimal(0), out ret);
				xtu.SetXTU(88, (decimal) form1.chipset.CPUVoltageModelist[0, 0], out ret);
				form1.voltageform.VCPU_Box.RebootLater = true;
				return;
			}
			xtu.SetXTU(2, (decimal) form1.chipset.CPUVoltagelist[0, index], out ret);
			if (form1.chipset.CPUVoltageMode.ToString() == form1.chipset.CPUVoltageModelist[0, 0].ToString()) {
				xtu.SetXTU(88, (decimal) form1.chipset.CPUVoltageModelist[0, 1], out ret);
				form1.voltageform.VCPU_Box.RebootLater = true;
			} else {
				VellaTia.HardwareLib.SWSMI.Write(2, System.Convert.ToUInt32(invalue * 1000));
				form1.voltageform.VCPU_Box.RebootLater = false;
			}
		}
		/// <summary>
		/// Mirrors VCPUSetting for the GT rail, using settings 81 and 82 and the CPUGT mode list.
		/// </summary>
		public override void VCPUGTSetting(int index, double invalue) {
			bool ret;
			if (invalue == -1.0) {
				xtu.SetXTU(81, new decimal(0), out ret);
				xtu.SetXTU(82, (decimal) form1.chipset.CPUGTVoltageModelist[0, 0], out ret);
				form1.voltageform.VCPUGT_Box.RebootLater = true;
				return;
			}
			xtu.SetXTU(81, (decimal) form1.chipset.CPUGTVoltagelist[0, index], out ret);
			if (form1.chipset.CPUGTVoltageMode.ToString() == form1.chipset.CPUGTVoltageModelist[0, 0].ToString()) {
				xtu.SetXTU(82, (decimal) form1.chipset.CPUGTVoltageModelist[0, 1], out ret);
				form1.voltageform.VCPUGT_Box.RebootLater = true;
			} else {
				VellaTia.HardwareLib.SWSMI.Write(81, System.Convert.ToUInt32(invalue * 1000));
				form1.voltageform.VCPUGT_Box.RebootLater = false;
			}
		}
		public override void VPCHSetting(int index) {
		}
		/// <summary>
		/// When the enable flag is 0, setting 38 is written and setting 8212 is set to 1, and the
		/// change waits for a reboot. Otherwise, the parsed value is written live through SWSMI as
		/// millivolts and also stored via XTU. If the column value does not parse as a double,
		/// nothing is written and RebootLater keeps its old value.
		/// </summary>
		public override void VPCHSetting(int index, double invalue) {
			bool ret;
			string tempstr = form1.chipset.PCHVoltagelist[0, index].ToString();
			if ((decimal) form1.chipset.PCHVoltageEnable == 0) {
				double voltage;
				if (System.Double.TryParse(tempstr, out voltage)) {
					xtu.SetXTU(38, (decimal) form1.chipset.PCHVoltagelist[0, index], out ret);
					xtu.SetXTU(8212, new decimal(1), out ret);
					form1.voltageform.VPCH_Box.RebootLater = true;
				}
			} else {
				double voltage;
				if (System.Double.TryParse(tempstr, out voltage)) {
					VellaTia.HardwareLib.SWSMI.Write(38, System.Convert.ToUInt32(voltage * 1000));
					xtu.SetXTU(38, (decimal) form1.chipset.PCHVoltagelist[0, index], out ret);
					form1.voltageform.VPCH_Box.RebootLater = false;
				}
			}
		}
		/// <summary>
		/// Writes column 1 of the PCH list to setting 38 and sets 8212 to 0, flagging a reboot. The
		/// list must therefore have at least two columns.
		/// </summary>
		public override void VPCHEnableSetting() {
			bool ret;
			string defaultpch = form1.chipset.PCHVoltagelist[0, 1].ToString();
			double voltage;
			System.Double.TryParse(defaultpch, out voltage);
			xtu.SetXTU(38, (decimal) form1.chipset.PCHVoltagelist[0, 1], out ret);
			xtu.SetXTU(8212, new decimal(0), out ret);
			form1.voltageform.VPCH_Box.RebootLater = true;
		}
		/// <summary>
		/// A non-negative index writes invalue live as millivolts (1.8 becomes 1800) and stores the
		/// list value via XTU. A negative index stores only column 0 and defers to a reboot.
		/// Convert.ToUInt32 rounds half to even, so 1234.5 becomes 1234.
		/// </summary>
		public override void VCCINSetting(int index, double invalue) {
			bool ret;
			if (index >= 0) {
				VellaTia.HardwareLib.SWSMI.Write(89, System.Convert.ToUInt32(invalue * 1000));
				xtu.SetXTU(89, (decimal) form1.chipset.VCCINVoltagelist[0, index], out ret);
				form1.voltageform.VCCIN_Box.RebootLater = false;
			} else {
				xtu.SetXTU(89, (decimal) form1.chipset.VCCINVoltagelist[0, 0], out ret);
				form1.voltageform.VCCIN_Box.RebootLater = true;
			}
		}
		/// <summary>
		/// The raw row 0 value is sent both live through SWSMI and via XTU. The label text is taken
		/// from LLCselectitems, so index must be below 9.
		/// </summary>
		public override void LLCSetting(int index) {
			VellaTia.HardwareLib.SWSMI.Write(8192, System.Convert.ToUInt32(form1.chipset.LoadLineClist[0, index]));
			bool ret;
			xtu.SetXTU(8192, (decimal) form1.chipset.LoadLineClist[0, index], out ret);
			if (form1.chipset.LoadLineClist != null) {
				form1.voltageform.LLC_str.Text = LLCselectitems[index].ToString();
			}
		}
		public override void VCPUIOSetting(int index) {
		}
		/// <summary>
		/// Same pattern as VCCINSetting, using setting 62 and the CPUIO list.
		/// </summary>
		public override void VCPUIOSetting(int index, double invalue) {
			bool ret;
			if (index >= 0) {
				VellaTia.HardwareLib.SWSMI.Write(62, System.Convert.ToUInt32(invalue * 1000));
				xtu.SetXTU(62, (decimal) form1.chipset.CPUIOVoltagelist[0, index], out ret);
				form1.voltageform.VCPUIO_Box.RebootLater = false;
			} else {
				xtu.SetXTU(62, (decimal) form1.chipset.CPUIOVoltagelist[0, 0], out ret);
				form1.voltageform.VCPUIO_Box.RebootLater = true;
			}
		}
		public override void VCCSASetting(int index) {
		}
		/// <summary>
		/// Same pattern as VCCINSetting, using setting 37 and the CPUSA list.
		/// </summary>
		public override void VCCSASetting(int index, double invalue) {
			bool ret;
			if (index >= 0) {
				VellaTia.HardwareLib.SWSMI.Write(37, System.Convert.ToUInt32(invalue * 1000));
				xtu.SetXTU(37, (decimal) form1.chipset.CPUSAVoltagelist[0, index], out ret);
				form1.voltageform.VCPUSA_Box.RebootLater = false;
			} else {
				xtu.SetXTU(37, (decimal) form1.chipset.CPUSAVoltagelist[0, 0], out ret);
				form1.voltageform.VCPUSA_Box.RebootLater = true;
			}
		}
		public override void VDIMMSetting(int index) {
		}
		/// <summary>
		/// Writes both paths unconditionally and never touches RebootLater, so the box keeps
		/// whatever flag it already had.
		/// </summary>
		public override void VDIMMSetting(int index, double invalue) {
			VellaTia.HardwareLib.SWSMI.Write(5, System.Convert.ToUInt32(invalue * 1000));
			bool ret;
			xtu.SetXTU(5, (decimal) form1.chipset.MemoryVoltagelist[0, index], out ret);
		}
		/// <summary>
		/// The SWSMI path takes freq scaled by 100 (100.5 becomes 10050), while the tuning library
		/// gets freq unscaled as a decimal.
		/// </summary>
		public override void BCLKSetting(double freq) {
			bool ret = false;
			VellaTia.HardwareLib.SWSMI.Write(1, System.Convert.ToUInt32(freq * 100));
			xtu.ocLibrary.TuningLib.Tune(1, (decimal) (double) freq, out ret);
		}
		/// <summary>
		/// Returns 0 for any input.
		/// </summary>
		public override uint TH_K_type(uint invalue) {
			return 0;
		}
		public override void GetPWMDCStatus() {
		}
		/// <summary>
		/// Replaces entries 0 and 8 with localized text. The handler is detached while box items
		/// are replaced, so rewriting Items cannot fire Voltage_SelectedIndexChanged and trigger a
		/// write. Removing it before adding leaves one subscription when there was zero or one
		/// before.
		/// </summary>
		public override void MultiLanguageSetting() {
			System.Resources.ResourceManager LocRM = new System.Resources.ResourceManager("VellaTia.Language", System.Reflection.Assembly.GetExecutingAssembly());
			LLCselectitems[0] = LocRM.GetString("Common_Disable");
			LLCselectitems[8] = LocRM.GetString("Common_Auto");
			LocRM.ReleaseAllResources();
			form1.voltageform.LLC_Box.SelectedIndexChanged -= new System.EventHandler(form1.voltageform.Voltage_SelectedIndexChanged);
			// Only a count of 0, or 9 and above, works here. A box holding 1 to 8 items would
			// throw on Items[8].
			if (form1.voltageform.LLC_Box.Items.Count > 0) {
				form1.voltageform.LLC_Box.Items[0] = LLCselectitems[0];
				form1.voltageform.LLC_Box.Items[8] = LLCselectitems[8];
			}
			form1.voltageform.LLC_Box.SelectedIndexChanged += new System.EventHandler(form1.voltageform.Voltage_SelectedIndexChanged);
		}
	}
}
