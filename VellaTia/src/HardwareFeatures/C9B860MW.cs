/*
 * Builds this board's voltage page as four columns of TextBlocks on the shared voltage canvas: two
 * columns of voltage names, each with a column of placeholder readings beside it.
 * LoadVoltagePageOnce sets the shared position, colour and alignment fields before each column.
 * AddTextBlockToVoltageCanvas then reads those fields, creates each block and stores it into a
 * VoltagePage field through its ref parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VellaTia.HardwareFeatures
{
    public class C9B860MW : C9Z890MW
    {
        /// <summary>
        /// Row spacing in pixels. Each block's top is locY + count * dY.
        /// </summary>
        int dY = 25;

        Color forecolor = Colors.White;

        private TextAlignment align;

        private int count;

        private int locX;
        private int locY;

        /// <summary>
        /// Replaces whatever the ref slot held with a new block, so the VoltagePage field
        /// afterwards refers to the block on the canvas. Only the "Consolas" font gets a fixed
        /// width of 100, which gives right-aligned readings a common right edge. Tag records
        /// fieldnum: 3 for names and 4 for readings here.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(int fieldnum, ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();

            txtblock.Tag = fieldnum;

            txtblock.FontStyle = FontStyles.Normal;

            if (fntstr == "Consolas")
            {
                txtblock.FontSize = 17;
                txtblock.Width = 100;
            }
            else
                txtblock.FontSize = 18;

            txtblock.FontFamily = new FontFamily(fntstr);
            txtblock.Text = txt;

            txtblock.TextAlignment = align;
            txtblock.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock.Foreground = new SolidColorBrush(forecolor);
            txtblock.Background = new SolidColorBrush(Colors.Transparent);

            Canvas.SetLeft(txtblock, locX);
            // Example: with locY 0 and count 2, the top is 0 + 2 * 25 = 50.
            Canvas.SetTop(txtblock, locY + count * dY);

            VoltagePage.voltagepage.VoltageCanvas.Children.Add(txtblock);
            // Counting after the add puts the next call one row lower.
            count++;
        }

        internal override void LoadVoltagePageOnce()
        {
            //	配置电压名称和实时电压
            count = 0;
            locX = 25;
            forecolor = Colors.White;
            align = TextAlignment.Left;

            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V12Str, "VCC12", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V5VCCStr, "VCC5", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V33VCCStr, "VCC3_3", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCC3ALWStr, "VCC3_ALW", "Calibri");

            // Set from the first column's four rows only. On a first call locY is 0, so the height
            // is 0 + 4 * 25 = 100, and later columns leave it unchanged.
            VoltagePage.voltagepage.VoltageCanvas.Height = locY + count * dY;

            count = 0;
            locX = 100;

            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            // Shifts each reading one pixel below its name. locY is never reset, so the fourth
            // column sits at locY 2.
            locY++;

            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCC3ALWStr, "00.00V", "Consolas");

            // Resetting count starts the second pair of columns back at the top row, at x 335.
            count = 0;
            locX = 335;
            forecolor = Colors.White;
            align = TextAlignment.Left;

            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCPUStr, "VCC_CORE", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VDIMMStr, "VDD2", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VBATStr, "VBAT", "Calibri");

            count = 0;
            locX = 400;
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            locY++;

            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCPUStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVBATStr, "00.00V", "Consolas");
        }

        internal override void MultiLanguageVoltageSetting()
        {
            // C9B860MW inherits C9Z890MW; there is no Voltage field adjustment for this board.
        }
    }
}
