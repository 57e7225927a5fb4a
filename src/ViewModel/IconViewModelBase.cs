using System.Windows.Forms;
using GalaSoft.MvvmLight;

namespace WelnoLin.ViewModel
{
    /// <summary>
    /// Base of the block-library window's view models.
    /// </summary>
    public abstract class IconViewModelBase : ViewModelBase
    {
        protected void NotifyPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        protected void ShowMessageBox(string text)
        {
            MessageBox.Show(text);
        }
    }
}
