using System;
using System.ComponentModel;

namespace IxmeLix.WPF.Classes.ViewModel
{
    /// <summary>Base of the view models: tells bound views of a changed property.</summary>
    public abstract class clsVMBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyname)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyname));
            }
        }
    }

    /// <summary>Base of the view models behind a grid: whether the grid shows its rows sorted.</summary>
    public abstract class clsVMGridBase : clsVMBase, IDisposable
    {
        private bool m_IsSorted;

        public bool IsSorted
        {
            get { return m_IsSorted; }
            set
            {
                if (m_IsSorted != value)
                {
                    m_IsSorted = value;
                    OnPropertyChanged("IsSorted");
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual bool Dispose(bool disposing)
        {
            return true;
        }
    }
}
