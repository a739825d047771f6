/*
 * Lays out this board's voltage readout as WPF TextBlocks on the voltage page's canvas, in four
 * columns: labels, then values, twice. AddTextBlockToVoltageCanvas places each block using shared
 * layout fields (x, top, row step, colour, alignment and a running row count), so LoadVoltagePage
 * sets them before each column. DynamicLoadUI rebuilds the page on the UI thread when the sensor
 * first reports a nonzero VCPU_GT reading, which adds a VCC_GT row.
 */
using System.Management;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Interop;





using System.Management;

using VellaTia.CPU;
using VellaTia.PCH;
using VellaTia.Chipset;
using VellaTia.Sensor;


using System.IO.Compression;

using System.Windows.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Media.Media3D;
using System.Windows.Controls.Primitives;

using VellaTia.HardwareFeatures;


using System.Security.Policy;

namespace VellaTia.HardwareFeatures
{
	public class X12SAE5_Config : HardwareFeatures
	{
		CPU.CPU cpu;
		PCH.PCH pch;
		Chipset.Chipset chipset;
		Sensor.Sensor sio;

		public X12SAE5_Config()
		{
			cpu = MainWindow.MainWin.cpu;
			pch = MainWindow.MainWin.pch;
			chipset = MainWindow.MainWin.chipset;
			sio = MainWindow.MainWin.sensor;
		}


		/// <summary>
		/// Row index in the current column: each block goes count*dY below locY, then count grows
		/// by one, and LoadVoltagePage resets it to 0 for every column.
		/// </summary>
		int count = 0;

        /// <summary>
        /// Stores the new TextBlock through the ref argument, so the page's field points at the
        /// block on screen.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
           
			txtblock = new TextBlock();
			txtblock.FontStyle = FontStyles.Normal;
			// Consolas value texts get a fixed 100-wide box, so right alignment puts their right
			// edge at locX + 100; labels get size 18 and no set width.
			if (fntstr == "Consolas")
			{
				txtblock.FontSize = 17;
				txtblock.Width = 100;
			}
			else
			{
				txtblock.FontSize = 18;
			}
			txtblock.FontFamily = new System.Windows.Media.FontFamily(fntstr);
			txtblock.Text = txt;
			txtblock.TextAlignment = align;
			txtblock.HorizontalAlignment = HorizontalAlignment.Left;
			txtblock.Foreground = new SolidColorBrush(forecolor);
			txtblock.Background = new SolidColorBrush(Colors.Transparent);
			Canvas.SetLeft(txtblock, locX);
			Canvas.SetTop(txtblock, locY + (count * dY));
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(txtblock);
            count += 1;
        }


        int locX = 12, locY = 37, dY = 25;
		Color forecolor = Colors.White;
		TextAlignment align;
		/// <summary>
		/// Columns sit at PageFirstLeft, 100, 335 and 390. locY grows by 1 before each value column
		/// and is not reset in between, so the four column tops are 0, 1, 1 and 2. With VCC_GT
		/// shown it is row 5, so its top is 0 + 5*25 = 125, and P1V05_PCH moves down to 150.
		/// </summary>
		internal override void LoadVoltagePage()
		{
			locX = MainWindow.PageFirstLeft;
			locY = 0;
			dY = 25;
			forecolor = Colors.White;
			align = TextAlignment.Left;
			count = 0;
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCPUStr, "VCPU", "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCCSAStr, "VCC_SA", "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCCIOStr, "VCC_IO", "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCC3ALWStr, "VCC3_ALW", "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VDIMMStr, "VDIMMAB", "Calibri");
			// The value column tests the same flag, so label and value rows stay paired.
			if (IsVCPUGTadd)
			{
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCPUGTStr, "VCC_GT", "Calibri");
            }
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPCHStr, "P1V05_PCH", "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPCH18Str, "P1V8_PCH", "Calibri");

            VoltagePage.voltagepage.VoltageCanvas.Height = locX + count * dY;

			count = 0;
			locX = 100;
			forecolor = Color.FromRgb(122, 198, 223);
			align = TextAlignment.Right;
            locY += 1;
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCPUStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCCSAStr, "0.000V", "Consolas");   
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCCIOStr, "0.000V", "Consolas");   
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCC3ALWStr, "0.000V", "Consolas"); 
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");   
            if (IsVCPUGTadd)                                                                                     
			{                                                                                                    
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCPUGTStr, "0.000V", "Consolas");
            }
			AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPCHStr, "0.000V", "Consolas");    
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPCH18Str, "0.000V", "Consolas");  

			count = 0;
			locX = 335;
			forecolor = Colors.White;
			align = TextAlignment.Left;

            // Five rows, starting again at count 0, so they line up with the first five rows on
            // the left.
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V12Str, "12V", "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V5VCCStr, "5VCC", "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V33VCCStr, "3.3VCC", "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VSBStr, "3.3VSB", "Calibri");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VBATStr, "VBAT", "Calibri");

			count = 0;
			locX = 390;
			forecolor = Color.FromRgb(122, 198, 223);
			align = TextAlignment.Right;
			locY += 1;
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVSBStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVBATStr, "0.000V", "Consolas");

        }

        /// <summary>
        /// Set before the rebuild and never cleared here, so the page is rebuilt at most once per
        /// instance.
        /// </summary>
        bool IsVCPUGTadd;
		object mlock = new object();
		internal override void DynamicLoadUI()
		{
			// A zero VCPU_GT reading means no VCC_GT row is added; the first nonzero reading
			// triggers the rebuild.
			if (!IsVCPUGTadd && sio.VCPU_GT != 0)
			{
				IsVCPUGTadd = true;
				// The rebuild runs synchronously on the page's UI thread. Clearing the canvas
				// first stops LoadVoltagePage from adding a second copy of every block.
				VoltagePage.voltagepage.Dispatcher.Invoke(() =>
				{
					VoltagePage.voltagepage.VoltageCanvas.Children.Clear();
					this.LoadVoltagePage();
					VoltagePage.voltagepage.UISetting();

				});
			}


		}

	}
}
