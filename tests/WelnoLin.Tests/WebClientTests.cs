using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using WelnoLin.Collections;
using WelnoLin.Common;
using WelnoLin.Model;
using WelnoLin.Services;
using WelnoLin.Web;
using Xunit;

namespace WelnoLin.Tests
{
    public class WebClientTests
    {
        [Fact]
        public async Task SignInAcceptsRefusesOrReportsNoAccess()
        {
            // A site that can't be reached throws, and the sign-in then tries the next form of the address.
            Queries.SetUris("http://127.0.0.1:1/");
            await Assert.ThrowsAsync<HttpRequestException>(() => ICONAPI.SignIn("ann@example.com", "ann-pass"));
            // An address without a scheme fails in SetUris itself, before any request.
            Assert.Throws<UriFormatException>(() => Queries.SetUris("www.example.com/"));
            Queries.SetUris(Site.Address);

            Assert.False(await ICONAPI.SignIn("ann@example.com", "wrong"));
            HttpException noAccess = await Assert.ThrowsAsync<HttpException>(() => ICONAPI.SignIn("cat@example.com", "cat-pass"));
            Assert.Equal("403", noAccess.Message);
            Assert.True(await ICONAPI.SignIn("ann@example.com", "ann-pass"));
            Assert.Equal(2, (await ICONAPI.GetAndHandleErrors<ProjectCollection>(Queries.ICONProjectsData, CancellationToken.None)).projects.Count);
        }

        [Fact]
        public async Task ACallWithoutASessionThrowsWithTheStatus()
        {
            // A second site has opened no session, whatever cookie the client holds.
            string other = Site.Start();

            HttpException error = await Assert.ThrowsAsync<HttpException>(() => ICONAPI.GetAndHandleErrors<ProjectCollection>(new Uri(other + "api/projectschedule/projects"), CancellationToken.None));
            Assert.Equal("401", error.Message);
        }

        [Fact]
        public async Task ACancelledCallGivesNoResult()
        {
            Site.SignIn();

            // An already-cancelled token gives null instead of an exception.
            Assert.Null(await ICONAPI.GetAndHandleErrors<Items>(Queries.FullSearch, new CancellationToken(true)));
        }

        [Fact]
        public async Task DownloadFileWritesTheFile()
        {
            Site.SignIn();
            string folder = Site.TempFolder();

            await FileHandler.DownloadFile(Site.Address + "files/DESK-01.dwg", folder, "desk.dwg", CancellationToken.None);

            Assert.Equal(File.ReadAllText(Path.Combine(Site.DataFolder, "files", "DESK-01.dwg")), File.ReadAllText(Path.Combine(folder, "desk.dwg")));
            await Assert.ThrowsAnyAsync<Exception>(() => FileHandler.DownloadFile(Site.Address + "files/NONE.dwg", folder, "none.dwg", CancellationToken.None));
        }

        [Fact]
        public void ExportBlockQuantitiesAnswersTheUnmatchedBlocks()
        {
            DrawingCommandsTests.OpenDrawing();
            Site.SignIn();
            ProjectBlocksCollection blocks = new ProjectBlocksCollection
            {
                projectId = 1,
                data = new List<BlockData> {
                    new BlockData { blockName = "CHAIR-01", departmentId = 1 },
                    new BlockData { blockName = "BED-01", departmentId = 3 }
                }
            };

            UnmatchedBlocksCollection unmatched = BlockService.ExportBlockQuantities(blocks);

            Assert.True(unmatched.blocksUploaded);
            Assert.Equal("BED-01", Assert.Single(unmatched.blocks).blockName);
        }

        [Fact]
        public void TheRememberedPasswordRoundTripsAndEmptyStaysEmpty()
        {
            string cipher = Encryption.EncryptStringAES("ann-pass", "secret");

            Assert.NotEqual("ann-pass", cipher);
            Assert.Equal("ann-pass", Encryption.DecryptStringAES(cipher, "secret"));
            Assert.Equal("", Encryption.DecryptStringAES("", "secret"));
            // An empty cipher decrypts to "" and a null plain text encrypts to "", so an unset
            // remembered password stays empty in both directions.
            Assert.Equal("", Encryption.EncryptStringAES(null, "secret"));
        }
    }
}
