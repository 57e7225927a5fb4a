// Stand-in for the company web site's service: answers the plug-in's calls from a data folder (users, projects,
// departments, search options, a catalogue of items and their files), keeping sessions, export settings and exported
// quantities in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ICONServer
{
    public class Server
    {
        private const string SessionCookie = "ICONSession";
        private static readonly string[] Criteria = { "SupplierID", "DepartmentID", "RoomdDatasheetId", "DepartmentCodeID", "SubjectID", "DisciplineID", "PrimaryCat", "SecondaryCat", "TertiaryCat", "SeriesID", "PackageID", "FormatID" };

        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFolder;
        private readonly ConcurrentDictionary<string, JObject> sessions = new ConcurrentDictionary<string, JObject>();
        private readonly ConcurrentDictionary<string, string> uploadHashes = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, JToken> exportSettings = new ConcurrentDictionary<string, JToken>();
        private readonly ConcurrentDictionary<int, ConcurrentQueue<JObject>> quantities = new ConcurrentDictionary<int, ConcurrentQueue<JObject>>();

        /// <summary>usage: ICONServer PREFIX DATA-FOLDER, for example http://127.0.0.1:5080/ data</summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: mono ICONServer.exe http://127.0.0.1:5080/ DATA-FOLDER");
                return 2;
            }
            new Server(args[1]).Start(args[0]);
            Console.WriteLine("Listening on " + args[0] + "; press Ctrl+C to stop.");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }

        public Server(string dataFolder)
        {
            this.dataFolder = Path.GetFullPath(dataFolder);
        }

        public void Start(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { break; }
                    _ = Task.Run(() => Answer(context));
                }
            });
        }

        public void Stop() => listener.Close();

        private JToken Data(string name) => JToken.Parse(File.ReadAllText(Path.Combine(dataFolder, name + ".json")));

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                Handle(context.Request, response);
            }
            catch (Exception e)
            {
                Send(response, 500, "text/plain", e.Message);
            }
        }

        private void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath.TrimEnd('/');
            string site = request.Url.GetLeftPart(UriPartial.Authority) + "/";
            if (path == "/api/account/signin" && request.HttpMethod == "POST")
            {
                SignIn(request, response);
                return;
            }
            if (path.StartsWith("/files/"))
            {
                string file = Path.GetFullPath(Path.Combine(dataFolder, Uri.UnescapeDataString(path.Substring(1))));
                if (!file.StartsWith(dataFolder + Path.DirectorySeparatorChar) || !File.Exists(file))
                    Send(response, 404, "text/plain", "Not found");
                else
                    Send(response, 200, "application/octet-stream", File.ReadAllBytes(file));
                return;
            }
            if (path == "/v4/CADProjectSchedule/DataIndex")
            {
                SchedulePage(request, response);
                return;
            }

            Cookie cookie = request.Cookies[SessionCookie];
            if (cookie == null || !sessions.TryGetValue(cookie.Value, out JObject user))
            {
                Send(response, 401, "text/plain", "Sign in first");
                return;
            }
            string email = (string)user["email"];
            switch (path)
            {
                case "/api/cadlibrary/searchoptions":
                    Json(response, Data("searchoptions"));
                    break;
                case "/api/cadlibrary/search":
                    Json(response, new JObject { ["SearchResults"] = new JArray(Search(request).Select(i => Item(i, site))) });
                    break;
                case "/api/projectschedule/projects":
                    Json(response, new JObject { ["projects"] = Data("projects") });
                    break;
                case "/api/projectschedule/departments":
                    Json(response, new JObject { ["departments"] = Data("departments") });
                    break;
                case "/api/projectschedule/exportsettings":
                    Json(response, exportSettings.GetOrAdd(email, _ => user["exportSettings"] ?? new JObject()));
                    break;
                case "/api/projectschedule/exportsettings/save":
                    // The body is a JSON string literal that holds the settings' JSON.
                    exportSettings[email] = JObject.Parse(JsonConvert.DeserializeObject<string>(Body(request)));
                    Send(response, 200, "application/json", "");
                    break;
                case "/api/projectschedule/role":
                    Json(response, new JObject { ["autoCadProjectScheduleImportEnabled"] = (bool?)user["autoCadProjectScheduleImportEnabled"] ?? false });
                    break;
                case "/api/projectschedule/uploadtoken":
                    string hash = Guid.NewGuid().ToString("N");
                    uploadHashes[cookie.Value] = hash;
                    Json(response, new JObject { ["userId"] = user["userId"], ["userHash"] = hash });
                    break;
                case "/api/projectschedule/quantities":
                    ExportQuantities(request, response, cookie.Value, user);
                    break;
                default:
                    Send(response, 404, "text/plain", "Not found");
                    break;
            }
        }

        /// <summary>401 for wrong credentials, 403 for a user without access to the CAD client, else a new session.</summary>
        private void SignIn(HttpListenerRequest request, HttpListenerResponse response)
        {
            var form = HttpUtility.ParseQueryString(Body(request));
            JObject user = Data("users").Children<JObject>().FirstOrDefault(u =>
                string.Equals((string)u["email"], form["email"], StringComparison.OrdinalIgnoreCase) && (string)u["password"] == form["password"]);
            if (user == null)
            {
                Send(response, 401, "text/plain", "Wrong email or password");
                return;
            }
            if ((bool?)user["access"] != true)
            {
                Send(response, 403, "text/plain", "No access to the CAD client");
                return;
            }
            string session = Guid.NewGuid().ToString("N");
            sessions[session] = user;
            response.AppendCookie(new Cookie(SessionCookie, session, "/"));
            Send(response, 200, "application/json", "");
        }

        /// <summary>The catalogue items that meet every criterion sent; the keyword matches name, description or file name.</summary>
        private IEnumerable<JObject> Search(HttpListenerRequest request)
        {
            var query = request.QueryString;
            string keyword = query["Keyword"];
            return Data("catalogue").Children<JObject>().Where(item =>
                (string.IsNullOrWhiteSpace(keyword) || new[] { "displayname", "description", "filename" }.Any(k => ((string)item[k] ?? "").IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0))
                && Criteria.Where(c => query[c] != null).All(c => Meets(item["criteria"]?[c], query.GetValues(c))));
        }

        private static bool Meets(JToken value, string[] wanted)
        {
            IEnumerable<string> values = value == null ? Enumerable.Empty<string>() : value is JArray array ? array.Values<string>() : new[] { (string)value };
            return wanted.All(w => values.Contains(w));
        }

        /// <summary>An item as the plug-in reads it: file and image URLs in full, the thumbnail below the site.</summary>
        private static JObject Item(JObject item, string site)
        {
            JObject result = (JObject)item.DeepClone();
            result.Remove("criteria");
            foreach (string key in new[] { "filelocation", "cadblockimage" })
                if (result[key] != null)
                    result[key] = site + (string)result[key];
            return result;
        }

        /// <summary>
        /// Checks the upload token, stores the quantities of the blocks that name a catalogue item, and answers the
        /// blocks that name none.
        /// </summary>
        private void ExportQuantities(HttpListenerRequest request, HttpListenerResponse response, string session, JObject user)
        {
            JObject payload = JObject.Parse(Body(request));
            if (!uploadHashes.TryGetValue(session, out string hash) || (string)payload["userHash"] != hash || (int?)payload["userId"] != (int)user["userId"])
            {
                Send(response, 403, "text/plain", "Invalid upload token");
                return;
            }
            JObject blocks = JObject.Parse((string)payload["blockJson"]);
            HashSet<string> names = new HashSet<string>(Data("catalogue").Children<JObject>().Select(i => Path.GetFileNameWithoutExtension((string)i["filename"])), StringComparer.OrdinalIgnoreCase);
            JArray unmatched = new JArray();
            ConcurrentQueue<JObject> stored = quantities.GetOrAdd((int)blocks["projectId"], _ => new ConcurrentQueue<JObject>());
            foreach (JObject block in blocks["data"] ?? new JArray())
            {
                if (names.Contains((string)block["blockName"] ?? ""))
                    stored.Enqueue(block);
                else
                    unmatched.Add(block);
            }
            Json(response, new JObject { ["unmatchedBlocks"] = unmatched, ["blocksUploaded"] = true });
        }

        /// <summary>A plain page of the quantities stored for a project, by block and department.</summary>
        private void SchedulePage(HttpListenerRequest request, HttpListenerResponse response)
        {
            int.TryParse(request.QueryString["projectId"], out int projectId);
            StringBuilder html = new StringBuilder("<html><body><h1>Project " + projectId + " schedule</h1><table border=\"1\"><tr><th>Block</th><th>Department</th><th>Quantity</th></tr>");
            IEnumerable<JObject> stored = quantities.TryGetValue(projectId, out var queue) ? queue : Enumerable.Empty<JObject>();
            foreach (var row in stored.GroupBy(b => new { name = (string)b["blockName"], department = (int?)b["departmentId"] ?? 0 }).OrderBy(g => g.Key.name))
                html.Append("<tr><td>" + HttpUtility.HtmlEncode(row.Key.name) + "</td><td>" + row.Key.department + "</td><td>" + row.Count() + "</td></tr>");
            Send(response, 200, "text/html", html.Append("</table></body></html>").ToString());
        }

        private static string Body(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private static void Json(HttpListenerResponse response, JToken body) => Send(response, 200, "application/json", body.ToString(Formatting.None));

        private static void Send(HttpListenerResponse response, int status, string type, string body) => Send(response, status, type, Encoding.UTF8.GetBytes(body));

        private static void Send(HttpListenerResponse response, int status, string type, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = type;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
