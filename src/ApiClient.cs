/*
 * Sends a RequestModel to an HTTP endpoint and turns the reply text into ResponseModel objects.
 * The request is serialized to JSON and placed in one query parameter of ApiUri, and the body of
 * the response is handed to ResponseModel's JSON parsers. GetResponse expects a single object and
 * throws when its Valid flag is false. GetResponseList expects a JSON array and leaves checking
 * Valid to the caller. ApiUri must be set before any request.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Web;
using telbeFen.Model;

namespace telbeFen
{
    public class ApiClient
    {
        /// <summary>
        /// Name of the query parameter that carries the serialized request.
        /// </summary>
        private const string RequestUriName = "req";

        public Uri ApiUri { get; set; }

        public ApiClient()
        {
            
        }

        public ApiClient(Uri uri)
        {
            ApiUri = uri;
        }
        
        /// <summary>
        /// Values are powers of two, so commands can be combined with bitwise OR.
        /// </summary>
        [Flags]
        public enum AvailableApiRequests
        {
            eldaLioVersion = 1,
            StartupStat = 2,
            LicenseAAC20 = 4
        }

        [Obsolete("Method is deprecated since telbeFen 1.0.1, please use GetResponseList instead.")]
        public ResponseModel GetResponse(RequestModel model)
        {
            var response = ResponseModel.FromResponseString(GetWebResponse(model));

            if (!response.Valid)
                throw new WebException("Server responded with error: " + response.ErrorMessage);

            return response;
        }

        public IEnumerable<ResponseModel> GetResponseList(RequestModel model)
        {
            return ResponseModel.FromMultiResponseString(GetWebResponse(model));
        }

        private string GetWebResponse(RequestModel model)
        {
            if (ApiUri == null)
                throw new ArgumentException("Empty ApiUri");
            
            var builder = new UriBuilder(ApiUri);
            // Any query parameters already in ApiUri are kept, and only req is added or replaced;
            // ToString URL-encodes the JSON.
            var param = HttpUtility.ParseQueryString(builder.Query);

            param[RequestUriName] = model.ToRequestString();
            builder.Query = param.ToString();
            
            WebRequest request = WebRequest.Create(builder.Uri);

            using (StreamReader sr = new StreamReader(request.GetResponse().GetResponseStream()))
            {
                return sr.ReadToEnd();
            }
        }

        
    }
}
