using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalaSoft.MvvmLight.Command;

using WelnoLin.Properties;

namespace WelnoLin.ViewModel
{
    /// <summary>
    /// Backs the settings panel for the two library folders. The rule it keeps is that the two
    /// paths must never be equal.
    /// </summary>
    public class SettingsViewModel : IconViewModelBase
    {
        public SettingsViewModel()
        {
            // Assigning through the properties runs FoldersValid. If the two stored paths are
            // equal, SearchResultsText is left unset here and falls back to its default below.
            LocalLibraryText = Settings.Default.LocalLibrary;
            SearchResultsText = Settings.Default.SearchResults;

            if (string.IsNullOrWhiteSpace(LocalLibraryText))
            {
                // Personal is the user's Documents folder, which gives for example
                // Documents\ICON\Local Library.
                LocalLibraryText = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ICON", "Local Library");
            }

            if (string.IsNullOrWhiteSpace(SearchResultsText))
            {
                SearchResultsText = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ICON", "Search Results");
            }
        }

        #region Bindings

        private RelayCommand saveCommand;
        public RelayCommand SaveCommand
        {
            get
            {
                // Created once on first read, so every binding gets the same command instance.
                return saveCommand ?? (saveCommand = new RelayCommand(() => { Save(); }));
            }
        }

        private RelayCommand<string> openExplorerCommand;
        public RelayCommand<string> OpenExplorerCommand
        {
            get
            {
                return openExplorerCommand ?? (openExplorerCommand = new RelayCommand<string>(field => { OpenExplorer(field); }));
            }
        }

        private RelayCommand<string> imageSourceCommand;
        public RelayCommand<string> ImageSourceCommand
        {
            get
            {
                return imageSourceCommand ?? (imageSourceCommand = new RelayCommand<string>(source => { ImageSource(source); }));
            }
        }   
                
        private string localLibraryText;
        public string LocalLibraryText
        {
            get
            {
                return localLibraryText;
            }
            set
            {
                // We should be able to set the text if both fields are free
                // or are identical to prevent us from going into an infinite loop
                // If we come in with different values in the two fields, that means
                // one of the FoldersValid checks returned false and we shouldn't
                // alter the existing text string.
                if (value != localLibraryText)
                {
                    // A rejected value still raises PropertyChanged below, so the bound text box
                    // re-reads and shows the old path.
                    if (FoldersValid(value, SearchResultsText))
                    {
                        localLibraryText = value;
                    }

                    NotifyPropertyChanged("LocalLibraryText");
                }
            }
        }

        private string searchResultsText;
        public string SearchResultsText
        {
            get
            {
                return searchResultsText;
            }
            set
            {
                // We should be able to set the text if both fields are free
                // or are identical to prevent us from going into an infinite loop
                // If we come in with different values in the two fields, that means
                // one of the FoldersValid checks returned false and we shouldn't
                // alter the existing text string.
                if (value != searchResultsText)
                {
                    // As above, the notification below puts the old text back in the view when the
                    // value is rejected.
                    if (FoldersValid(value, LocalLibraryText))
                    {
                        searchResultsText = value;
                    }

                    NotifyPropertyChanged("SearchResultsText");
                }
            }
        }

        private string imageSourceText;
        public string ImageSourceText
        {
            get
            {
                return imageSourceText;
            }
            set
            {
                if (value != imageSourceText)
                {
                    imageSourceText = value;
                }
            }
        }

        private bool settingsVisibility;
        public bool SettingsVisibility
        {
            get
            {
                return settingsVisibility;
            }
            set
            {
                if (value != settingsVisibility)
                {
                    settingsVisibility = value;
                    NotifyPropertyChanged("SettingsVisibility");
                }
            }
        }

        #endregion

        private void Save()
        {
            // Checked again at save time. On a clash nothing is created or saved, and the panel
            // stays open.
            if (FoldersValid(LocalLibraryText, SearchResultsText))
            {
                // try to create the folders on save
                // so that they exist if the user wants
                // to open the folders in Explorer
                // Note: CreateDirectory wont throw errors if they exist already
                try
                {
                    // CreateDirectory also makes any missing parent folders, such as the ICON
                    // folder under Documents.
                    Directory.CreateDirectory(LocalLibraryText);
                    Directory.CreateDirectory(SearchResultsText);
                }
                catch (Exception e)
                {
                    // Settings are not written and the panel stays open. If only the second call
                    // failed, the first folder may already exist.
                    ShowMessageBox("Error accessing library folders:" + Environment.NewLine + e.Message);
                    return;
                }

                Settings.Default.LocalLibrary = LocalLibraryText;
                Settings.Default.SearchResults = SearchResultsText;
                // Persists the user-scoped values so the constructor loads them next session.
                Settings.Default.Save();

                // The panel is hidden only after a successful save.
                SettingsVisibility = false;
            }
        }

        /// <summary>
        /// Two non-blank paths to the same folder are rejected, and a blank value on either side passes.
        /// The match ignores letter case and a trailing separator, so "C:\Lib" against "c:\lib\" is rejected.
        /// </summary>
        private bool FoldersValid(string folder1, string folder2)
        {
            // if there is one path and it's the same as the other, only one might be populated
            // which is still fine
            if (!string.IsNullOrWhiteSpace(folder1) && !string.IsNullOrWhiteSpace(folder2)
                && string.Equals(folder1.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), folder2.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
            {
                ShowMessageBox("Local Library and Search Result folders must have different locations.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// field is expected to be "locallibrary" or "searchresults". Any other value shows the
        /// dialog and discards what was picked.
        /// </summary>
        private void OpenExplorer(string field)
        {
            string currentFolder = string.Empty;

            if (field == "locallibrary")
            {
                currentFolder = LocalLibraryText;
            }
            else if (field == "searchresults")
            {
                currentFolder = SearchResultsText;
            }

            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = currentFolder;
            // On Cancel, SelectedPath keeps the starting folder. The assignment below then equals
            // the current text, and the setter does nothing.
            dialog.ShowDialog();

            if (field == "locallibrary")
            {
                LocalLibraryText = dialog.SelectedPath;
            }
            else if (field == "searchresults")
            {
                SearchResultsText = dialog.SelectedPath;
            }
            dialog.Dispose();
        }

        private void ImageSource(string source)
        {

        }
    }
}
