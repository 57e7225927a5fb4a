/*
 * Registers the main and settings view models with the default SimpleIoc container and hands them
 * out through properties that resolve via ServiceLocator.
 */
using GalaSoft.MvvmLight.Ioc;

using CommonServiceLocator;

namespace WelnoLin.ViewModel
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            // Initialize ServiceLocator
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // Register instances of viewModel classes
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<SettingsViewModel>();
        }

        public MainViewModel Main
        {
            get
            {
                // SimpleIoc returns the same cached instance on each call, so every binding to
                // Main shares one view model.
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        public SettingsViewModel Settings
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SettingsViewModel>();
            }
        }

        public static void Cleanup()
        {
        }
    }
}
