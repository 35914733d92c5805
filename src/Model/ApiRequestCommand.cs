/*
 * Holds a request command value and its per-command arguments; ToString gives the text that
 * RequestModel stores as RequestCommand.
 */
using System.Collections.Generic;

namespace telbeFen.Model
{
    public class ApiRequestCommand
    {
        public ApiClient.AvailableApiRequests RequestCommand { get; set; }
        public Dictionary<ApiClient.AvailableApiRequests, object> RequestArgs { get; } = new Dictionary< ApiClient.AvailableApiRequests, object>();

        public override string ToString()
        {
            // For a combined value such as StartupStat | LicenseAAC20, enum formatting yields
            // "StartupStat, LicenseAAC20".
            return RequestCommand.ToString();
        }

        public static ApiRequestCommand Create(ApiClient.AvailableApiRequests requestCommand)
        {
            return new ApiRequestCommand() {RequestCommand = requestCommand};
        }
    }
}
