using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using WelnoLin.Web;
using Xunit;

// The tests share the host's one drawing, the console, the settings and the site's session.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelnoLin.Tests
{
    /// <summary>The site's stand-in, started once on a free loopback port, and a signed-in session on it.</summary>
    public static class Site
    {
        public static readonly string DataFolder = Path.Combine(RepoRoot(), "stubs", "ICONServer", "data");
        public static readonly string Address = Start();

        public static string Start()
        {
            string address = FreeAddress();
            new ICONServer.Server(DataFolder).Start(address);
            return address;
        }

        /// <summary>An address on a loopback port that nothing listens on.</summary>
        public static string FreeAddress()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        public static void SignIn()
        {
            Queries.SetUris(Address);
            Assert.True(ICONAPI.SignIn("ann@example.com", "ann-pass").Result);
        }

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "welnolin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static async Task WaitUntil(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
                await Task.Delay(50);
            Assert.True(done());
        }

        private static string RepoRoot()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "stubs")))
                folder = Path.GetDirectoryName(folder);
            return folder;
        }
    }
}
