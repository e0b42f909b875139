using System;
using System.Globalization;
using System.Net;

namespace Assets.Scripts.DailyGift
{
    /// <summary>
    /// Reads current UTC time from the HTTP Date header of a web response.
    /// </summary>
    public static class NetworkDateTime
    {
        /// <summary>
        /// The address asked for the date (a setting: the host's --time-server, a local server in
        /// tests).
        /// </summary>
        public static string Address = "http://www.microsoft.com";

        public static DateTime GetNistDateTime()
        {
            var request = WebRequest.Create(Address);
            using (var webResponse = request.GetResponse())
            {
                var dateHeader = webResponse.Headers["date"];
                // RFC 1123 header format; throws if the header is missing or differs.
                return DateTime.ParseExact(dateHeader, "ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture.DateTimeFormat,
                           DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            }
        }
    }
}
