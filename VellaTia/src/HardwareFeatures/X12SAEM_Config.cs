/*
 * Builds the voltage readout layout for this board on the shared voltage page as four columns:
 * rail names, their values, a second set of rail names, and their values. The constructor takes
 * the CPU, PCH, XTU, chipset and SIO objects from the main window and hides its luminous canvas.
 * LoadVoltagePage moves a shared cursor (locX, locY, dY, count, colour, alignment) column by
 * column, and AddTextBlockToVoltageCanvas places one block at that cursor per call. DynamicLoadUI
 * rebuilds the page once the SIO first reports a nonzero VCPU_GT, which adds a VCC_GT row.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using VellaTia.SIO;
using VellaTia.PCH;
using VellaTia.Chipset;
using VellaTia.CPU;
using VellaTia.HardwareFeatures;
using System.Drawing;
using System.Runtime.CompilerServices;
namespace VellaTia.HardwareFeatures
{
	public class X12SAEM_Config : HardwareFeatures
     {
		private object mlock = new object ();
		/// <summary>
		/// locX, locY, dY, forecolor, align and count act as a drawing cursor for
		/// AddTextBlockToVoltageCanvas, and LoadVoltagePage resets all of them before placing any
		/// block, so these initial values are overwritten before use.
		/// </summary>
		private int locX = 12;

		private int locY = 37;

		private int dY = 25;

		private System.Windows.Media.Color forecolor = System.Windows.Media.Colors.White;

		private VellaTia.CPU.CPU cpu;

		private VellaTia.PCH.PCH pch;

		private XTU xtu;

		private VellaTia.Chipset.Chipset chipset;

		private VellaTia.SIO.SIO sio;


		/// <summary>
		/// Row index within the current column; each placed block bumps it, and LoadVoltagePage
		/// zeroes it at the start of every column so rows line up across columns.
		/// </summary>
		private int count;

		private System.Windows.TextAlignment align;
		/// <summary>
		/// Starts false and is set only in DynamicLoadUI; while true, both the name column and the
		/// value column get an extra VCC_GT row after VDIMM.
		/// </summary>
		private bool IsVCPUGTadd;

		/// <summary>
		/// Hides and disables the main window's luminous canvas for this board.
		/// </summary>
		public X12SAEM_Config ()
		{
			cpu = MainWindow.MainWin.cpu;
			pch = MainWindow.MainWin.pch;
			xtu = MainWindow.MainWin.xtu;
			chipset = MainWindow.MainWin.chipset;
			sio = MainWindow.MainWin.sio;
			MainWindow.MainWin.LuminousCanvas.IsEnabled = false;
			MainWindow.MainWin.LuminousCanvas.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Creates the block and stores it through ref into the page's own field, so the page field
		/// refers to the block actually on the canvas; every call adds one child and advances
		/// count.
		/// </summary>
		private void AddTextBlockToVoltageCanvas (ref System.Windows.Controls.TextBlock txtblock, string txt, string fntstr = "Calibri")
		{
			txtblock = new System.Windows.Controls.TextBlock ();
			txtblock.FontStyle = System.Windows.FontStyles.Normal;
			// Value blocks use Consolas at size 17 with a fixed width of 100, giving right-aligned
			// numbers a common right edge; other blocks use size 18 and no fixed width.
			if (fntstr == "Consolas") {
				txtblock.FontSize = 17.0;
				txtblock.Width = 100.0;
               		} else {
				txtblock.FontSize = 18.0;
			}
			txtblock.FontFamily = new System.Windows.Media.FontFamily (fntstr);
			txtblock.Text = txt;
			txtblock.TextAlignment = align;
			txtblock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
			txtblock.Foreground = new System.Windows.Media.SolidColorBrush (forecolor);
			txtblock.Background = new System.Windows.Media.SolidColorBrush (Colors.Transparent);
			System.Windows.Controls.Canvas.SetLeft (txtblock, locX);
			// Top is locY plus count rows of dY; for example, the fifth row (count 4) with locY 0
			// lands at 100.
			System.Windows.Controls.Canvas.SetTop (txtblock, locY + (double)count * dY);
			VoltagePage.voltagepage.VoltageCanvas.Children.Add (txtblock);
			count++;
		}

		internal override void LoadVoltagePage ()
		{
			locX = MainWindow.PageFirstLeft;
			locY = 0;
			dY = 25;
			forecolor = System.Windows.Media.Colors.White;
			align = System.Windows.TextAlignment.Left;
			count = 0;
			// First column: rail names in white, left-aligned, starting at the page's first left
			// offset and top 0.
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.VCPUStr, "VCPU");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.VDIMMStr, "VDIMM");
			if (IsVCPUGTadd) {
				AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.VCPUGTStr, "VCC_GT");
			}
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.VPCH18Str, "PCH 1.8V");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.VBATStr, "VBAT");
			// At this point count holds the number of name rows, 4 normally or 5 with VCC_GT, so
			// the height grows by one dY when that row is shown.
			VoltagePage.voltagepage.VoltageCanvas.Height = locX + (double)count * dY;
			count = 0;
			locX = 100;
			forecolor = System.Windows.Media.Color.FromRgb (122, 198, 223);
			align = System.Windows.TextAlignment.Right;
			// Value columns sit one unit lower than their name column; this column starts at top
			// 1.
			locY++;
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.realVCPUStr, "0.000V", "Consolas");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
			if (IsVCPUGTadd) {
				AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.realVCPUGTStr, "0.000V", "Consolas");
			}
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.realVPCH18Str, "0.000V", "Consolas");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.realVBATStr, "0.000V", "Consolas");
			count = 0;
			// The third column starts at locY 1, left over from the value column before it, since
			// locY is not reset here.
			locX = 310;
			forecolor = System.Windows.Media.Colors.White;
			align = System.Windows.TextAlignment.Left;
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.V12Str, "12V");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.V5VCCStr, "5VCC");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.V33VCCStr, "3.3VCC");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.VSBStr, "3.3VSB");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.V33DLStr, "3.3V_DL");
			count = 0;
			locX = 390;
			forecolor = System.Windows.Media.Color.FromRgb (122, 198, 223);
			align = System.Windows.TextAlignment.Right;
			// The last value column ends up at locY 2, one unit below the names at 310.
			locY++;
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.realVSBStr, "00.00V", "Consolas");
			AddTextBlockToVoltageCanvas (ref VoltagePage.voltagepage.realV33DLStr, "00.00V", "Consolas");
		}

		internal override void DynamicLoadUI ()
		{

			// Runs only while the VCC_GT row is absent and the SIO reports a nonzero reading; the
			// flag is set first, so later calls skip this block and the rebuild happens at most
			// once per instance.
			if (!IsVCPUGTadd && sio.VCPU_GT != 0) {
				IsVCPUGTadd = true;
                // The canvas belongs to the page's UI thread, so the rebuild runs synchronously
                // through its dispatcher; old children are cleared before reloading, otherwise a
                // second full set of blocks would be stacked on the first.
                VoltagePage.voltagepage.Dispatcher.Invoke(new Action(() => {
					VoltagePage.voltagepage.VoltageCanvas.Children.Clear();
					LoadVoltagePage();
					VoltagePage.voltagepage.UISetting();
				}));
			}
		}


    }
}
