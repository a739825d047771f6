/*
 * Static page table for the main menu: each MenuPage value is a row index shared by PageXAML,
 * PageHotKeys, Running, PageNavi and PageInstance. Initial must run once before Running, PageNavi
 * or PageInstance are read, since they stay null until then. It also chooses what slot 3 holds: a
 * ThermalPage, or an IPMIPage when the hardware reports a BMC, in which case that slot's hot key
 * changes from T to I.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace VellaTia
{
    public static class MainMenu
    {
        #region Enum
        public enum MenuPage
        {
            Profile = 0,
            CPU = 1,
            Memory = 2,
            Thermal = 3,
            Voltage = 4,
            Luminous = 5,
            BIOSUpdate = 6,
        };
        #endregion

        #region General Definition
        #region Page not running
        public static bool[] Running;
        #endregion


        #region Current Page
        public static int SelectedPage = 0;
        /// <summary>
        /// Returns column 0 of the selected row, the XAML file name; a SelectedPage outside 0 to 6
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static string SelectedXAML
        {
            get { return PageXAML[SelectedPage, 0]; }
        }

        /// <summary>
        /// Column 0 is the page's XAML file, column 1 a canvas name; the row count, seven, sizes
        /// every array that Initial builds.
        /// </summary>
        public static string[,] PageXAML = new string[,]
        {
            { "ProfilePage.xaml", "ProfileCanvas"},
            { "CPUPage.xaml", "CPUCanvas" },
            { "MemoryPage.xaml", "MemoryCanvas" },
            { "ThermalPage.xaml", "ThermalCanvas" },
            { "VoltagePage.xaml", "VoltageCanvas" },
            { "LuminousPage.xaml", "LuminousCanvas" },
            { "BIOSUpdatePage.xaml", "BIOSUpdateCanvas" }
        };

        public static List<Key> PageHotKeys = new List<Key>() { Key.P, Key.C, Key.M, Key.T, Key.V, Key.L, Key.B };

        #endregion


        #region Page Navigation
        public static MyPage[] PageNavi;
        public static Page[] PageInstance;
        #endregion
        #endregion

        #region General Function
        public static void Initial()
        {
            // Slot 3 is skipped in both arrays here and filled by the branch below, once the BMC
            // flag has been checked.
            Running = new bool[PageXAML.GetLength(0)];
            PageNavi = new MyPage[PageXAML.GetLength(0)];
            PageNavi[0] = new ProfilePage();
            PageNavi[1] = new CPUPage();
            PageNavi[2] = new MemoryPage();
            PageNavi[4] = new VoltagePage();
            PageNavi[5] = new LuminousPage();
            PageNavi[6] = new BIOSUpdatePage();

            PageInstance = new Page[PageXAML.GetLength(0)];
            PageInstance[0] = ProfilePage.profilepage;
            PageInstance[1] = CPUPage.cpupage;
            PageInstance[2] = MemoryPage.memorypage;
            PageInstance[4] = VoltagePage.voltagepage;
            PageInstance[5] = LuminousPage.luminouspage;
            PageInstance[6] = BIOSUpdatePage.biosupdatepage;
            if (HardwareFeatures.Features.BMCexist)
            {
                PageNavi[3] = new IPMIPage();
                PageInstance[3] = IPMIPage.ipmipage;
                PageHotKeys[3] = Key.I;
            }
            else
            {
                PageNavi[3] = new ThermalPage();
                PageInstance[3] = ThermalPage.thermalpage;
            }
        }

        #endregion

    }
}
