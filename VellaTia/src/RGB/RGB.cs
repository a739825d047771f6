using Microsoft.Win32;

namespace VellaTia.RGB
{
    /// <summary>
    /// Base for one lighting controller, driven by the board's luminous page.
    /// </summary>
    public abstract class RGB
    {
        /// <summary>
        /// Index of the effect shown for the strip being edited.
        /// </summary>
        public int SelectedEffect;

        internal abstract void Initial();

        internal abstract void CustomizeOnlyStrip2();

        internal abstract void Apply();

        internal abstract void Reload_MultiLanguage();

        internal abstract void SaveButtonClick(SaveFileDialog dc);

        internal abstract void LoadButtonClick(OpenFileDialog dc);
    }
}
