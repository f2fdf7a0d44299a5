using System;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using System.Text;
using MapiAdminTest;

namespace WELVILIA
{
	public class OwaAuth
	{
		/// <summary>
		/// A "reason=&lt;digits&gt;" parameter in a login URL marks a failed forms login; the match
		/// ignores case.
		/// </summary>
		private static Regex AuthFailedResponsePattern = new Regex("reason=\\d+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		/// <summary>
		/// Each request gets its own empty cookie container, so no cookies carry over from an
		/// earlier call.
		/// </summary>
		static private HttpWebRequest GetRequestObject(string uri, string method, int requestTimeout)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(uri));
			request.CookieContainer = new CookieContainer();
			request.Method = method;
			request.Timeout = requestTimeout;
			return request;
		}

        public static CookieCollection Authenticate(string owaAuthDLLUrl, string destinationUrl, NetworkCredential credential, TimeSpan requestTimeout)
        {
            // The cast drops fractional milliseconds; one minute gives 60000.
            int timeoutMillisecs = (int)requestTimeout.TotalMilliseconds;

            HttpWebRequest request = GetRequestObject(owaAuthDLLUrl, "POST", timeoutMillisecs);
            request.UserAgent = "Outlook Profile Helper Authenticator";
            request.CookieContainer = new CookieContainer();
            request.ContentType = "application/x-www-form-urlencoded";
            // Redirects are not followed, so the cookies returned come from the login POST
            // response itself.
            request.AllowAutoRedirect = false;
            request.Headers["Accept-Language"] = CultureInfo.CurrentCulture.Name;

            string user = (credential.Domain != string.Empty ? String.Format("{0}\\{1}", credential.Domain, credential.UserName) : credential.UserName);
            string postString = String.Format("destination={0}&flags=0&forcedownlevel=0&trusted=1&username={1}&password={2}&isUtf8=1",
            HttpUtility.UrlEncode(destinationUrl), 
            HttpUtility.UrlEncode(user),
            HttpUtility.UrlEncode(credential.Password, Encoding.UTF8));
            // The body must be written and the stream closed before GetResponse is called.
            using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
            {
                writer.Write(postString);
            }

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                return response.Cookies;
            }
        }

        /// <summary>
        /// 200 counts as valid; 302 counts as valid only when Location is present, non-empty and
        /// has no reason= parameter; any other status counts as invalid.
        /// </summary>
        static private bool isCredentialValid(string owaAuthDLLUrl, string destinationUrl, NetworkCredential credential, TimeSpan requestTimeout)
		{
            CookieCollection cookies = Authenticate(owaAuthDLLUrl, destinationUrl, credential, requestTimeout);
            int timeoutMillisecs = (int)requestTimeout.TotalMilliseconds;

            HttpWebRequest request = GetRequestObject(destinationUrl, "GET", timeoutMillisecs);
            request.UserAgent = "Outlook Profile Helper Authenticator";
            request.CookieContainer = new CookieContainer();
            request.CookieContainer.Add(cookies);
            request.AllowAutoRedirect = false;
            // With redirects off, a 302 comes back as a normal response, while 4xx and 5xx
            // statuses throw WebException.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                else if (response.StatusCode == HttpStatusCode.Found)
                {
                    string location = response.Headers["Location"];
                    if (location != null && location != string.Empty)
                    {
                        if (AuthFailedResponsePattern.IsMatch(location))
                        {
                            return false;
                        }
                        else
                            return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
		}

		/// <summary>
		/// The /exchweb path is tried first. Only a WebException whose message contains "404" falls
		/// back to the /owa/ paths; every other error is rethrown.
		/// </summary>
		public static bool IsCredentialValid(string owaServerFqdn, NetworkCredential credential, TimeSpan requestTimeout)
        {
            string owaAuthDLLUrl = String.Format("https://{0}/exchweb/bin/auth/owaauth.dll", owaServerFqdn);
            string destinationUrlUsingExchangeForwardSync = String.Format("https://{0}/exchange", owaServerFqdn);
            bool isValid = false;
            try
            {
                isValid = isCredentialValid2(owaAuthDLLUrl, destinationUrlUsingExchangeForwardSync, credential, requestTimeout);
            }
            catch (Exception e)
            {
                // This reads the message text, not the response status code.
                if (e is WebException && e.Message.IndexOf("404") >= 0)
                {
                    string destinationUrlUsingOutlookWebAccessForwardSync = String.Format("https://{0}/owa/", owaServerFqdn);
                    string owaAuthDLLUrlForOutlook2010 = string.Format("https://{0}/owa/auth/owaauth.dll", owaServerFqdn);
                    isValid = isCredentialValid2(owaAuthDLLUrlForOutlook2010, destinationUrlUsingOutlookWebAccessForwardSync, credential, requestTimeout);
                }
                else
                    throw;
            }
            return isValid;
        }

        /// <summary>
        /// Redirects are followed here, so the final ResponseUri is what gets checked: any final
        /// URI without reason=N counts as a valid login.
        /// </summary>
        private static bool isCredentialValid2(string owaAuthDLLUrl, string destinationUrl, NetworkCredential credential, TimeSpan requestTimeout)
        {
            int timeoutMillisecs = (int)requestTimeout.TotalMilliseconds;

            HttpWebRequest Request = GetRequestObject(owaAuthDLLUrl, "POST", timeoutMillisecs);
            Request.UserAgent = "Outlook Profile Helper Authenticator";
            Request.CookieContainer = new CookieContainer();
            Request.ContentType = "application/x-www-form-urlencoded";
            Request.AllowAutoRedirect = true;
            Request.Headers["Accept-Language"] = CultureInfo.CurrentCulture.Name;

            string User = (credential.Domain != string.Empty ? String.Format("{0}\\{1}", credential.Domain, credential.UserName) : credential.UserName);
            // The password is URL-encoded as UTF-8 to agree with isUtf8=1 in the same body.
            string PostString = String.Format("destination={0}&flags=0&forcedownlevel=0&trusted=1&username={1}&password={2}&isUtf8=1", HttpUtility.UrlEncode(destinationUrl), HttpUtility.UrlEncode(User), HttpUtility.UrlEncode(credential.Password, Encoding.UTF8));
            using (StreamWriter Writer = new StreamWriter(Request.GetRequestStream()))
            {
                Writer.Write(PostString);
            }

            using (HttpWebResponse response = (HttpWebResponse)Request.GetResponse())
            {
                return !AuthFailedResponsePattern.IsMatch(response.ResponseUri.AbsoluteUri);
            }
        }

    }
}
