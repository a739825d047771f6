using System.Collections.Generic;

namespace VellaTia.PowerSwitcher
{
    /// <summary>
    /// Interface providing a common set of methods and properties
    /// to manage power plans
    /// </summary>
    public interface IPowerManager
    {
        /// <summary>
        /// The four queries come first. SetActive and OpenControlPanel are the members that act.
        /// </summary>
        List<PowerPlan> GetPlans();
        bool IsCharging();
        PowerPlan GetCurrentPlan();
        int GetChargeValue();

        void SetActive(PowerPlan plan);
        void OpenControlPanel();
    }
}
