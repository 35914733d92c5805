// Stand-in for the remote API server that telbeFen's ApiClient calls; not part of the library.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public static class ApiServer
    {
        public static void Main(string[] args)
        {
            Start(args[0], args[1]);
            Console.WriteLine("Stand-in API server listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on the prefix and answers requests in the background until the listener is closed.
        /// </summary>
        public static HttpListener Start(string prefix, string newestVersion)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            var startups = new int[1];
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    Answer(context, prefix, newestVersion, startups);
                }
            });
            return listener;
        }

        private static void Answer(HttpListenerContext context, string prefix, string newest, int[] startups)
        {
            string body;
            try
            {
                var request = JObject.Parse(context.Request.QueryString["req"] ?? "");
                var replies = new JArray(((string)request["RequestCommand"] ?? "").Split(',')
                    .Select(command => Reply(request, command.Trim(), prefix, newest, startups)));
                body = IsOlder((string)request["ApiVersion"], "1.0.1")
                    ? replies[0].ToString(Formatting.None)
                    : replies.ToString(Formatting.None);
            }
            catch (JsonReaderException e)
            {
                context.Response.StatusCode = 400;
                body = e.Message;
            }
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static JObject Reply(JObject request, string command, string prefix, string newest, int[] startups)
        {
            var reply = new JObject
            {
                ["ResponseID"] = request["RequestID"],
                ["RequestCommand"] = command,
                ["Valid"] = true,
                ["LinkList"] = new JArray()
            };
            switch (command)
            {
                case "eldaLioVersion":
                    reply["NewestiSMAToolVersion"] = newest;
                    if (IsOlder((string)request["eldaLioToolVersion"], newest))
                        ((JArray)reply["LinkList"]).Add(prefix + "files/eldaLio-" + newest + ".zip");
                    break;
                case "StartupStat":
                    reply["Bag"] = Interlocked.Increment(ref startups[0]);
                    break;
                case "LicenseAAC20":
                    reply["Valid"] = false;
                    reply["ErrorMessage"] = "licence refused";
                    break;
                default:
                    reply["Valid"] = false;
                    reply["ErrorMessage"] = "unknown command " + command;
                    break;
            }
            return reply;
        }

        /// <summary>
        /// A missing or unreadable version counts as older.
        /// </summary>
        private static bool IsOlder(string version, string than)
        {
            return !Version.TryParse(version, out var parsed) || parsed < Version.Parse(than);
        }
    }
}
