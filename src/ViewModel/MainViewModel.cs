/*
 * Drives the main window of a library client: it signs the user in against a site, loads the
 * search filter lists, runs searches, keeps a shortlist of chosen items, and downloads and copies
 * that shortlist to local folders. Sign-in tries several forms of the typed site until one
 * answers, then fetches the filter data, puts a placeholder entry at index 0 of every dropdown
 * list and resets all selections to those placeholders. Choosing a parent filter rebuilds its
 * child list through property setters, so a selection cascades down to its children. A search
 * turns the non-placeholder selections into query parameters and tags each result with its
 * shortlist flag and local file status. A copy downloads new or outdated shortlisted files into
 * the local library and then copies them to the search results folder; searching and copying share
 * one cancellation source, and replacing that source cancels whatever was running.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using WelnoLin.Common;
using WelnoLin.Model;
using WelnoLin.Properties;
using WelnoLin.Web;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace WelnoLin.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class MainViewModel : IconViewModelBase
    {
        /// <summary>
        /// Shared by searching and copying. DoSearch and CopyResults replace it only through CTS,
        /// so a new operation cancels the previous one, while CancelCopy cancels this field
        /// directly.
        /// </summary>
        private CancellationTokenSource cts;
        private bool progressVisibility = false;
        private bool indeterminateProgressVisibility = false;
        private bool loginVisibility = true;
        private bool isLoggingIn = false;
        private bool isUnauthorised = false;
        private bool itemImageVisibility = true;
        private bool cadBlockImageVisibility = false;
        private bool expanderExpanded = false;
        private bool advancedFilterStatus = false;

        /// <summary>
        /// Time the current sign-in attempt began; DoSignIn uses it to make every attempt stay
        /// visible for at least one second.
        /// </summary>
        private DateTime SignInStart = DateTime.MinValue;

        private RelayCommand signInCommand;
        private RelayCommand searchCommand;
        private RelayCommand<Item> removeItem;
        private RelayCommand copyCommand;
        private RelayCommand clearShortlistCommand;
        private RelayCommand resetCriteriaCommand;
        private RelayCommand<FileType> selectAllCommand;
        private RelayCommand showLocalFolderCommand;
        private RelayCommand selectAllResultsCommand;
        private RelayCommand toggleResultsImageCommand;
        private RelayCommand cancelSearchCommand;
        private RelayCommand cancelCopyCommand;
        private RelayCommand toggleExpanderCommand;

        /// <summary>
        /// Assigning a new source cancels the old one first, so starting a search while a copy or
        /// an earlier search is running cancels that run. The getter returns null until the first
        /// search or copy.
        /// </summary>
        public CancellationTokenSource CTS
        {
            get
            {
                return cts;
            }

            set
            {
                if (cts != null)
                    cts.Cancel();
                cts = value;
            }
        }

        #region Properties

        /// <summary>
        /// Shows the sign-in form; it is cleared after a successful sign-in and set again by
        /// DoSignIn when every candidate site fails.
        /// </summary>
        public bool LoginVisibility
        {
            get { return loginVisibility; }
            set
            {
                if (value != loginVisibility)
                {
                    loginVisibility = value;
                    NotifyPropertyChanged("LoginVisibility");
                }
            }
        }

        /// <summary>
        /// Unlike most setters here, this one raises the change notification even when the value is
        /// unchanged, as do CADBlockImageVisibility, ExpanderExpanded, AdvancedFilterStatus,
        /// ErrorList and the button and default texts.
        /// </summary>
        public bool ProgressVisibility
        {
            get
            {
                return progressVisibility;

            }
            set
            {


                progressVisibility = value;
                NotifyPropertyChanged("ProgressVisibility");

            }
        }

        /// <summary>
        /// Raised for the whole copy run in CopyResults and lowered when the loop ends; searching
        /// does not use it.
        /// </summary>
        public bool IndeterminateProgressVisibility
        {
            get { return indeterminateProgressVisibility; }
            set
            {
                if (value != indeterminateProgressVisibility)
                {
                    indeterminateProgressVisibility = value;
                    NotifyPropertyChanged("IndeterminateProgressVisibility");
                }
            }
        }

        /// <summary>
        /// Busy flag for sign-in; SignIn sets it first and always clears it at the end, whatever
        /// the outcome.
        /// </summary>
        public bool IsLoggingIn
        {
            get
            {
                return isLoggingIn;
            }
            set
            {
                if (value != isLoggingIn)
                {
                    isLoggingIn = value;
                    NotifyPropertyChanged("IsLoggingIn");
                }
            }
        }

        /// <summary>
        /// Reset at the start of each DoSignIn and set only when a candidate site refuses the user
        /// with a "403" failure.
        /// </summary>
        public bool IsUnauthorised
        {
            get { return isUnauthorised; }
            set
            {
                if (value != isUnauthorised)
                {
                    isUnauthorised = value;
                    NotifyPropertyChanged("IsUnauthorised");
                }
            }
        }

        public bool ItemImageVisibility
        {
            get { return itemImageVisibility; }
            set
            {
                if (value != itemImageVisibility)
                {
                    itemImageVisibility = value;
                    NotifyPropertyChanged("ItemImageVisibility");
                }
            }
        }

        /// <summary>
        /// Kept as a pair with ItemImageVisibility by LoadSettings and ToggleResultsImage.
        /// LoadCadImages reads the backing field from its worker thread to decide whether to keep
        /// setting thumbnails.
        /// </summary>
        public bool CADBlockImageVisibility
        {
            get { return cadBlockImageVisibility; }
            set
            {
                cadBlockImageVisibility = value;
                NotifyPropertyChanged("CADBlockImageVisibility");
            }
        }

        public bool ExpanderExpanded
        {
            get { return expanderExpanded; }
            set
            {
                expanderExpanded = value;
                NotifyPropertyChanged("ExpanderExpanded");
            }
        }

        public bool AdvancedFilterStatus
        {
            get { return advancedFilterStatus; }
            set
            {
                advancedFilterStatus = value;
                NotifyPropertyChanged("AdvancedFilterStatus");
            }
        }

        /// <summary>
        /// Email, Password and Site are bound to the sign-in form, filled by LoadSettings from the
        /// saved settings and written back by SignIn when RememberIsChecked is set.
        /// </summary>
        private string email = string.Empty;
        public string Email
        {
            get
            {
                return email;
            }

            set
            {
                if (value != email)
                {
                    email = value;
                    NotifyPropertyChanged("Email");
                }
            }
        }

        /// <summary>
        /// Holds the decrypted value that DoSignIn sends; only the copy written to the settings
        /// goes through Encryption.EncryptStringAES.
        /// </summary>
        private string password = string.Empty;
        public string Password
        {
            get
            {
                return password;
            }

            set
            {
                if (value != password)
                {
                    password = value;
                    NotifyPropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// May be blank; SignIn then signs in against a built-in default, but GetImagesDirectory
        /// still builds its folder name from this raw value.
        /// </summary>
        private string site = string.Empty;
        public string Site
        {
            get
            {
                return site;
            }

            set
            {
                if (value != site)
                {
                    site = value;
                    NotifyPropertyChanged("Site");
                }
            }
        }

        /// <summary>
        /// Decides whether SignIn saves the credentials or clears the saved ones after a successful
        /// sign-in.
        /// </summary>
        private bool rememberIsChecked = true;
        public bool RememberIsChecked
        {
            get
            {
                return rememberIsChecked;
            }

            set
            {
                if (value != rememberIsChecked)
                {
                    rememberIsChecked = value;
                    NotifyPropertyChanged("RememberIsChecked");
                }
            }
        }

        private string signInStatusText = string.Empty;
        public string SignInStatusText
        {
            get
            {
                return signInStatusText;
            }

            set
            {
                if (value != signInStatusText)
                {
                    signInStatusText = value;
                    NotifyPropertyChanged("SignInStatusText");
                }
            }
        }

        /// <summary>
        /// Set only when sign-in is refused with a "403" failure, pointing at a page on the site
        /// that was being tried.
        /// </summary>
        private string feedbackFormUrl = string.Empty;
        public string FeedbackFormUrl
        {
            get
            {
                return feedbackFormUrl;
            }

            set
            {
                if (value != feedbackFormUrl)
                {
                    feedbackFormUrl = value;
                    NotifyPropertyChanged("FeedbackFormUrl");
                }
            }
        }

        /// <summary>
        /// Each command is created on first read and cached in its field, so bindings always get
        /// the same instance. The async lambdas are passed as plain actions, so Execute returns at
        /// the first await.
        /// </summary>
        public RelayCommand SignInCommand
        {
            get
            {
                return signInCommand ??
                  (signInCommand = new RelayCommand(async () =>
                  {
                      await SignIn();
                  }));
            }
        }

        public RelayCommand SearchCommand
        {
            get
            {
                return searchCommand ??
                  (searchCommand = new RelayCommand(async () =>
                  {
                      await DoSearch();
                  }));
            }
        }

        /// <summary>
        /// Receives the shortlist item passed as the command parameter from the view.
        /// </summary>
        public RelayCommand<Item> RemoveItem
        {
            get
            {
                return removeItem ??
                  (removeItem = new RelayCommand<Item>(item =>
                  {
                      RemoveFromShortlist(item);
                  }));
            }
        }

        public RelayCommand CopyCommand
        {
            get
            {
                return copyCommand ??
                  (copyCommand = new RelayCommand(async () =>
                  {
                      await CopyResults();
                  }));
            }
        }

        public RelayCommand ClearShortlistCommand
        {
            get
            {
                return clearShortlistCommand ??
                  (clearShortlistCommand = new RelayCommand(() =>
                  {
                      ClearShortlist();
                  }));
            }
        }

        public RelayCommand ResetCriteriaCommand
        {
            get
            {
                return resetCriteriaCommand ??
                  (resetCriteriaCommand = new RelayCommand(() =>
                  {
                      ResetCriteria();
                  }));
            }
        }

        /// <summary>
        /// Receives the file type entry whose check box was toggled; only the placeholder entry has
        /// an effect.
        /// </summary>
        public RelayCommand<FileType> SelectAllCommand
        {
            get
            {
                return selectAllCommand ??
                  (selectAllCommand = new RelayCommand<FileType>(x =>
                  {
                      SelectAllFileTypes(x);
                  }));
            }
        }

        public RelayCommand ShowLocalFolderCommand
        {
            get
            {
                return showLocalFolderCommand ??
                  (showLocalFolderCommand = new RelayCommand(() =>
                  {
                      ShowLocalFolder();
                  }));
            }
        }

        public RelayCommand SelectAllResultsCommand
        {
            get
            {
                return selectAllResultsCommand ??
                  (selectAllResultsCommand = new RelayCommand(() =>
                  {
                      SelectAllResults();
                  }));
            }
        }

        public RelayCommand ToggleResultsImageCommand
        {
            get
            {
                return toggleResultsImageCommand ??
                  (toggleResultsImageCommand = new RelayCommand(() =>
                  {
                      ToggleResultsImage();
                  }));
            }
        }

        public RelayCommand CancelSearchCommand
        {
            get
            {
                return cancelSearchCommand ??
                  (cancelSearchCommand = new RelayCommand(() =>
                  {
                      CancelSearch();
                  }));
            }
        }

        public RelayCommand CancelCopyCommand
        {
            get
            {
                return cancelCopyCommand ??
                  (cancelCopyCommand = new RelayCommand(() =>
                  {
                      CancelCopy();
                  }));
            }
        }

        public RelayCommand ToggleExpanderCommand
        {
            get
            {
                return toggleExpanderCommand ??
                  (toggleExpanderCommand = new RelayCommand(() =>
                  {
                      ToggleExpander();
                  }));
            }
        }

        /// <summary>
        /// DoSearch sets "Results: " when the search returned named items and "Results" otherwise.
        /// </summary>
        private string resultsHeader = "Results";
        public string ResultsHeader
        {
            get
            {
                return resultsHeader;
            }

            set
            {
                if (value != resultsHeader)
                {
                    resultsHeader = value;
                    NotifyPropertyChanged("ResultsHeader");
                }
            }
        }

        private string progressText = string.Empty;
        public string ProgressText
        {
            get
            {
                return progressText;
            }

            set
            {
                if (value != progressText)
                {
                    progressText = value;
                    NotifyPropertyChanged("ProgressText");
                }
            }
        }

        /// <summary>
        /// ProgressValue and ProgressMaxValue drive the copy progress bar; the maximum is the
        /// shortlist count at the start of CopyResults.
        /// </summary>
        private int progressValue;
        public int ProgressValue
        {
            get
            {
                return progressValue;
            }

            set
            {
                if (value != progressValue)
                {
                    progressValue = value;
                    NotifyPropertyChanged("ProgressValue");
                }
            }
        }

        private int progressMaxValue;
        public int ProgressMaxValue
        {
            get
            {
                return progressMaxValue;
            }

            set
            {
                if (value != progressMaxValue)
                {
                    progressMaxValue = value;
                    NotifyPropertyChanged("ProgressMaxValue");
                }
            }
        }

        /// <summary>
        /// A plain list raises no change events, so CopyResults assigns a new list instead of
        /// adding to this one, which lets the setter notify the view.
        /// </summary>
        private List<string> errorList = new List<string>();
        public List<string> ErrorList
        {
            get
            {
                return errorList;
            }

            set
            {
                errorList = value;
                NotifyPropertyChanged("ErrorList");
            }
        }

        /// <summary>
        /// CopyResults shows "Cancel" while copying and "Close" once the loop has finished.
        /// </summary>
        private string cancelCloseButtonText = "Cancel";
        public string CancelCloseButtonText
        {
            get
            {
                return cancelCloseButtonText;
            }

            set
            {
                cancelCloseButtonText = value;
                NotifyPropertyChanged("CancelCloseButtonText");
            }
        }

        /// <summary>
        /// Text shown when the results list is empty. Assigning a non-empty result set clears it,
        /// and ResetCriteria restores this starting text.
        /// </summary>
        private string resultsDefaultText = "Select some criteria to begin searching";
        public string ResultsDefaultText
        {
            get
            {
                return resultsDefaultText;
            }

            set
            {

                resultsDefaultText = value;
                NotifyPropertyChanged("ResultsDefaultText");

            }
        }

        private string shortlistDefaultText = "Build your shortlist from the search results window";
        public string ShortlistDefaultText
        {
            get
            {
                return shortlistDefaultText;
            }

            set
            {

                shortlistDefaultText = value;
                NotifyPropertyChanged("ShortlistDefaultText");

            }
        }

        /// <summary>
        /// Filter lists returned by the server with the placeholders added by AddDefaults. It stays
        /// null until sign-in loads it, and ResetCriteria, RefreshAdvancedFilterStatus and
        /// SetRoomDatasheets check for that.
        /// </summary>
        private FullSearch fullSearch;
        public FullSearch FullSearch
        {
            get { return fullSearch; }

            set
            {
                if (value != fullSearch)
                {
                    fullSearch = value;
                    NotifyPropertyChanged("FullSearch");
                }
            }
        }

        private ClassificationPrimary selectedPrimaryClass;
        public ClassificationPrimary SelectedPrimaryClass
        {
            get
            {
                return selectedPrimaryClass;
            }
            // Order matters: the filter status is refreshed and the view told before
            // SetSecondaries rebuilds the secondary list, which selects its placeholder and so
            // rebuilds the tertiary list as well.
            set
            {
                if (value != selectedPrimaryClass)
                {
                    selectedPrimaryClass = value;
                    RefreshAdvancedFilterStatus();
                    NotifyPropertyChanged("SelectedPrimaryClass");
                    SetSecondaries();
                }
            }
        }

        private ClassificationSecondary selectedSecondaryClass;
        public ClassificationSecondary SelectedSecondaryClass
        {
            get
            {
                return selectedSecondaryClass;
            }
            // Changing the secondary rebuilds the tertiary list and resets its selection to the
            // placeholder; it does not touch AdvancedFilterStatus.
            set
            {
                if (value != selectedSecondaryClass)
                {
                    selectedSecondaryClass = value;
                    NotifyPropertyChanged("SelectedSecondaryClass");
                    SetTertiaries();
                }
            }
        }

        private ObservableCollection<ClassificationSecondary> secondaryClasses = new ObservableCollection<ClassificationSecondary>();
        public ObservableCollection<ClassificationSecondary> SecondaryClasses
        {
            get
            {
                return secondaryClasses;
            }
            set
            {
                if (value != secondaryClasses)
                {
                    secondaryClasses = value;
                    NotifyPropertyChanged("SecondaryClasses");
                }
            }
        }

        private ClassificationTertiary selectedTertiaryClass;
        public ClassificationTertiary SelectedTertiaryClass
        {
            get
            {
                return selectedTertiaryClass;
            }
            set
            {
                if (value != selectedTertiaryClass)
                {
                    selectedTertiaryClass = value;
                    NotifyPropertyChanged("SelectedTertiaryClass");
                }
            }
        }

        private ObservableCollection<ClassificationTertiary> tertiaryClasses = new ObservableCollection<ClassificationTertiary>();
        public ObservableCollection<ClassificationTertiary> TertiaryClasses
        {
            get
            {
                return tertiaryClasses;
            }
            set
            {
                if (value != tertiaryClasses)
                {
                    tertiaryClasses = value;
                    NotifyPropertyChanged("TertiaryClasses");
                }
            }
        }

        private DepartmentCode selectedDepartmentCode;
        public DepartmentCode SelectedDepartmentCode
        {
            get
            {
                return selectedDepartmentCode;
            }
            // Rebuilds Departments; selecting the department placeholder there runs the
            // SelectedDepartment setter, which refreshes the filter status and the room
            // datasheets.
            set
            {
                if (value != selectedDepartmentCode)
                {
                    selectedDepartmentCode = value;
                    NotifyPropertyChanged("SelectedDepartmentCode");
                    SetDepartments();
                }
            }
        }

        private Department selectedDepartment;
        public Department SelectedDepartment
        {
            get
            {
                return selectedDepartment;
            }
            // Refreshes the filter status and the room datasheet list. The placeholder department
            // has a null id, and SetRoomDatasheets then leaves the datasheet list as it was.
            set
            {
                if (value != selectedDepartment)
                {
                    selectedDepartment = value;
                    RefreshAdvancedFilterStatus();
                    NotifyPropertyChanged("SelectedDepartment");
                    SetRoomDatasheets();
                }
            }
        }

        private RoomDatasheet selectedRoomDatasheet;
        public RoomDatasheet SelectedRoomDatasheet
        {
            get
            {
                return selectedRoomDatasheet;
            }
            set
            {
                if (value != selectedRoomDatasheet)
                {
                    selectedRoomDatasheet = value;
                    NotifyPropertyChanged("SelectedRoomDatasheet");
                }
            }
        }

        private ObservableCollection<RoomDatasheet> roomDatasheets = new ObservableCollection<RoomDatasheet>();
        public ObservableCollection<RoomDatasheet> RoomDatasheets
        {
            get
            {
                return roomDatasheets;
            }
            set
            {
                if (value != roomDatasheets)
                {
                    roomDatasheets = value;
                    NotifyPropertyChanged("RoomDatasheets");
                }
            }
        }

        private ObservableCollection<Department> departments = new ObservableCollection<Department>();
        public ObservableCollection<Department> Departments
        {
            get
            {
                return departments;
            }
            set
            {
                if (value != departments)
                {
                    departments = value;
                    NotifyPropertyChanged("Departments");
                }
            }
        }

        private DisciplineType selectedDisciplineType;
        public DisciplineType SelectedDisciplineType
        {
            get
            {
                return selectedDisciplineType;
            }
            // Rebuilds Disciplines with the placeholder selected.
            set
            {
                if (value != selectedDisciplineType)
                {
                    selectedDisciplineType = value;
                    NotifyPropertyChanged("SelectedDisciplineType");
                    SetDisciplines();
                }
            }
        }

        private Discipline selectedDiscipline;
        public Discipline SelectedDiscipline
        {
            get
            {
                return selectedDiscipline;
            }
            set
            {
                if (value != selectedDiscipline)
                {
                    selectedDiscipline = value;
                    NotifyPropertyChanged("SelectedDiscipline");
                }
            }
        }

        private ObservableCollection<Discipline> disciplines = new ObservableCollection<Discipline>();
        public ObservableCollection<Discipline> Disciplines
        {
            get
            {
                return disciplines;
            }
            set
            {
                if (value != disciplines)
                {
                    disciplines = value;
                    NotifyPropertyChanged("Disciplines");
                }
            }
        }

        private Package selectedPackage;
        public Package SelectedPackage
        {
            get
            {
                return selectedPackage;
            }
            // Refreshes the filter status before SetSeries selects the series placeholder, whose
            // setter refreshes it again.
            set
            {
                if (value != selectedPackage)
                {
                    selectedPackage = value;
                    RefreshAdvancedFilterStatus();
                    NotifyPropertyChanged("SelectedPackage");
                    SetSeries();
                }
            }
        }

        private Series selectedSeries;
        public Series SelectedSeries
        {
            get
            {
                return selectedSeries;
            }
            set
            {
                if (value != selectedSeries)
                {
                    selectedSeries = value;
                    RefreshAdvancedFilterStatus();
                    NotifyPropertyChanged("SelectedSeries");
                }
            }
        }

        private ObservableCollection<Series> series = new ObservableCollection<Series>();
        public ObservableCollection<Series> Series
        {
            get
            {
                return series;
            }
            set
            {
                if (value != series)
                {
                    series = value;
                    NotifyPropertyChanged("Series");
                }
            }
        }

        /// <summary>
        /// A blank or whitespace keyword adds no query parameter; ResetCriteria sets it to empty.
        /// </summary>
        private string keyword;
        public string Keyword
        {
            get
            {
                return keyword;
            }
            set
            {
                if (value != keyword)
                {
                    keyword = value;
                    NotifyPropertyChanged("Keyword");
                }
            }
        }

        private Supplier selectedSupplier;
        public Supplier SelectedSupplier
        {
            get
            {
                return selectedSupplier;
            }
            set
            {
                if (value != selectedSupplier)
                {
                    selectedSupplier = value;
                    RefreshAdvancedFilterStatus();
                    NotifyPropertyChanged("SelectedSupplier");
                }
            }
        }

        private Format selectedFormat;
        public Format SelectedFormat
        {
            get
            {
                return selectedFormat;
            }
            set
            {
                if (value != selectedFormat)
                {
                    selectedFormat = value;
                    RefreshAdvancedFilterStatus();
                    NotifyPropertyChanged("SelectedFormat");
                }
            }
        }

        /// <summary>
        /// Starts at construction time and is reset to the current time by ResetCriteria; DoSearch
        /// always sends it, formatted as day, month and four-digit year.
        /// </summary>
        private DateTime selectedDate = DateTime.Now;
        public DateTime SelectedDate
        {
            get
            {
                return selectedDate;
            }
            set
            {
                if (value != selectedDate)
                {
                    selectedDate = value;
                    NotifyPropertyChanged("SelectedDate");
                }
            }
        }

        private Items results = new Items();
        public Items Results
        {
            get
            {
                return results;
            }
            // Besides storing the set, the setter chooses the empty-list text and fills in a
            // placeholder image path for each item whose thumbnail is null, so every row has an
            // image to show.
            set
            {
                if (value != results)
                {
                    results = value;

                    // A null set and an empty one both show "No results found".
                    if (results == null || !results.ItemsList.Any())
                    {
                        ResultsDefaultText = "No results found";
                    }
                    else
                    {
                        ResultsDefaultText = string.Empty;
                    }

                    if (results != null)
                    {
                        foreach (var item in results.ItemsList)

                            if (item.thumbnail == null)
                            {
                                item.thumbnail = "../Assets/Placeholder.png";
                            }
                    }

                    NotifyPropertyChanged("Results");
                }
            }
        }

        private Item selectedResult;
        public Item SelectedResult
        {
            get
            {
                return selectedResult;
            }
            // Selecting a row is how an item joins the shortlist: the selection is used once and
            // then cleared.
            set
            {
                if (value != selectedResult)
                {
                    selectedResult = value;
                    if (selectedResult != null)
                    {
                        if (!selectedResult.isinshortlist)
                        {
                            ShortlistDefaultText = string.Empty;

                            // The item is removed and reinserted at the same index so the
                            // collection raises change events and the row redraws with its new
                            // flag; the indexer assignment just before puts the same object back.
                            var i = Results.ItemsList.IndexOf(selectedResult);
                            var temp = Results.ItemsList[i];

                            temp.isinshortlist = true;

                            Results.ItemsList[i] = temp;
                            Results.ItemsList.RemoveAt(i);
                            Results.ItemsList.Insert(i, temp);

                            // The selected object itself goes into the shortlist, so later changes
                            // to its status show in both lists.
                            Shortlist.ItemsList.Add(selectedResult);
                            NotifyPropertyChanged("Shortlist");
                            NotifyPropertyChanged("Results");
                        }
                        // Clearing the selection re-enters this setter with null, which skips the
                        // block, so the same row can be picked again. An item already in the
                        // shortlist is only deselected.
                        SelectedResult = null;
                    }
                    NotifyPropertyChanged("SelectedResult");
                }
            }
        }

        /// <summary>
        /// Starts with an empty collection so Add, Contains and Clear work before any search.
        /// </summary>
        private Items shortlist = new Items { ItemsList = new ObservableCollection<Item>() };
        public Items Shortlist
        {
            get { return shortlist; }
            set
            {
                if (value != shortlist)
                {
                    shortlist = value;

                    // Only hides the empty-shortlist text; an empty replacement leaves the text as
                    // it was.
                    if (shortlist.ItemsList.Any())
                    {
                        ShortlistDefaultText = string.Empty;
                    }

                    NotifyPropertyChanged("Shortlist");
                }
            }
        }

        #endregion

        /// <summary>
        /// Settings are loaded at construction, so a saved password is in place before the view is
        /// shown.
        /// </summary>
        public MainViewModel()
        {
            LoadSettings();
        }

        /// <summary>
        /// Reads the saved settings into the view model and makes sure the library folders exist,
        /// returning true only when the decrypted saved password is non-blank.
        /// </summary>
        public bool LoadSettings()
        {
            var s = Settings.Default;

            //load image visibility
            ItemImageVisibility = WelnoLin.Properties.Settings.Default.ImageSource == "Item";
            // If ImageSource holds neither value, both image flags end up false.
            CADBlockImageVisibility = WelnoLin.Properties.Settings.Default.ImageSource == "CADBlock";

            if (s.UpgradeRequired)
            {
                //update settings storage after upgrading program
                s.Upgrade();
                s.UpgradeRequired = false;
                s.Save();
            }
            Email = s.UserEmail;
            // The stored password is decrypted with the same key that SignIn uses to encrypt it,
            // so the two calls must stay in step.
            Password = Encryption.DecryptStringAES(s.UserPassword, "ENCRYPTION_KEY_PLACEHOLDER");
            Site = s.UserSite;

            //Ensure files locations are valid; if not prompt user to select some
            if (string.IsNullOrWhiteSpace(s.LocalLibrary) || string.IsNullOrWhiteSpace(s.SearchResults))
            {
                FirstRun();
            }
            else
            {
                try
                {
                    // CreateDirectory does nothing for a folder that already exists, so only
                    // missing ones are made; a failure is shown to the user but does not stop
                    // loading.
                    Directory.CreateDirectory(s.LocalLibrary);
                    Directory.CreateDirectory(s.SearchResults);
                }
                catch (Exception ex)
                {
                    ShowMessageBox("Error accessing library folders:" + Environment.NewLine + ex.Message);
                }
            }

            //return whether a password was saved
            return !string.IsNullOrWhiteSpace(Password);
        }

        /// <summary>
        /// Opens the settings panel through the shared SettingsViewModel instance so the user can
        /// choose the library and results folders.
        /// </summary>
        private void FirstRun()
        {
            SimpleIoc.Default.GetInstance<SettingsViewModel>().SettingsVisibility = true;
        }

        /// <summary>
        /// On success, saves or clears the credentials, creates the images folder, loads the filter
        /// lists and resets every selection. On failure, DoSignIn has already set the status text
        /// and shown the login form.
        /// </summary>
        private async Task SignIn()
        {
            IsLoggingIn = true;

            // A blank site falls back to a built-in default for this attempt only; the value saved
            // below is still the typed Site.
            var siteToSignIn = string.IsNullOrWhiteSpace(Site) ? "http://demo.sitehost.example/" : Site;

            bool signedIn = await DoSignIn(Email, Password, siteToSignIn);

            if (signedIn)
            {
                if (RememberIsChecked)
                {
                    // The typed Site is stored, not siteToSignIn, so a blank site is saved as
                    // blank.
                    Settings.Default.UserEmail = Email;
                    Settings.Default.UserPassword = Encryption.EncryptStringAES(Password, "ENCRYPTION_KEY_PLACEHOLDER");
                    Settings.Default.UserSite = Site;
                }
                else
                {
                    Settings.Default.UserEmail = string.Empty;
                    Settings.Default.UserPassword = string.Empty;
                    Settings.Default.UserSite = string.Empty;
                }

                // Persists either the new values or the cleared ones.
                Settings.Default.Save();

                // Needs Settings.Default.SearchResults to be set; LoadSettings sends the user to
                // the settings panel when it is blank.
                CreateImagesDirectory();

                //get the lists for search filters
                FullSearch = AddDefaults(await ICONAPI.GetFullSearch());
                // ResetCriteria needs the placeholders that AddDefaults put at index 0. If the
                // server returned null, FullSearch stays null and ResetCriteria does nothing.
                ResetCriteria();

                IsLoggingIn = false;
                LoginVisibility = false;
                SignInStatusText = "";
            }

            // Runs on both paths, so the busy indicator always stops.
            IsLoggingIn = false;
        }

        /// <summary>
        /// Tries each candidate address from getDomainsList in order and stops at the first one
        /// that replies without an exception, whether the credentials were accepted or not.
        /// </summary>
        private async Task<bool> DoSignIn(string username, string passwordToUse, string siteToUse)
        {
            IsUnauthorised = false;
            SignInStart = DateTime.Now;
            var signedIn = false;

            SignInStatusText = "Signing in...";

            var candidateSites = getDomainsList(siteToUse);

            // Candidates that are not well-formed URI strings are skipped without a request.
            foreach (var site in candidateSites.Where(u => Uri.IsWellFormedUriString(u, UriKind.RelativeOrAbsolute)))
            {
                try
                {
                    Queries.SetUris(site);

                    signedIn = await ICONAPI.SignIn(username, passwordToUse);
                    if (!signedIn)
                    {
                        IsLoggingIn = false;
                        SignInStatusText = "Sign in failed. Please check your Username and Password and try again.";
                        
                    }
                    // Breaks after any reply that did not throw, so a rejected password is not
                    // tried again on the other candidates.
                    break;
                }
                catch (HttpRequestException)
                { }
                catch (FormatException)
                { }
                catch (HttpException ex)
                {
                    // Transport and format failures fall through to the next candidate. A failure
                    // reported as "403" marks the user as unauthorised, but with no break the loop
                    // still tries the remaining candidates.
                    if (ex.Message == "403")
                    {
                        IsUnauthorised = true;

                        SignInStatusText = "Sign in failed.";

                        // If CurrentSite is null, the ?. yields null, which string concatenation
                        // treats as empty, leaving only the relative page.
                        FeedbackFormUrl = Queries.CurrentSite?.ToString() + "feedback.asp?URL=AccessForAutoCAD";
                        IsLoggingIn = false;
                    }
                }
                catch
                { }
            }

            // Keeps each attempt visible for at least a second: an attempt that ends after 0.3
            // seconds waits a further full second, about 1.3 seconds in all.
            if ((DateTime.Now - SignInStart).TotalSeconds < 1)
                await Task.Delay(1000);

            if (!signedIn)
            {
                LoginVisibility = true;
                // A specific message set in the loop is kept; only an empty or still in-progress
                // status is replaced by the connection hint.
                if (SignInStatusText == string.Empty || SignInStatusText == "Signing in...")
                {
                    SignInStatusText = "Sign in failed. Please check the Site and ensure you have an active internet connection.";
                }
                return false;
            }

            // App.IsSignedIn is set only here, after a candidate has accepted the credentials.
            App.IsSignedIn = true;

            return true;
        }

        private void CreateImagesDirectory()
        {
            Directory.CreateDirectory(GetImagesDirectory());
        }

        private string GetImagesDirectory()
        {
            return Path.Combine(Settings.Default.SearchResults, "images",
                string.Join("_", site.Split(Path.GetInvalidFileNameChars())));
        }

        private static List<string> getDomainsList(string userString)
        {
            var userEnteredURLs = new List<string>();

            // The argument must not be null; SignIn substitutes a default for null or blank input.
            var testString = userString.Trim();

            if (!testString.EndsWith("/"))
                testString += "/";

            userEnteredURLs.Add(TrimProtocol(testString));

            // Plain HTTP is tried only when the user typed it, so a failed HTTPS sign-in never falls back to it.
            var plainHttpAsked = testString.StartsWith("http://");
            testString = TrimProtocol(testString);

            userEnteredURLs.Add("https://www." + testString);
            userEnteredURLs.Add("https://" + testString);
            userEnteredURLs.Add("www." + testString);
            if (plainHttpAsked)
            {
                userEnteredURLs.Add("http://" + testString);
                userEnteredURLs.Add("http://www." + testString);
            }

            return userEnteredURLs;
        }

        private static string TrimProtocol(string trimmed)
        {
            if (trimmed.StartsWith("http://"))
            {
                trimmed = trimmed.Substring(7);
            }
            if (trimmed.StartsWith("https://"))
            {
                trimmed = trimmed.Substring(8);
            }
            if (trimmed.StartsWith("www."))
            {
                trimmed = trimmed.Substring(4);
            }

            return trimmed;
        }

        /// <summary>
        /// Inserts a placeholder named Resources.DefaultDropdownText at index 0 of every server
        /// list and of the child collections. That entry is what ResetCriteria selects, what
        /// RefreshAdvancedFilterStatus compares against and what DoSearch ignores. Null input is
        /// returned unchanged.
        /// </summary>
        private FullSearch AddDefaults(FullSearch result)
        {
            if (result != null)
            {
                result.SupplierSection.suppliers.Insert(0, new Supplier { name = Resources.DefaultDropdownText });
                result.DepartmentSection.departmentcode.Insert(0, new DepartmentCode { name = Resources.DefaultDropdownText });
                result.DisciplineSection.disciplinetypes.Insert(0, new DisciplineType { name = Resources.DefaultDropdownText });
                result.Classifications.primary.Insert(0, new ClassificationPrimary { name = Resources.DefaultDropdownText });
                result.PackageSection.packages.Insert(0, new Package { name = Resources.DefaultDropdownText });
                result.FormatsSection.formats.Insert(0, new Format { name = Resources.DefaultDropdownText });
                // FileTypeSection gets a placeholder too, which SelectAllFileTypes treats as the
                // select-all entry.
                result.FileTypeSection.Insert(0, new FileType { name = Resources.DefaultDropdownText });

                Departments.Insert(0, new Department { name = Resources.DefaultDropdownText });
                Series.Insert(0, new Series { name = Resources.DefaultDropdownText });
                Disciplines.Insert(0, new Discipline { name = Resources.DefaultDropdownText });
                SecondaryClasses.Insert(0, new ClassificationSecondary { name = Resources.DefaultDropdownText });
                TertiaryClasses.Insert(0, new ClassificationTertiary { name = Resources.DefaultDropdownText });
            }

            return result;
        }

        /// <summary>
        /// Empties the results and the child dropdown collections, so the next sign-in's
        /// AddDefaults starts each of them with a single placeholder.
        /// </summary>
        public void SignOutCleanUp()
        {
            if (Results != null)
            {
                Results.ItemsList.Clear();
            }
            Departments.Clear();
            Series.Clear();
            Disciplines.Clear();
            SecondaryClasses.Clear();
            TertiaryClasses.Clear();
        }

        /// <summary>
        /// Builds the search query from every selection that is set and is not the placeholder,
        /// fetches the items under a fresh cancellation token, drops unnamed items, and passes the
        /// rest through CheckFileStatus into Results.
        /// </summary>
        private async Task DoSearch()
        {
            ProgressText = "Searching...";
            ProgressVisibility = true;
            // AddQuery is used as returning a new query, so each result is assigned back.
            var getSearchResults = Queries.FullSearch;

            if (!string.IsNullOrWhiteSpace(Keyword))
            {
                getSearchResults = getSearchResults.AddQuery("Keyword", Keyword);
            }

            if (SelectedSupplier != null && SelectedSupplier.name != Resources.DefaultDropdownText)
            {
                getSearchResults = getSearchResults.AddQuery("SupplierID", SelectedSupplier.id);
            }

            // The placeholder department has a null id, so this adds DepartmentID only for a real
            // department.
            if (SelectedDepartment.id != null)
            {
                getSearchResults = getSearchResults.AddQuery("DepartmentID", SelectedDepartment.id);
            }

            if (SelectedRoomDatasheet != null && SelectedRoomDatasheet.name != Resources.DefaultDropdownText)
            {
                getSearchResults = getSearchResults.AddQuery("RoomdDatasheetId", SelectedRoomDatasheet.itemid);
            }

            // When a department code is chosen, the chosen department's id is sent if there is
            // one, otherwise the code's id.
            if (SelectedDepartmentCode != null && SelectedDepartmentCode.name != Resources.DefaultDropdownText)
            {
                if (SelectedDepartment != null && SelectedDepartment.name != Resources.DefaultDropdownText)
                {
                    getSearchResults = getSearchResults.AddQuery("DepartmentID", SelectedDepartment.id);
                }
                else
                {
                    getSearchResults = getSearchResults.AddQuery("DepartmentCodeID", SelectedDepartmentCode.id);
                }
            }

            // For discipline and package only one id is sent: the child's when a child is chosen,
            // otherwise the parent's.
            if (SelectedDisciplineType != null && SelectedDisciplineType.name != Resources.DefaultDropdownText)
            {
                if (SelectedDiscipline != null && SelectedDiscipline.name != Resources.DefaultDropdownText)
                {
                    getSearchResults = getSearchResults.AddQuery("SubjectID", SelectedDiscipline.id);
                }
                else
                {
                    getSearchResults = getSearchResults.AddQuery("DisciplineID", SelectedDisciplineType.id);
                }
            }

            // Classification works differently: each chosen level adds its own parameter, and a
            // lower level counts only when the level above it is chosen.
            if (SelectedPrimaryClass != null && SelectedPrimaryClass.name != Resources.DefaultDropdownText)
            {
                getSearchResults = getSearchResults.AddQuery("PrimaryCat", SelectedPrimaryClass.id);
                if (SelectedSecondaryClass != null && SelectedSecondaryClass.name != Resources.DefaultDropdownText)
                {
                    getSearchResults = getSearchResults.AddQuery("SecondaryCat", SelectedSecondaryClass.id);
                    if (SelectedTertiaryClass != null && SelectedTertiaryClass.name != Resources.DefaultDropdownText)
                    {
                        getSearchResults = getSearchResults.AddQuery("TertiaryCat", SelectedTertiaryClass.id);
                    }
                }
            }

            if (SelectedPackage != null && SelectedPackage.name != Resources.DefaultDropdownText)
            {
                if (SelectedSeries != null && SelectedSeries.name != Resources.DefaultDropdownText)
                {
                    getSearchResults = getSearchResults.AddQuery("SeriesID", SelectedSeries.id);
                }
                else
                {
                    getSearchResults = getSearchResults.AddQuery("PackageID", SelectedPackage.id);
                }
            }

            if (SelectedFormat != null && SelectedFormat.name != Resources.DefaultDropdownText)
            {
                getSearchResults = getSearchResults.AddQuery("FormatID", SelectedFormat.id);
            }

            // The date is always sent, whatever else is selected.
            getSearchResults = getSearchResults.AddQuery("Date", SelectedDate.ToString("dd/MM/yyyy"));

            // Assigning through CTS cancels any search or copy still running on the old source.
            CTS = new CancellationTokenSource();
            var result = await ICONAPI.GetAndHandleErrors<Items>(getSearchResults, CTS.Token);
            // A null item list is treated as empty, and items with a blank display name are
            // dropped before the header is chosen.
            if (result != null)
                result.ItemsList = new ObservableCollection<Item>((result.ItemsList ?? Enumerable.Empty<Item>()).Where(x => !string.IsNullOrWhiteSpace(x.displayname)));

            if (result != null && result.ItemsList != null && result.ItemsList.Any())
            {
                ResultsHeader = "Results: ";
            }
            else
            {
                ResultsHeader = "Results";
            }

            // CheckFileStatus also sets ResultsDefaultText, but the Results setter runs after it
            // and has the final say.
            Results = CheckFileStatus(result);
            ProgressVisibility = false;
        }

        /// <summary>
        /// Fetches CAD block images on a separate thread so the window stays responsive. Each image
        /// is cached in the images folder as &lt;cadblockid&gt;(&lt;fileversion&gt;).jpg and
        /// downloaded only when that file is absent.
        /// </summary>
        private void LoadCadImages(Items searchResults)
        {
            string directory = GetImagesDirectory();

            // Captured on the calling thread so each thumbnail path is assigned on that context
            // through Send, which waits until the assignment has run.
            var sc = SynchronizationContext.Current;
            var t = new Thread(() =>
            {
                // Iterates a copy of the list, so changes to the collection during the loop do not
                // break the enumeration.
                foreach (Item item in searchResults.ItemsList.ToList())
                {
                    string imageUrl = item.cadblockimage;

                    string filename = item.cadblockid + "(" + item.fileversion.ToString() + ").jpg";

                    // The visibility field is read for each item, so switching back to item images
                    // stops further thumbnails being set. The containment check keeps a file name
                    // built from server values inside the images folder.
                    if (!string.IsNullOrWhiteSpace(item.cadblockimage) && cadBlockImageVisibility
                        && IsInsideFolder(directory, Path.Combine(directory, filename)))
                    {
                        if (!File.Exists(Path.Combine(directory, filename)))
                        {
                            FileHandler.DownloadImage(imageUrl, directory, filename);
                        }

                        sc.Send((p) =>
                        {
                            item.cadBlockThumbnail = (string)p;
                        }, Path.Combine(directory, filename));
                    }
                }
            });

            t.Start();
        }

        /// <summary>
        /// The matching result row is found by full file name instead of by reference, since the
        /// shortlist may hold objects from an earlier search; only the first flagged match is reset
        /// and redrawn.
        /// </summary>
        private void RemoveFromShortlist(Item item)
        {
            if (Shortlist.ItemsList.Contains(item))
            {
                Shortlist.ItemsList.Remove(item);
                var result =
                    Results?.ItemsList.Where(x => x.isinshortlist && x.fullfilename == item.fullfilename).FirstOrDefault();
                if (result != null)
                {
                    result.isinshortlist = false;

                    var i = Results.ItemsList.IndexOf(result);

                    Results.ItemsList.RemoveAt(i);
                    Results.ItemsList.Insert(i, result);
                }
            }
        }

        /// <summary>
        /// Every result row is removed and reinserted, flagged or not, so the view redraws each
        /// one.
        /// </summary>
        public void ClearShortlist()
        {
            Shortlist.ItemsList.Clear();
            if (Results != null)
            {
                for (var i = 0; i < Results.ItemsList.Count; i++)
                {
                    var temp = Results.ItemsList[i];
                    if (temp.isinshortlist)
                        temp.isinshortlist = false;
                    Results.ItemsList.RemoveAt(i);
                    Results.ItemsList.Insert(i, temp);
                }
            }
        }

        /// <summary>
        /// Order matters: setting each parent selection rebuilds its child collection with a
        /// placeholder at index 0, so the later reads of Departments[0], Series[0] and the rest
        /// pick up those fresh collections. Does nothing until FullSearch is loaded.
        /// </summary>
        public void ResetCriteria()
        {
            if (FullSearch != null)
            {
                Keyword = string.Empty;
                SelectedSupplier = FullSearch.SupplierSection.suppliers[0];
                SelectedDepartmentCode = FullSearch.DepartmentSection.departmentcode[0];
                SelectedDisciplineType = FullSearch.DisciplineSection.disciplinetypes[0];
                SelectedPrimaryClass = FullSearch.Classifications.primary[0];
                SelectedPackage = FullSearch.PackageSection.packages[0];
                SelectedFormat = FullSearch.FormatsSection.formats[0];
                SelectedDepartment = Departments[0];
                SelectedSeries = Series[0];
                SelectedDiscipline = Disciplines[0];
                SelectedSecondaryClass = SecondaryClasses[0];
                SelectedTertiaryClass = TertiaryClasses[0];
                SelectedDate = DateTime.Now;
                if (Results != null)
                {
                    Results.ItemsList.Clear();
                    ResultsDefaultText = "Select some criteria to begin searching";
                }
            }
        }

        /// <summary>
        /// Marks each item with its shortlist flag and one of three statuses: Current when
        /// LocalLibrary\classification\fullfilename exists, NeedsUpdate when some other file in the
        /// library starts with filenametrim, and NewFile otherwise. A null set is returned as is.
        /// </summary>
        private Items CheckFileStatus(Items files)
        {
            if (files == null)
            {
                return files;
            }
            if (files.ItemsList.Any() == false)
            {
                ResultsDefaultText = "No results found";
                return files;
            }

            ResultsDefaultText = string.Empty;
            var localDir = Settings.Default.LocalLibrary;
            var resultsDir = Settings.Default.SearchResults;

            foreach (var file in files.ItemsList)
            {
                var fileName = file.fullfilename;
                // The flag is set true on a name match and set false only while the loop passes
                // other entries, so with an empty shortlist the flag stays as the server sent it.
                foreach (var item in Shortlist.ItemsList)
                {
                    if (item.fullfilename == fileName)
                    {
                        file.isinshortlist = true;
                        break;
                    }
                    else
                    {
                        file.isinshortlist = false;
                    }
                }

                if (File.Exists(Path.Combine(Path.Combine(localDir, file.classification), fileName)))

                {
                    file.status = FileStatus.Current;
                }
                else
                {
                    if (FileOutOfDate(file.filenametrim))
                    {
                        file.status = FileStatus.NeedsUpdate;
                    }
                    else
                    {
                        file.status = FileStatus.NewFile;
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// Scans the whole library tree for a file whose name starts with the given text, so "abc"
        /// also matches "abc1". Any error while listing, such as a missing library folder, counts
        /// as out of date.
        /// </summary>
        private bool FileOutOfDate(string localFileName)
        {
            var localDir = Settings.Default.LocalLibrary;
            try
            {
                var allFiles = Directory.EnumerateFiles(localDir, "*", SearchOption.AllDirectories)
                    .Select(Path.GetFileName);
                foreach (var file in allFiles)
                {
                    if (file != null && file.StartsWith(localFileName))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empties the top level of the search results folder. For each shortlisted item it
        /// downloads the file into LocalLibrary\classification when the status is NewFile or
        /// NeedsUpdate, then copies it from there to the search results folder under item.filename,
        /// overwriting any file of that name. An empty shortlist does nothing.
        /// </summary>
        private async Task CopyResults()
        {

            if (Shortlist.ItemsList.Count() > 0)
            {
                var progressString = new StringBuilder("Copying ");

                if (Shortlist.ItemsList.Count() == 1)
                {
                    progressString.Append("1 file...");
                }
                else
                {
                    progressString.Append(Shortlist.ItemsList.Count());
                    progressString.Append(" files...");
                }

                ProgressValue = 0;
                ProgressMaxValue = Shortlist.ItemsList.Count();

                ProgressText = progressString.ToString();
                ProgressVisibility = true;
                IndeterminateProgressVisibility = true;
                ErrorList = new List<string>();
                CancelCloseButtonText = "Cancel";

                var localLibrary = Settings.Default.LocalLibrary;
                var searchResults = Settings.Default.SearchResults;

                // Only files directly in the folder are deleted; subfolders and their contents
                // stay.
                foreach (FileInfo file in new DirectoryInfo(searchResults).GetFiles())
                {
                    file.Delete();
                }

                var fileDownloadErrors = new List<string>();
                var copyError = false;
                var filesCopied = 0;

                // A fresh source cancels any running search. The loop checks it before each item,
                // and its token is passed to each download.
                CTS = new CancellationTokenSource();

                for (var index = 0; index < Shortlist.ItemsList.Count; index++)
                {
                    if (CTS.IsCancellationRequested)
                        break;
                    var item = Shortlist.ItemsList[index];
                    var fullFileName = item.fullfilename;
                    var subPath = Path.Combine(localLibrary, item.classification);
                    var srcPath = Path.Combine(subPath, fullFileName);
                    var destPath = Path.Combine(searchResults, item.filename);

                    // Both paths are built from server values, so an item whose source or
                    // destination would fall outside its folder is recorded as a download error
                    // and skipped.
                    if (!IsInsideFolder(localLibrary, srcPath) || !IsInsideFolder(searchResults, destPath))
                    {
                        fileDownloadErrors.Add(item.displayname);
                        continue;
                    }

                    if (item.status == FileStatus.NewFile || item.status == FileStatus.NeedsUpdate)
                    {

                        Directory.CreateDirectory(subPath);
                        try
                        {
                            await FileHandler.DownloadFile(item.filelocation, subPath, fullFileName, cts.Token);

                            item.status = FileStatus.Current;

                            // Removing and reinserting at the same index makes both lists redraw
                            // with the new status. The shortlist count does not change, so the
                            // loop index stays valid.
                            Shortlist.ItemsList.RemoveAt(index);
                            Shortlist.ItemsList.Insert(index, item);

                            if (Results != null && Results.ItemsList.Contains(item))
                            {
                                var i = Results.ItemsList.IndexOf(item);
                                var temp = Results.ItemsList[i];
                                temp.status = FileStatus.Current;
                                Results.ItemsList.RemoveAt(i);
                                Results.ItemsList.Insert(i, temp);
                            }
                        }
                        catch (Exception)
                        {
                            // A failed download skips the copy and the progress step for that
                            // item.
                            fileDownloadErrors.Add(item.displayname);
                            continue;
                        }
                    }

                    Directory.CreateDirectory(searchResults);

                    try
                    {
                        // Copies from the library path even for items already Current, so a file
                        // that exists locally is copied without being downloaded.
                        File.Copy(srcPath, destPath, true);
                        filesCopied++;
                    }
                    catch (Exception)
                    {
                        copyError = true;
                    }

                    // Skipped items do not advance the bar, which is why it is forced to the
                    // maximum after the loop.
                    ProgressValue++;
                }

                ProgressValue = ProgressMaxValue;
                IndeterminateProgressVisibility = false;
                CancelCloseButtonText = "Close";

                // With three shortlisted items, one failed download and two copies, the text reads
                // "Successfully copied 2 files", a new line, then "Failed to download 1 file:",
                // and ErrorList holds the failed item's display name.
                var result = new StringBuilder("Successfully copied ");
                if (filesCopied == 1)
                {
                    result.Append("1 file");
                }
                else
                {
                    result.Append(filesCopied);
                    result.Append(" files");
                }

                result.Append(Environment.NewLine);

                if (fileDownloadErrors.Any())
                {
                    // A copy failure replaces the success count with a fixed message, but the
                    // download failure count is still appended after it.
                    if (copyError)
                    {
                        ProgressText = "Failed to copy files. Please ensure your Search Results folder exists and has write permissions.";
                    }
                    else //Download error(s)
                    {
                        ProgressText = result.ToString();
                    }

                    var downloadError = new StringBuilder("Failed to download ");
                    downloadError.Append(fileDownloadErrors.Count);
                    if (fileDownloadErrors.Count == 1)
                    {
                        downloadError.Append(" file:");
                    }
                    else
                    {
                        downloadError.Append(" files:");
                    }

                    ErrorList = fileDownloadErrors;

                    // The StringBuilder is appended as its string content.
                    ProgressText += downloadError;
                }
                else
                {
                    if (copyError)
                    {
                        ProgressText = "Failed to copy files. Please ensure your Search Results folder exists and has write permissions.";
                    }
                    else
                    {
                        ProgressText = result.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Resolves both paths to full form and checks that the path starts with the base plus a
        /// trailing separator, ignoring case. With base C:\Lib, C:\Lib\a passes, C:\Library\a fails
        /// because of the separator, C:\Lib\..\x resolves to C:\x and fails, and the base itself
        /// fails. A blank base means the current directory, and any error resolving a path returns
        /// false.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            try
            {
                var root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    root += Path.DirectorySeparatorChar;
                var full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens Explorer on the search results folder, quoted so a path with spaces stays one
        /// argument.
        /// </summary>
        private void ShowLocalFolder()
        {
            Process.Start("explorer.exe", "\"" + Settings.Default.SearchResults + "\"");
        }

        /// <summary>
        /// Only the placeholder entry acts as a select-all box: its checked state is copied to
        /// every file type, itself included. Toggling any other entry does nothing here.
        /// </summary>
        private void SelectAllFileTypes(FileType type)
        {
            if (type.name == Resources.DefaultDropdownText)
            {
                foreach (var filetype in FullSearch.FileTypeSection)
                {
                    if (type.ischecked)
                    {
                        filetype.ischecked = true;
                    }
                    else
                    {
                        filetype.ischecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Adds each result not yet flagged to the shortlist and flags it, then removes and
        /// reinserts every row so the view redraws. Rows that are already flagged are not added
        /// twice.
        /// </summary>
        private void SelectAllResults()
        {
            if (Results != null)
            {
                if (Results.ItemsList.Any())
                {
                    ShortlistDefaultText = string.Empty;
                    for (var i = 0; i < Results.ItemsList.Count(); i++)
                    {
                        var temp = Results.ItemsList[i];
                        if (!temp.isinshortlist)
                        {
                            Shortlist.ItemsList.Add(Results.ItemsList[i]);

                            temp.isinshortlist = true;
                        }
                        Results.ItemsList.RemoveAt(i);
                        Results.ItemsList.Insert(i, temp);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new collection from the primary's secondaries with the placeholder first, and
        /// selects that placeholder before publishing the collection, which also rebuilds the
        /// tertiary list. With no primary, or no secondaries, the existing collection is reduced to
        /// the placeholder alone.
        /// </summary>
        private void SetSecondaries()
        {
            if (SelectedPrimaryClass != null && SelectedPrimaryClass.secondary != null)
            {
                var tempObservableCollection = new ObservableCollection<ClassificationSecondary>();
                foreach (var item in SelectedPrimaryClass.secondary)
                {
                    tempObservableCollection.Add(item);
                }
                tempObservableCollection.Insert(0, new ClassificationSecondary { name = Resources.DefaultDropdownText });
                SelectedSecondaryClass = tempObservableCollection[0];
                SecondaryClasses = tempObservableCollection;
            }
            else
            {
                SecondaryClasses.Clear();
                SecondaryClasses.Add(new ClassificationSecondary { name = Resources.DefaultDropdownText });
                SelectedSecondaryClass = SecondaryClasses[0];
            }
        }

        /// <summary>
        /// Same pattern one level down: the placeholder comes first and is selected, and a missing
        /// secondary or tertiary list leaves only the placeholder.
        /// </summary>
        private void SetTertiaries()
        {
            if (SelectedSecondaryClass != null && SelectedSecondaryClass.tertiary != null)
            {
                var tempObservableCollection = new ObservableCollection<ClassificationTertiary>();
                foreach (var item in SelectedSecondaryClass.tertiary)
                {
                    tempObservableCollection.Add(item);
                }
                tempObservableCollection.Insert(0, new ClassificationTertiary { name = Resources.DefaultDropdownText });
                SelectedTertiaryClass = tempObservableCollection[0];
                TertiaryClasses = tempObservableCollection;
            }
            else
            {
                TertiaryClasses.Clear();
                TertiaryClasses.Add(new ClassificationTertiary { name = Resources.DefaultDropdownText });
                SelectedTertiaryClass = TertiaryClasses[0];
            }
        }

        /// <summary>
        /// Selecting the new placeholder runs the SelectedDepartment setter, which refreshes the
        /// filter status and the room datasheets before Departments is replaced.
        /// </summary>
        private void SetDepartments()
        {
            if (SelectedDepartmentCode != null && SelectedDepartmentCode.departments != null)
            {
                var tempObservableCollection = new ObservableCollection<Department>();
                foreach (var item in SelectedDepartmentCode.departments)
                {
                    tempObservableCollection.Add(item);
                }

                tempObservableCollection.Insert(0, new Department { name = Resources.DefaultDropdownText });
                SelectedDepartment = tempObservableCollection[0];
                Departments = tempObservableCollection;
            }
            else
            {
                Departments.Clear();
                Departments.Add(new Department { name = Resources.DefaultDropdownText });
                SelectedDepartment = Departments[0];
            }
        }

        /// <summary>
        /// Lists the room datasheets whose departmentid equals the selected department's id, with
        /// the placeholder first. For the placeholder department's null id the method returns early
        /// and keeps the previous list and selection; without FullSearch nothing changes.
        /// </summary>
        private void SetRoomDatasheets()
        {
            if (FullSearch != null)
            {
                if (SelectedDepartment != null && FullSearch.DepartmentSection.roomdatasheets != null)
                {
                    if (SelectedDepartment.id == null)
                    {
                        return;
                    }

                    var tempObservableCollection = new ObservableCollection<RoomDatasheet>();

                    foreach (var item in FullSearch.DepartmentSection.roomdatasheets.Where(r => r.departmentid == SelectedDepartment.id))
                    {
                        tempObservableCollection.Add(item);
                    }

                    tempObservableCollection.Insert(0, new RoomDatasheet { name = Resources.DefaultDropdownText });
                    SelectedRoomDatasheet = tempObservableCollection[0];
                    RoomDatasheets = tempObservableCollection;
                }
                else
                {
                    RoomDatasheets.Clear();
                    RoomDatasheets.Add(new RoomDatasheet { name = Resources.DefaultDropdownText });
                    SelectedRoomDatasheet = RoomDatasheets[0];
                }
            }
        }

        /// <summary>
        /// Same pattern as SetSecondaries, driven by the selected discipline type.
        /// </summary>
        private void SetDisciplines()
        {
            if (SelectedDisciplineType != null && SelectedDisciplineType.disciplines != null)
            {
                var tempObservableCollection = new ObservableCollection<Discipline>();
                foreach (var item in SelectedDisciplineType.disciplines)
                {
                    tempObservableCollection.Add(item);
                }
                tempObservableCollection.Insert(0, new Discipline { name = Resources.DefaultDropdownText });
                SelectedDiscipline = tempObservableCollection[0];
                Disciplines = tempObservableCollection;
            }
            else
            {
                Disciplines.Clear();
                Disciplines.Add(new Discipline { name = Resources.DefaultDropdownText });
                SelectedDiscipline = Disciplines[0];
            }
        }

        /// <summary>
        /// Same pattern, driven by the selected package; selecting the series placeholder refreshes
        /// the filter status again.
        /// </summary>
        private void SetSeries()
        {
            if (SelectedPackage != null && SelectedPackage.series != null)
            {
                var tempObservableCollection = new ObservableCollection<Series>();
                foreach (var item in SelectedPackage.series)
                {
                    tempObservableCollection.Add(item);
                }
                tempObservableCollection.Insert(0, new Series { name = Resources.DefaultDropdownText });
                SelectedSeries = tempObservableCollection[0];
                Series = tempObservableCollection;
            }
            else
            {
                Series.Clear();
                Series.Add(new Series { name = Resources.DefaultDropdownText });
                SelectedSeries = Series[0];
            }
        }

        /// <summary>
        /// Cancels the shared source and hides the progress bar at once; the request was started
        /// with this source's token.
        /// </summary>
        private void CancelSearch()
        {
            CTS.Cancel();
            ProgressVisibility = false;
        }

        /// <summary>
        /// The copy loop stops before its next item, and the running download was given this same
        /// token.
        /// </summary>
        private void CancelCopy()
        {
            cts.Cancel();
        }

        /// <summary>
        /// Flips both image flags, saves the choice so LoadSettings restores it at the next start,
        /// and starts the background image load when CAD block images become visible and results
        /// exist.
        /// </summary>
        private void ToggleResultsImage()
        {
            CADBlockImageVisibility = !cadBlockImageVisibility;
            ItemImageVisibility = !itemImageVisibility;

            WelnoLin.Properties.Settings.Default.ImageSource = cadBlockImageVisibility ? "CADBlock" : "Item";
            WelnoLin.Properties.Settings.Default.Save();
            if (cadBlockImageVisibility && results != null)
            {
                LoadCadImages(results);
            }
        }

        private void ToggleExpander()
        {
            ExpanderExpanded = !expanderExpanded;
        }

        /// <summary>
        /// Sets the flag when any of supplier, discipline type, primary class, package, format or
        /// department code differs from the placeholder at index 0 of its list, compared by
        /// reference. Child selections such as department or series are not checked, though their
        /// setters also call this method.
        /// </summary>
        private void RefreshAdvancedFilterStatus()
        {
            if (FullSearch == null)
            {
                AdvancedFilterStatus = false;
            }
            else
            {
                if (SelectedSupplier != FullSearch.SupplierSection.suppliers[0])
                {
                    AdvancedFilterStatus = true;
                }
                else if (SelectedDisciplineType != FullSearch.DisciplineSection.disciplinetypes[0])
                {
                    AdvancedFilterStatus = true;
                }
                else if (SelectedPrimaryClass != FullSearch.Classifications.primary[0])
                {
                    AdvancedFilterStatus = true;
                }
                else if (SelectedPackage != FullSearch.PackageSection.packages[0])
                {
                    AdvancedFilterStatus = true;
                }
                else if (SelectedFormat != FullSearch.FormatsSection.formats[0])
                {
                    AdvancedFilterStatus = true;
                }
                else if (SelectedDepartmentCode != FullSearch.DepartmentSection.departmentcode[0])
                {
                    AdvancedFilterStatus = true;
                }
                else
                {
                    AdvancedFilterStatus = false;
                }
            }
        }
    }
}
