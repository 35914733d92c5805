/*
 * Represents a server reply parsed from JSON, either as a single object or as an array, and can
 * reduce its download links to file names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace telbeFen.Model
{
    public class ResponseModel
    {
        public int ResponseID { get; set; }
        public string NewestiSMAToolVersion { get; set; }
        public string RequestCommand { get; set; }
        public bool Valid { get; set; }
        public string ErrorMessage { get; set; }
        public string[] LinkList { get; set; }
        public object Bag { get; set; }
        public string Signature { get; set; }

        public List<string> LinksToFileList()
        {
            List<string> filenameList = new List<string>();

            foreach (var link in LinkList)
            {
                // The greedy pattern strips everything up to the last slash, so "a/b/c.zip"
                // becomes "c.zip"; a link without a slash is kept whole.
                filenameList.Add(Regex.Replace(link, ".*/", ""));
            }

            return filenameList;
        }

        [System.Obsolete("Method is deprecated since telbeFen 1.0.1, please use FromMultiResponseString instead.")]
        public static ResponseModel FromResponseString(string json)
        {
            return JsonConvert.DeserializeObject<ResponseModel>(json);
        }

        public static IEnumerable<ResponseModel> FromMultiResponseString(string json)
        {
            // Expects a JSON array, and each element becomes one ResponseModel.
            return JsonConvert.DeserializeObject<IEnumerable<ResponseModel>>(json);
        }
    }
}
