/*
 * Checks whether the machine has a network connection and whether a web address answers. The two
 * interface checks read .NET's NetworkInterface statistics. The URL checks send GET requests
 * through the shared Program.NetClient. ReportPageAvailability runs the blocking URL check on the
 * thread pool under an 8-second limit and turns its CheckResult into a short coloured note at the
 * cursor.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace EldaVia
{
    public static class InternetConnection
    {
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        private static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);

        public static void ChangeUserAgent(string userAgent)
        {
        }

        /// <summary>
        /// Returns true only when an up Wi-Fi interface has received or sent at least one byte. On
        /// an exception it shows a message unless p_silent is set, and then returns false.
        /// </summary>
        public static bool WifiIsAvailable(bool p_silent)
        {
            bool available = false;
            try
            {
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                        if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                        {
                            IPv4InterfaceStatistics statistics = n.GetIPv4Statistics();
                            // An interface can be up without ever carrying traffic, so the byte
                            // counters separate a used link from one that is merely connected.
                            if ((statistics.BytesReceived > 0) ||
                                (statistics.BytesSent > 0))
                            {
                                available = true;
                                break;
                            }
                        }
                }
                else available = false;
            }
            catch (Exception ex) { if (!p_silent) QuaneLio.InfoBox.Display("Could not check Internet connection: " + ex.Message + " (in56)"); }
            return available;
        }

        /// <summary>
        /// Stricter than WifiIsAvailable: any interface type counts, but the interface must have
        /// both received and sent bytes. Tunnel and loopback interfaces are skipped, as are those
        /// whose name or description contains "virtual" in any case.
        /// </summary>
        public static bool IsNetworkAvailable()
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }
            else
            {
                return NetworkInterface
                    .GetAllNetworkInterfaces()
                    .Where(face => face.OperationalStatus == OperationalStatus.Up) //get operational ones only
                    .Where(face => (face.NetworkInterfaceType != NetworkInterfaceType.Tunnel) && (face.NetworkInterfaceType != NetworkInterfaceType.Loopback)) //exclude VPNs and loopbacks
                    .Where(face => !face.Name.ToLower().Contains("virtual") && !face.Description.ToLower().Contains("virtual")) //exclude Virtual network interfaces from VMWare, Hyper-V, VirtualBox...
                    .Select(face => face.GetIPv4Statistics())
                    .Any(statistics => (statistics.BytesReceived > 0) && (statistics.BytesSent > 0));
            }
        }

        static HttpClientHandler handler = new HttpClientHandler();

        public static async Task<bool> IsUrlAccessible(string p_url)
        {
            HttpResponseMessage response;
            try
            {
                // WaitAsync stops waiting after 10 seconds and throws, so a silent server falls
                // into the catch below and gives false.
                response = await Program.NetClient.GetAsync(p_url).WaitAsync(TimeSpan.FromSeconds(10));
            }
            catch
            {
                return false; //Website doesn't exist or doesn't respond
            }
            // Only 200, 302 and 308 give true; redirects also show a note. Any other status, such
            // as 301 or 404, shows the status description and gives false.
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK: return true; // Site OK
                case (HttpStatusCode)308:
                case HttpStatusCode.Found: QuaneLio.Note.Display("redirected", 3000); return true; // Redirected sites
                default: QuaneLio.Note.Display(QuaneLio.EnumExtensionMethods.GetEnumDescription(response.StatusCode), 3000); return false;
            }
        }

        /// <summary>
        /// Blocking counterpart of the async check. It sorts the outcome into a CheckResult, keeps
        /// the HTTP status, and keeps the URI of the request that produced the response.
        /// </summary>
        public static (CheckResult, HttpStatusCode, string) IsUrlAccessible(ref string p_url, bool p_checkNetwork)
        {
            CheckResult result = CheckResult.OK;
            HttpStatusCode statusCode = HttpStatusCode.OK;
            string responseUrl = "";
            // With p_checkNetwork set and no usable interface, no request is sent; the status is
            // set to NoContent and the given URL is returned unchanged.
            if (p_checkNetwork && !IsNetworkAvailable())
            {
                result = CheckResult.No_Internet;
                statusCode = HttpStatusCode.NoContent;
                return (result, statusCode, p_url);
            }
            try
            {
                Task<HttpResponseMessage> response = Program.NetClient.GetAsync(p_url);
                // GetAwaiter().GetResult() rethrows the request's own exception rather than an
                // AggregateException, so the HttpRequestException and SocketException handlers
                // below can match it.
                statusCode = response.GetAwaiter().GetResult().StatusCode;
                // The task has already completed on the line above, so reading Result here does
                // not wait again.
                responseUrl = response.Result.RequestMessage!.RequestUri!.ToString();
                // 401 and 403 count as reachable, and so does any unlisted code (500 gives OK).
                // 429, 400, 404 and 501 give Url_not_accessible, and 408 gives Timeout.
                switch (statusCode)
                {
                    case HttpStatusCode.OK: result = CheckResult.OK; break;
                    case (HttpStatusCode)308:
                    case HttpStatusCode.Found: result = CheckResult.Redirected; break;
                    case (HttpStatusCode)429: result = CheckResult.Url_not_accessible; break;
                    case HttpStatusCode.RequestTimeout: result = CheckResult.Timeout; break;
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden: result = CheckResult.OK; break;
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.NotFound:
                    case HttpStatusCode.NotImplemented: result = CheckResult.Url_not_accessible; break;
                    default: result = CheckResult.OK; break;
                }
            }
            catch (HttpRequestException) { result = CheckResult.Url_not_accessible; }  //Website doesn't exist or doesn't respond
            catch (System.Net.Sockets.SocketException) { result = CheckResult.Url_not_accessible; }
            catch { result = CheckResult.Url_Connect_error; }                 // Unknown connection error
            // When an exception was caught, statusCode is still OK and responseUrl is still "", so
            // callers must read the CheckResult first.
            return (result, statusCode, responseUrl);
        }

        // InfoBox mode
        public static async Task ReportPageAvailability(string p_url, bool p_checkConnection)
        {
            // An empty URL is reported at once, with no network call.
            if (p_url == string.Empty) { QuaneLio.Note.Display("No page found", 2000, Cursor.Position, QuaneLio.Note.ColorOrange); return; }
            // The blocking check needs a ref variable, so it writes into these locals from inside
            // the lambda.
            string requestUrl = p_url, responseUrl = p_url;
            CheckResult result = CheckResult.OK;
            HttpStatusCode statusCode = HttpStatusCode.OK;
            // Task.Run keeps the blocking request off the calling thread. WaitAsync throws
            // TimeoutException after 8 seconds, and the result then becomes Timeout.
            try { await Task.Run(() =>
            {
                var checkResult = IsUrlAccessible(ref requestUrl, p_checkConnection);
                result = checkResult.Item1;
                statusCode = checkResult.Item2;
                responseUrl = checkResult.Item3;
            }).WaitAsync(TimeSpan.FromSeconds(8)); }
            catch (TimeoutException) { result = CheckResult.Timeout; }
            switch (result)
            {
                case CheckResult.OK: QuaneLio.Note.Display("Page is accessible", 2000, Cursor.Position, Color.PaleGreen); break;
                case CheckResult.No_Internet: QuaneLio.Note.Display("No Internet connection", 2000, Cursor.Position, QuaneLio.Note.ColorYellow); break;
                // Both addresses are shown only when the final URI differs from the requested one.
                case CheckResult.Redirected: if (responseUrl!=requestUrl)
                        { QuaneLio.Note.Display("Page was redirected from\n" + requestUrl + "\nto\n" + responseUrl, 2000, Cursor.Position, QuaneLio.Note.ColorInfo); }
                        else QuaneLio.Note.Display("Page was redirected", 2000, Cursor.Position, QuaneLio.Note.ColorYellow);
                    break;
                case CheckResult.Timeout: QuaneLio.Note.Display("Request for page timed out ", 3000, Cursor.Position, QuaneLio.Note.ColorYellow); break;
                // result.ToString() adds the enum name, here "Url_not_accessible", to the message.
                case CheckResult.Url_not_accessible: QuaneLio.Note.Display("Page is not accessible  (" + result.ToString() + ")", 3000, Cursor.Position, QuaneLio.Note.ColorOrange); break;
                case CheckResult.Url_Connect_error: QuaneLio.Note.Display("Connect error  (" + result.ToString() + ")", 3000, Cursor.Position, QuaneLio.Note.ColorOrange); break;
                default: QuaneLio.Note.Display("Unknown check result", 3000, Cursor.Position, QuaneLio.Note.ColorOrange); break;
            }
        }
    }
}
