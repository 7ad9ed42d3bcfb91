// REST/JSON client of the Service Broker: GET/PUT/POST on the server URL with the caller's identity in headers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using BxServiceBroker.Admin.Data;
using Newtonsoft.Json;

namespace BxServiceClientLib
{
	/// <summary>
	/// Each call blocks until the HTTP answer arrives. A non-success status throws an Exception
	/// carrying the body, or "404 Not Found"-style text when the body is blank. An empty successful
	/// body yields default(T).
	/// </summary>
	public class BxServiceClientBase
	{
		public const string CTR_ADMIN = "bxmwadmin/";

		/// <summary>
		/// This client is shared by every instance, so the 30-second timeout applies to all
		/// requests.
		/// </summary>
		private static readonly HttpClient http = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };

		private readonly Uri baseUri;
		private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

		public BxServiceClientBase(Uri serviceURL, string accessToken, string company, string username, string password,
			string isoLanguage, string deviceId, string processId, string processUser)
		{
			string url = serviceURL.ToString();
			baseUri = new Uri(url.EndsWith("/") ? url : url + "/");
			headers["X-BX-AccessToken"] = accessToken;
			headers["X-BX-Company"] = company;
			headers["X-BX-User"] = username;
			headers["X-BX-Password"] = password;
			headers["Accept-Language"] = isoLanguage;
			headers["X-BX-DeviceId"] = deviceId;
			headers["X-BX-ProcessId"] = processId;
			headers["X-BX-ProcessUser"] = processUser;
		}

		public List<BrokerDatabaseEntry> GetDatabaseEntries()
		{
			// The query string is "?databases=databases". A null answer becomes an empty list.
			return Get<List<BrokerDatabaseEntry>>(CTR_ADMIN + CreateQueryParameters("databases", "databases")) ?? new List<BrokerDatabaseEntry>();
		}

		protected T Get<T>(string relativeUrl)
		{
			return Send<T>(HttpMethod.Get, relativeUrl, null);
		}

		protected T Put<T>(string relativeUrl, object body)
		{
			return Send<T>(HttpMethod.Put, relativeUrl, body);
		}

		protected T Post<T>(string relativeUrl, object body)
		{
			return Send<T>(HttpMethod.Post, relativeUrl, body);
		}

		protected string CreateQueryParameters(params object[] nameValuePairs)
		{
			var sb = new StringBuilder();
			// Arguments are taken as name/value pairs, and an odd trailing name is dropped: ("a",
			// 1, "b") gives "?a=1".
			for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
			{
				sb.Append(i == 0 ? "?" : "&");
				sb.Append(Uri.EscapeDataString(Convert.ToString(nameValuePairs[i], CultureInfo.InvariantCulture)));
				sb.Append("=");
				sb.Append(Uri.EscapeDataString(FormatValue(nameValuePairs[i + 1])));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Null becomes an empty value, and dates have no time zone. Booleans are lowercase because
		/// Convert.ToString would give "True".
		/// </summary>
		private static string FormatValue(object value)
		{
			if (value == null)
				return "";
			if (value is DateTime)
				return ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			if (value is bool)
				return (bool)value ? "true" : "false";
			if (value is Enum)
				return value.ToString();
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private T Send<T>(HttpMethod method, string relativeUrl, object body)
		{
			using (var request = new HttpRequestMessage(method, new Uri(baseUri, relativeUrl)))
			{
				foreach (var header in headers)
				{
					// Headers with empty values are left out. TryAddWithoutValidation lets values
					// such as passwords pass without header-format checks.
					if (!string.IsNullOrEmpty(header.Value))
						request.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
				if (body != null)
					request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
				using (var response = http.SendAsync(request).GetAwaiter().GetResult())
				{
					string text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
						throw new Exception(string.IsNullOrWhiteSpace(text) ? string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase) : text);
					if (string.IsNullOrWhiteSpace(text))
						return default(T);
					return JsonConvert.DeserializeObject<T>(text);
				}
			}
		}
	}
}
