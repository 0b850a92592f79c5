/*
 * Static network helpers: a TCP reachability probe, a file download, and a GET or JSON POST
 * request. Both HTTP methods set process-wide ServicePointManager options on every call. They
 * report failures through an HttpStatusCode out parameter, so callers read transport errors and
 * HTTP errors from the same value. Failures inside the request are logged at Info level through
 * Logger and not rethrown.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Net.Security;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace ZenleNo.Utility
{
    public class Network
    {
        /// <summary>
        /// Determines whether a service exists on a given domain.
        /// </summary>
        /// <param name="ip">IP Adress (or domain) to test on, e.g. google.com</param>
        /// <param name="port">A TCP Port to test, e.g. 80</param>
        /// <param name="timeout">The timeout (in ms)</param>
        public static bool IsPortOpen(string ip, int port, int timeout = 3000)
        {
            var isOpen = false;
            using (TcpClient scanner = new TcpClient())
            {
                try
                {
                    scanner.ReceiveTimeout = timeout;
                    scanner.SendTimeout = timeout;
                    // Lingering is disabled, so Close does not wait for queued data to be sent.
                    scanner.LingerState = new LingerOption(false, 0);
                    scanner.NoDelay = true;
                    // Only the connect is bounded by timeout; ReceiveTimeout and SendTimeout do
                    // not affect it. A missed deadline throws TimeoutException, and that and any
                    // other failure, such as a refusal or an unknown host, land in the catch and
                    // give false.
                    if (!scanner.ConnectAsync(ip, port).Wait(timeout))
                        throw new TimeoutException();
                    scanner.Close();
                    isOpen = true;
                }
                catch
                {
                    isOpen = false;
                }
            }

            return isOpen;
        }


        /// <summary>
        /// Saves url to localFilePath and returns true with OK, or false with a status code derived
        /// from the failure. Non-success HTTP replies surface as a WebException with ProtocolError,
        /// so the server's own code comes back through statusCode.
        /// </summary>
        public static bool DownloadFile(string url, string localFilePath, WebHeaderCollection headers, out HttpStatusCode statusCode, string contentType = "application/zip")
        {
            statusCode = HttpStatusCode.InternalServerError;

            // These settings hold for every later request in the process, not just this one. TLS
            // 1.2 is the only protocol enabled, and a certificate is accepted only when validation
            // reports no policy errors.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.Expect100Continue = true;     // Set for HttpWebRequest
            ServicePointManager.ServerCertificateValidationCallback =
                (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

            using (WebClient wc = new WebClient())
            {
                // Caller headers replace the whole collection, so the default Content-Type and
                // Content-Encoding are set only when none are given.
                if (headers == null || headers.Count == 0)
                {
                    wc.Headers[HttpRequestHeader.ContentType] = contentType;
                    wc.Headers[HttpRequestHeader.ContentEncoding] = "utf-8";
                }
                else
                {
                    wc.Headers = headers;
                }


                try
                {
                    wc.DownloadFile(url, localFilePath);
                    // OK is set whenever the download completes, whatever 2xx code the server
                    // actually sent.
                    statusCode = HttpStatusCode.OK;
                    return true;
                }
                catch (WebException ex)
                {
                    // Transport failures are mapped onto HTTP codes: a failed connect gives 503, a
                    // closed connection 502, a timeout 408 and a name-resolution failure 404. A
                    // ProtocolError takes the real response code, or 501 when no HttpWebResponse
                    // is attached, and any other status gives 500.
                    switch (ex.Status)
                    {
                        case (WebExceptionStatus.ConnectFailure):
                            statusCode = HttpStatusCode.ServiceUnavailable; //   Couldn't connect to server or proxy
                            break;
                        case (WebExceptionStatus.ConnectionClosed):
                            statusCode = HttpStatusCode.BadGateway; //    Server closed connection
                            break;
                        case (WebExceptionStatus.Timeout):
                            statusCode = HttpStatusCode.RequestTimeout; //    Connect, send, receive timeout
                            break;
                        case (WebExceptionStatus.NameResolutionFailure):
                            statusCode = HttpStatusCode.NotFound; //    Couldn't resolve server name
                            break;
                        case (WebExceptionStatus.ProtocolError):
                            //    HTTP error (check Response property for details
                            var protocolErrorItem = ex.Response as HttpWebResponse;
                            if (protocolErrorItem != null)
                            {
                                statusCode = protocolErrorItem.StatusCode;
                            }
                            else
                            {
                                statusCode = HttpStatusCode.NotImplemented;
                            }

                            break;
                        default:
                            statusCode = HttpStatusCode.InternalServerError;
                            break;
                    }

                    // Logged at Info, so the entry is dropped when the Logger mask lacks Info, and
                    // an identical text logged before is suppressed.
                    Logger.Log(Logger.Level.Info, string.Format("Utility.DownloadFile - URL: {0}, Error: {1}",
                        url, ex));

                    return false;
                }
                catch (Exception ex)
                {
                    statusCode = HttpStatusCode.InternalServerError;
                    Logger.Log(Logger.Level.Info, string.Format("Utility.DownloadFile - URL: {0}, Error: {1}",
                        url, ex));

                    return false;
                }
            }
        }


        /// <summary>
        /// Sends a GET or a POST and returns the response body, with the status in statusCode.
        /// method is matched case-sensitively, so any other value, including "get", sends nothing
        /// and returns an empty string with 500. On failure the return value is the exception
        /// message, so callers must use statusCode to tell a message from a body.
        /// </summary>
        public static string SendWebRequestJson(string url, string body, string method, WebHeaderCollection headers, out HttpStatusCode statusCode)
        {
            string content = "";
            statusCode = HttpStatusCode.InternalServerError;

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.Expect100Continue = true;     // Set for HttpWebRequest
            ServicePointManager.ServerCertificateValidationCallback =
                (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;


            try
            {
                switch (method)
                {
                    case "GET":
                        using (WebClient wc = new WebClient())
                        {
                            // Without caller headers, defaults are set. wc.Encoding affects only
                            // string downloads, and the bytes fetched below are decoded as UTF-8
                            // regardless.
                            if (headers == null || headers.Count == 0)
                            {
                                wc.Headers[HttpRequestHeader.ContentType] = "text/html";
                                wc.Headers[HttpRequestHeader.ContentEncoding] = "utf-8";
                                wc.Encoding = Encoding.UTF8; // Set for DownloadString to convert response to utf8
                            }
                            else
                                wc.Headers = headers;

                            // Set for DownloadData
                            wc.QueryString = null;

                            // body is not sent for GET.
                            var downloadedData = wc.DownloadData(url);
                            content = Encoding.UTF8.GetString(downloadedData);
                        }
                        // OK is assumed once DownloadData returns, since error statuses would have
                        // thrown a WebException.
                        statusCode = HttpStatusCode.OK;
                        break;
                    case "POST":
                        // The handler follows redirects, and HttpClient disposes it when it is
                        // disposed itself.
                        HttpClientHandler httpClientHandler = new HttpClientHandler() { AllowAutoRedirect = true };
                        using (HttpClient httpClient = new HttpClient(httpClientHandler))
                        {
                            var request = new HttpRequestMessage(HttpMethod.Post, url);
                            request.Content = new StringContent(body,
                                                            Encoding.UTF8,
                                                            "application/json");
                            // TryAddWithoutValidation returns false for content headers such as
                            // Content-Type, and that result is ignored. The JSON content type
                            // always comes from StringContent.
                            if (headers != null)
                                foreach (string key in headers)
                                    request.Headers.TryAddWithoutValidation(key, headers[key]); // content headers come with the content

                            // Blocks on the send. Unlike WebClient, a non-success status does not
                            // throw: the status and body are returned as received.
                            var response = httpClient.SendAsync(request).Result;
                            if (response != null)
                            {
                                statusCode = response.StatusCode;
                                content = response.Content.ReadAsStringAsync().Result;
                            }
                            else
                            {
                                statusCode = HttpStatusCode.InternalServerError;
                            }
                        }
                        break;
                }
            }
            catch (WebException ex)
            {
                // Same mapping as in DownloadFile.
                switch (ex.Status)
                {
                    case (WebExceptionStatus.ConnectFailure):
                        statusCode = HttpStatusCode.ServiceUnavailable; //   Couldn't connect to server or proxy
                        break;
                    case (WebExceptionStatus.ConnectionClosed):
                        statusCode = HttpStatusCode.BadGateway; //    Server closed connection
                        break;
                    case (WebExceptionStatus.Timeout):
                        statusCode = HttpStatusCode.RequestTimeout; //    Connect, send, receive timeout
                        break;
                    case (WebExceptionStatus.NameResolutionFailure):
                        statusCode = HttpStatusCode.NotFound; //    Couldn't resolve server name
                        break;
                    case (WebExceptionStatus.ProtocolError):
                        //    HTTP error (check Response property for details
                        var protocolErrorItem = ex.Response as HttpWebResponse;
                        if (protocolErrorItem != null)
                        {
                            statusCode = protocolErrorItem.StatusCode;
                        }
                        else
                        {
                            statusCode = HttpStatusCode.NotImplemented;
                        }
                        break;
                    default:
                        statusCode = HttpStatusCode.InternalServerError;
                        break;
                }

                // content holds the error message here, not a response body.
                content = ex.Message;
                Logger.Log(Logger.Level.Info, "Utility.SendWebRequestJson- Url:" + url + ", Error:" + ex.ToString());
            }
            catch (Exception ex)
            {
                // Reached by failures that are not a WebException, including the
                // AggregateException that .Result raises when the HttpClient send fails, or a null
                // POST body; those end as 500.
                var ex2 = ex as WebException;
                var response = (ex2 != null) ? ex2.Response as HttpWebResponse : null;
                if (response != null)
                    statusCode = response.StatusCode;
                else
                    statusCode = HttpStatusCode.InternalServerError;

                content = ex.Message;
                Logger.Log(Logger.Level.Info, "Utility.SendWebRequestJson- Url:" + url + ", Error:" + ex.ToString());
            }
            return content;
        }

    }
}
