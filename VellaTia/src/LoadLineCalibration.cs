/*
 * Holds one string for data binding and notifies listeners whenever it is assigned, so a bound
 * view refreshes after each write to realLLCStr.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VellaTia
{
    public class LoadLineCalibration : INotifyPropertyChanged
    {
        private string m_realLLCStr;
        public string realLLCStr
        {
            get
            {
                return m_realLLCStr;
            }
            set
            {
                this.m_realLLCStr = value;
                // Raised on every assignment, even when the new value equals the old one.
                OnPropertyChanged("realLLCStr");
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
