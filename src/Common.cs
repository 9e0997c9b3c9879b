using System;
using System.Net;
using System.Text.RegularExpressions;

namespace WeldaTo
{
    /// <summary>
    /// What the MT client shares: the service's address and the handling of its text.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// Gets the service's base address: MT_SERVICE_URL when it is set, else the online service.
        /// </summary>
        protected static string ServiceUrl
        {
            get { return Environment.GetEnvironmentVariable("MT_SERVICE_URL") ?? "https://api.mt-service.example"; }
        }

        /// <summary>
        /// Removes every markup <c>&lt;...&gt;</c> and keeps the text between.
        /// </summary>
        public static string StripTags(string source)
        {
            return Regex.Replace(source, "<[^>]*>", "");
        }

        /// <summary>
        /// Turns the HTML character references of the service's reply back into characters.
        /// </summary>
        public string escapeTarget(string target)
        {
            return WebUtility.HtmlDecode(target);
        }
    }
}
