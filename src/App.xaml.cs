/*
 * Sets up the WPF application that hosts the plugin's windows, alongside an AutoCAD extension
 * entry point whose Initialize and Terminate do nothing. The constructor prepares the dispatcher
 * helper and turns off automatic shutdown. Startup pins web requests to TLS 1.2 and installs a
 * handler that reports any unhandled exception and then shuts the application down.
 */
using System;
using System.Net;
using System.Windows;
using GalaSoft.MvvmLight.Threading;
using Autodesk.AutoCAD.Runtime;

namespace WelnoLin
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            DispatcherHelper.Initialize();

            // Closing windows no longer ends the application; it ends only on an explicit Shutdown
            // call, such as the one in the exception handler.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            base.OnStartup(e);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            MessageBox.Show("Oops, something went wrong! Here are the details:" + Environment.NewLine + e.ExceptionObject.ToString(),
                "Unhandled Exception!", MessageBoxButton.OK, MessageBoxImage.Error);

            Application.Current.Shutdown();
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is signed in.
        /// </summary>
        public static bool IsSignedIn { get; set; }

    }

    public class AppStart : IExtensionApplication
    {

        public void Initialize()
        {
        }

        public void Terminate()
        {
        }

    }

}
