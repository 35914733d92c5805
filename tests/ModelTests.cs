/*
 * Checks the request and response models without a server: how a RequestModel serialises its
 * commands, API version and per-command arguments, how an array reply is read into several
 * ResponseModels, how file names are taken from links, and that ApiClient refuses to send without
 * a base address.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using telbeFen.Model;
using Xunit;

namespace telbeFen.Tests
{
    public class ModelTests
    {
        [Fact]
        public void RequestStringNamesCommandsVersionAndArguments()
        {
            var command = ApiRequestCommand.Create(ApiClient.AvailableApiRequests.eldaLioVersion | ApiClient.AvailableApiRequests.StartupStat);
            command.RequestArgs[ApiClient.AvailableApiRequests.eldaLioVersion] = "beta";

            var json = JObject.Parse(new RequestModel(command).ToRequestString());

            Assert.Equal("eldaLioVersion, StartupStat", (string)json["RequestCommand"]);
            Assert.Equal("1.0.1.0", (string)json["ApiVersion"]);
            Assert.Equal("beta", (string)json["ApiRequestCommand"]["RequestArgs"]["eldaLioVersion"]);
        }

        [Fact]
        public void MultiResponseReadsEveryReplyAndRejectsSingleObject()
        {
            var replies = ResponseModel.FromMultiResponseString(
                "[{\"ResponseID\":7,\"RequestCommand\":\"eldaLioVersion\",\"Valid\":true,\"LinkList\":[\"x\"]}," +
                "{\"ResponseID\":7,\"RequestCommand\":\"StartupStat\",\"ErrorMessage\":\"no\",\"Bag\":3}]").ToList();

            Assert.Equal(new[] { "eldaLioVersion", "StartupStat" }, replies.Select(r => r.RequestCommand));
            Assert.Equal(new[] { 7, 7 }, replies.Select(r => r.ResponseID));
            Assert.True(replies[0].Valid);
            Assert.Equal(new[] { "x" }, replies[0].LinkList);
            Assert.Equal("no", replies[1].ErrorMessage);
            Assert.Equal(3L, replies[1].Bag);

            // A lone object where an array is expected fails to deserialise instead of giving one
            // reply.
            Assert.Throws<JsonSerializationException>(() => ResponseModel.FromMultiResponseString("{\"ResponseID\":7}"));
        }

        [Fact]
        public void LinksToFileListKeepsTextAfterLastSlash()
        {
            var reply = new ResponseModel { LinkList = new[] { "http://host/a/b/c.zip", "plain" } };

            Assert.Equal(new[] { "c.zip", "plain" }, reply.LinksToFileList());
        }

        [Fact]
        public void SendingWithoutAddressThrows()
        {
            var request = new RequestModel(ApiRequestCommand.Create(ApiClient.AvailableApiRequests.StartupStat));

            var error = Assert.Throws<ArgumentException>(() => new ApiClient().GetResponseList(request));
            Assert.Equal("Empty ApiUri", error.Message);
        }
    }
}
