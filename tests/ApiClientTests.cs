using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Stubs;
using telbeFen.Model;
using Xunit;

namespace telbeFen.Tests
{
    /// <summary>
    /// Sends requests through ApiClient to the stand-in API server on a free loopback port.
    /// </summary>
    public class ApiClientTests : IDisposable
    {
        private readonly HttpListener server;
        private readonly ApiClient client;

        public ApiClientTests()
        {
            // Port 0 lets the system pick a free port; the probe is stopped so the listener can
            // take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            server = ApiServer.Start(prefix, "2.0.0");
            client = new ApiClient(new Uri(prefix));
        }

        public void Dispose()
        {
            server.Close();
        }

        [Fact]
        public void GetResponseListAnswersEachCommand()
        {
            var request = new RequestModel(ApiRequestCommand.Create(ApiClient.AvailableApiRequests.eldaLioVersion | ApiClient.AvailableApiRequests.StartupStat))
            {
                eldaLioToolVersion = "1.0.0"
            };

            var replies = client.GetResponseList(request).ToList();

            Assert.Equal(new[] { "eldaLioVersion", "StartupStat" }, replies.Select(r => r.RequestCommand));
            Assert.All(replies, r => Assert.Equal(request.RequestID, r.ResponseID));
            Assert.Equal("2.0.0", replies[0].NewestiSMAToolVersion);
            Assert.Equal(new[] { "eldaLio-2.0.0.zip" }, replies[0].LinksToFileList());
        }

#pragma warning disable CS0618
        [Fact]
        public void GetResponseReturnsValidReplyAndThrowsOnRefusal()
        {
            var version = client.GetResponse(new RequestModel(ApiRequestCommand.Create(ApiClient.AvailableApiRequests.eldaLioVersion), "1.0.0"));

            Assert.True(version.Valid);
            Assert.Equal("eldaLioVersion", version.RequestCommand);

            var licence = new RequestModel(ApiRequestCommand.Create(ApiClient.AvailableApiRequests.LicenseAAC20), "1.0.0");
            var error = Assert.Throws<WebException>(() => client.GetResponse(licence));
            Assert.Contains("licence refused", error.Message);
        }
#pragma warning restore CS0618
    }
}
