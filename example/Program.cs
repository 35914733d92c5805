using System;
using System.Collections.Generic;
using telbeFen;
using telbeFen.Model;

namespace Example
{
    /// <summary>
    /// Asks the API at args[0] for the newest version and reports a startup, for the tool version args[1];
    /// then asks for a licence.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var client = new ApiClient(new Uri(args[0]));
            var request = new RequestModel(ApiRequestCommand.Create(ApiClient.AvailableApiRequests.eldaLioVersion | ApiClient.AvailableApiRequests.StartupStat))
            {
                eldaLioToolVersion = args[1],
                OperatingSystem = Environment.OSVersion.ToString()
            };

            Print(client.GetResponseList(request));
            Print(client.GetResponseList(new RequestModel(ApiRequestCommand.Create(ApiClient.AvailableApiRequests.LicenseAAC20))));
        }

        private static void Print(IEnumerable<ResponseModel> replies)
        {
            foreach (var reply in replies)
            {
                Console.WriteLine("{0}: Valid={1} Newest={2} Files=[{3}] Bag={4} Error={5}", reply.RequestCommand, reply.Valid,
                    reply.NewestiSMAToolVersion, string.Join(", ", reply.LinksToFileList()), reply.Bag, reply.ErrorMessage);
            }
        }
    }
}
