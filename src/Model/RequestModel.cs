/*
 * Holds the fields of one outgoing request and serializes them to JSON for the query string.
 * Setting ApiRequestCommand also refreshes the RequestCommand text, so the two stay in step. Both
 * constructors set the command and stamp RequestID with whole seconds since 1970, counted from
 * local time. ApiVersion comes either from the running assembly or from the caller.
 */
using System;
using Newtonsoft.Json;

namespace telbeFen.Model
{
    public class RequestModel
    {
        public int RequestID { get; internal set; }
        public string eldaLioToolVersion { get; set; }
        public string ApiVersion { get; internal set; }
        public bool Valid { get; set; }
        public string OperatingSystem { get; set; }
        private ApiRequestCommand apiRequestCommand;

        public ApiRequestCommand ApiRequestCommand
        {
            get { return apiRequestCommand; }
            // A null value throws here, because ToString is called on it.
            set
            {
                apiRequestCommand = value;
                RequestCommand = apiRequestCommand.ToString();
            }
        }

        /// <summary>
        /// RequestCommand. Possible values - eldaLioVersion, StartupStat, LicenseAAC20
        /// </summary>
        public string RequestCommand { get; private set; }
        public string Signature { get; set; }
        public bool IsTest { get; set; }

        public RequestModel(ApiRequestCommand command)
        {
            ApiRequestCommand = command;

            ApiVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            RequestID = (int)DateTime.Now.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public RequestModel(ApiRequestCommand command, string apiVersion)
        {
            ApiRequestCommand = command;
            ApiVersion = apiVersion;

            RequestID = (int)DateTime.Now.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public string ToRequestString()
        {
            // Public properties are written, including the nested command with its RequestArgs and
            // the RequestCommand text.
            return JsonConvert.SerializeObject(this);
        }
    }
}
