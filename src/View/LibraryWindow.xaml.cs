using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using WelnoLin.ViewModel;

namespace WelnoLin.View
{
    /// <summary>
    /// The block-library window. A PasswordBox can't be bound, so the password passes through here.
    /// </summary>
    public partial class LibraryWindow : Window
    {
        public LibraryWindow()
        {
            InitializeComponent();
            PasswordBox.Password = ((MainViewModel)DataContext).Password;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)DataContext).Password = PasswordBox.Password;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.ToString());
        }
    }
}
