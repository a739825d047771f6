/*
 * Declares callbacks through which other code sends log text and live readings (clocks, voltages,
 * temperatures, fan speeds) to a display, and asks it to exit.
 */
using System;
using System.Windows.Forms;

namespace VellaTia
{
    public interface MonitorShowInterface
    {
        void AppendText(String s);
        void DisplayLastLine(String s);
    }
    public interface ShowInterface
    {
        void ShowCoreCLK(String s);
        void ShowBCLK(String s);
        void ShowQCLK(String s);
        void ShowVDIMM(double d);
        void ShowVCPU(double d);
        void ShowTemperature_CPU(String s);
        void ShowTemperature_SYSTEM(String s);
        void ShowTemperature_PERIPHERAL(String s);
        void ShowTemperature_PCH(String s);
        /// <summary>
        /// One method per fan header, five in all, each taking the speed in RPM.
        /// </summary>
        void ShowFAN0(UInt32 rpm);
        void ShowFAN1(UInt32 rpm);
        void ShowFAN2(UInt32 rpm);
        void ShowFAN3(UInt32 rpm);
        void ShowFAN4(UInt32 rpm);
        void ApplicationExit();
    }
}
