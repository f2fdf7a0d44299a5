/*
 * Builds the server's Autodiscover address over HTTPS, posts an XML request for the user's own
 * address with Basic credentials attached, and treats a 200 reply as a valid login.
 */
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;

namespace OPH3.Helper
{
	/// <summary>
	/// Checks an address and password by asking the server's Autodiscover service for that address.
	/// </summary>
	public static class Autodiscover
	{
		private const string RequestTemplate =
			"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
			"<Autodiscover xmlns=\"http://schemas.microsoft.com/exchange/autodiscover/outlook/requestschema/2006\">" +
			"<Request><EMailAddress>{0}</EMailAddress>" +
			"<AcceptableResponseSchema>http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a</AcceptableResponseSchema>" +
			"</Request></Autodiscover>";

		/// <summary>
		/// True when the server answers 200; a refusal (401) or a connection error throws WebException.
		/// </summary>
		public static bool Authenticate(string server, string user, string password)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("https://{0}/autodiscover/autodiscover.xml", server));
			request.Method = "POST";
			request.ContentType = "text/xml; charset=utf-8";
			request.Timeout = 60000;
			// Credentials go with the first request instead of waiting for a challenge: "a" and
			// "b" become "a:b", encoded as UTF-8 and then Base64 as "YTpi".
			request.Headers[HttpRequestHeader.Authorization] = "Basic " +
				Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));

			// Escaping turns characters such as & and < into entities, so the address cannot break
			// the XML.
			byte[] body = Encoding.UTF8.GetBytes(string.Format(RequestTemplate, SecurityElement.Escape(user)));
			using (Stream stream = request.GetRequestStream())
			{
				stream.Write(body, 0, body.Length);
			}

			// GetResponse throws on error statuses such as 401, so false comes only from a
			// non-error status other than 200, such as 204.
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				Logging.WriteLine("Autodiscover answered {0} for {1}.", (int)response.StatusCode, user);
				return response.StatusCode == HttpStatusCode.OK;
			}
		}
	}
}
