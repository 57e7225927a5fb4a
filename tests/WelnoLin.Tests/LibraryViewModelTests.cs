using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using WelnoLin.Model;
using WelnoLin.ViewModel;
using WelnoLin.Web;
using Xunit;

namespace WelnoLin.Tests
{
    public class LibraryViewModelTests
    {
        private readonly string library = Site.TempFolder();
        private readonly string results = Site.TempFolder();

        public LibraryViewModelTests()
        {
            SettingsViewModel settings = new ViewModelLocator().Settings;
            settings.LocalLibraryText = library;
            settings.SearchResultsText = results;
            // A SettingsViewModel built later reads saved values back, as the last test shows.
            // Settings therefore outlive a test, and the constructor saves them anew every time.
            settings.SaveCommand.Execute(null);
            // The library holds CHAIR-01 as it is and an older copy of CHAIR-02.
            Directory.CreateDirectory(Path.Combine(library, "Furniture"));
            File.WriteAllText(Path.Combine(library, "Furniture", "CHAIR-01.dwg"), "local CHAIR-01");
            // The older copy does not have the catalogue's name CHAIR-02.dwg. The search expects
            // NeedsUpdate for it, and the copy test expects a fresh CHAIR-02.dwg downloaded into
            // this Furniture folder.
            File.WriteAllText(Path.Combine(library, "Furniture", "CHAIR-02 (old).dwg"), "old CHAIR-02");
        }

        /// <summary>Signs in as the window does, picks the Clinical department code and searches for "chair".</summary>
        private static async Task<MainViewModel> SearchClinicalChairs()
        {
            Site.SignIn();
            MainViewModel main = new MainViewModel();
            main.FullSearch = await ICONAPI.GetFullSearch();
            // Single throws unless the options hold exactly one department code named "Clinical".
            main.SelectedDepartmentCode = main.FullSearch.DepartmentSection.departmentcode.Single(c => c.name == "Clinical");
            main.Keyword = "chair";

            main.SearchCommand.Execute(null);
            // WaitUntil polls up to 200 times, 50 ms apart (about 10 s), then fails the test if
            // the flag is still set.
            await Site.WaitUntil(() => !main.ProgressVisibility);
            return main;
        }

        [Fact]
        public async Task ASearchGivesTheMatchingItemsWithTheirFileStatus()
        {
            MainViewModel main = await SearchClinicalChairs();

            // The statuses line up with the seeded library. CHAIR-01 is there under its own name,
            // CHAIR-02 only as the older copy, and CHAIR-03 is absent.
            Assert.Equal(new[] { "CHAIR-01.dwg Current", "CHAIR-02.dwg NeedsUpdate", "CHAIR-03.dwg NewFile" },
                main.Results.ItemsList.Select(i => i.filename + " " + i.status));
            Assert.Equal("Results: ", main.ResultsHeader);
            Assert.Equal(0.1, main.Results.ItemsList[0].filesizedouble);
        }

        [Fact]
        public async Task ASearchSendsThePickedDate()
        {
            MainViewModel main = await SearchClinicalChairs();
            main.SelectedDate = new DateTime(2026, 1, 5);
            // A listener of the test's own takes the search, to read the query sent.
            string address = Site.FreeAddress();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            Queries.SetUris(address);

            main.SearchCommand.Execute(null);
            HttpListenerContext search = await listener.GetContextAsync();
            search.Response.Close();
            listener.Stop();

            // The date goes out day first, with two-digit day and month and a four-digit year.
            Assert.Equal("05/01/2026", search.Request.QueryString["Date"]);
        }

        [Fact]
        public async Task AfterASearchThatGaveNoResultsTheImagesShortlistAndCopyKeepWorking()
        {
            MainViewModel main = await SearchClinicalChairs();
            // All three results are shortlisted before Results is cleared.
            main.SelectAllResultsCommand.Execute(null);
            // As a cancelled search leaves it.
            main.Results = null;
            object crash = null;
            UnhandledExceptionEventHandler record = (sender, e) => crash = e.ExceptionObject;
            AppDomain.CurrentDomain.UnhandledException += record;

            main.CADBlockImageVisibility = false;
            main.ToggleResultsImageCommand.Execute(null);
            main.RemoveItem.Execute(main.Shortlist.ItemsList[0]);
            // After the removal, the copy runs over the two shortlisted items that remain.
            main.CopyCommand.Execute(null);
            // The button reading "Close" marks the end of the copy.
            await Site.WaitUntil(() => main.CancelCloseButtonText == "Close");
            // The images load on a thread of their own, where an exception ends the program.
            AppDomain.CurrentDomain.UnhandledException -= record;

            Assert.Null(crash);
            Assert.True(main.CADBlockImageVisibility);
            Assert.Equal(2, main.Shortlist.ItemsList.Count);
            Assert.Empty(main.ErrorList);
        }

        [Fact]
        public async Task PickingResultsBuildsTheShortlistAndRemovingOrClearingUndoesIt()
        {
            MainViewModel main = await SearchClinicalChairs();
            Item first = main.Results.ItemsList[0];

            main.SelectedResult = first;
            // Picking the same result twice leaves it shortlisted once: a repeat neither adds a
            // duplicate nor takes it out.
            main.SelectedResult = first;
            Assert.Equal(new[] { first }, main.Shortlist.ItemsList);
            Assert.True(first.isinshortlist);

            main.SelectAllResultsCommand.Execute(null);
            // Select all adds only the two items not yet shortlisted, giving 3.
            Assert.Equal(3, main.Shortlist.ItemsList.Count);

            main.RemoveItem.Execute(first);
            Assert.Equal(2, main.Shortlist.ItemsList.Count);
            // Removing an item also clears its isinshortlist flag, which the results list shows.
            Assert.False(first.isinshortlist);

            main.ClearShortlistCommand.Execute(null);
            Assert.Empty(main.Shortlist.ItemsList);
            Assert.DoesNotContain(main.Results.ItemsList, i => i.isinshortlist);
        }

        [Fact]
        public async Task CopyingDownloadsNewFilesAndCopiesTheShortlistToTheSearchResults()
        {
            MainViewModel main = await SearchClinicalChairs();
            main.SelectAllResultsCommand.Execute(null);
            Item missing = main.Shortlist.ItemsList.Single(i => i.filename == "CHAIR-03.dwg");
            missing.filelocation = Site.Address + "files/MISSING.dwg";

            main.CopyCommand.Execute(null);
            await Site.WaitUntil(() => main.CancelCloseButtonText == "Close");

            string downloaded = Path.Combine(library, "Furniture", "CHAIR-02.dwg");
            // CHAIR-02 is downloaded under its catalogue name into the folder that held the older
            // copy, then copied to the results. Its status turns Current afterwards.
            Assert.Equal(File.ReadAllText(Path.Combine(Site.DataFolder, "files", "CHAIR-02.dwg")), File.ReadAllText(downloaded));
            // CHAIR-01 was already current, so the results get the local file, not a download.
            Assert.Equal("local CHAIR-01", File.ReadAllText(Path.Combine(results, "CHAIR-01.dwg")));
            Assert.Equal(File.ReadAllText(downloaded), File.ReadAllText(Path.Combine(results, "CHAIR-02.dwg")));
            Assert.False(File.Exists(Path.Combine(results, "CHAIR-03.dwg")));
            Assert.Equal(new[] { "Bedside chair" }, main.ErrorList);
            Assert.Equal(FileStatus.Current, main.Shortlist.ItemsList.Single(i => i.filename == "CHAIR-02.dwg").status);
        }

        [Fact]
        public void TheSettingsPanelSavesAndCreatesTwoDifferentFolders()
        {
            SettingsViewModel settings = new ViewModelLocator().Settings;
            settings.SettingsVisibility = true;
            string folder = Site.TempFolder();

            settings.LocalLibraryText = Path.Combine(folder, "Library");
            settings.SearchResultsText = Path.Combine(folder, "Results");
            // Saving creates both folders and hides the panel. It also changes the saved settings
            // for later tests, which the constructor's own save covers.
            settings.SaveCommand.Execute(null);

            Assert.True(Directory.Exists(Path.Combine(folder, "Library")));
            Assert.True(Directory.Exists(Path.Combine(folder, "Results")));
            Assert.False(settings.SettingsVisibility);
            SettingsViewModel reloaded = new SettingsViewModel();
            Assert.Equal(Path.Combine(folder, "Library"), reloaded.LocalLibraryText);
            Assert.Equal(Path.Combine(folder, "Results"), reloaded.SearchResultsText);
        }
    }
}
