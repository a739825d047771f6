/*
 * Writes the CPU settings chosen in the form to hardware through the xtu object and CMOS. It
 * updates the cached cpu values where a write succeeds, then re-enables the controls, clears the
 * applying flag and asks for a reboot when any step needs one.
 */
using System;
using System.Windows.Forms;
using MiscLIB;
namespace VellaTia {
	public partial class CPUForm : Form {
		void Applying_ItemsCPU(String _s) {
			// Collects the reboot flags from the SpeedStep, Turbo and core-ratio writes, so a
			// single request among them is enough to trigger the prompt at the end.
			bool NeedReboot=false;
			bool reboot;
			bool result;
			WinIO.SetCMOS(114,(uint)FastBoot);
			// The SpeedStep selection sets the write order: index 1 writes SpeedStep before Turbo,
			// and any other index writes Turbo first.
			if(SpeedStep_Box.SelectedIndex==1) {
				result=xtu.SetXTU(XTU.Speed_Step,SpeedStep_Box.SelectedIndex,out reboot);
				NeedReboot|=reboot;
				result=xtu.SetXTU(XTU.Intel_TurboBoost,TurboMode_Box.SelectedIndex,out reboot);
				NeedReboot|=reboot;
			} else {
				result=xtu.SetXTU(XTU.Intel_TurboBoost,TurboMode_Box.SelectedIndex,out reboot);
				NeedReboot|=reboot;
				result=xtu.SetXTU(XTU.Speed_Step,SpeedStep_Box.SelectedIndex,out reboot);
				NeedReboot|=reboot;
			}
			for(int i=0;i<(int)cpu.Cores;i++) {
				result=xtu.SetXTU(XTU.Active_Core_Id[i],CoreRatioChanged[i],out reboot);
				NeedReboot|=reboot;
				// Only cores whose write succeeded get their cached ratio updated, so
				// cpu.CoreRatio keeps the old value for a core whose write failed.
				if(result) {
					cpu.CoreRatio[i]=CoreRatioChanged[i];
				}
			}
			cpu.BCLKBIOSsetting=BCLKsetting*100;
			cpu.BCLKBIOSsetting/=100;
			result=xtu.SetXTU(XTU.BaseClock,(decimal)cpu.BCLKBIOSsetting,out reboot);
			SetSelectableItemsProperties(true);
			form1.Cursor=Cursors.Default;
			CPUApplying=false;
			// The prompt also appears when the voltage form has a deferred reboot pending, even if
			// no CPU write asked for one.
			if(NeedReboot || form1.voltageform.VCPU_Box.RebootLater) {
				xtu.AskForReboot(DialogResult.No);
			}
			BCLKscrollBarEx.Focus();
			CPUPanel.Refresh();
		}
	}
}
