/*
 * Sends JSON or multipart requests to ENDPOINT plus a path, with an optional bearer token, and
 * turns the responses into strings, typed models or downloaded files. Every call goes through
 * CallApiGetResponse, which builds the request, writes the body and maps HTTP error responses to
 * client exceptions. CallApi<T> deserializes with camel-case naming and then hands the owning
 * session to the result or to each item it contains.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using com.garreza.aiutino.apiclient.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace com.garreza.aiutino.apiclient.Remote
{
    class AitHttpClient : ISessionContainer
    {
        public AitHttpClient(ISession session)
        {
            Session = session;
        }

        /// <summary>
        /// Camel-case property names apply both when serializing request bodies and when reading
        /// responses.
        /// </summary>
        private static JsonSerializerSettings SerializationSettings = new JsonSerializerSettings()
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        public string ENDPOINT { get; set; }

        public string SESSION_TOKEN { get; set; }

        public ISession Session { get; set; }

        public RemoteModel CallApi<RemoteModel>(string apiPath, object bodyContent = null, string httpMethod = null,
			IHttpResponseExceptionFactory commonStatusExceptions = null)
        {
			// A null factory is replaced by the shared base instance, so status mapping runs for
			// every typed call.
			var respS = CallApi(apiPath, bodyContent, httpMethod, commonStatusExceptions: commonStatusExceptions ?? HttpResponseExceptionFactoryBase.Instance);
			RemoteModel r;

			try
			{
				r = JsonConvert.DeserializeObject<RemoteModel>(respS, SerializationSettings);
			}
			catch (Exception ex)
			{
				// Any JSON failure, including a body of the wrong shape, is wrapped with the
				// target type name and the original as inner exception.
				throw new AitClientException("Unable to convert the response to " + typeof(RemoteModel).Name, ex);
			}

			// Models implementing ISessionContainer get the session directly; in a sequence of
			// such items each item gets it. PageOfItem forwards it to its content list.
			if (r is ISessionContainer s)
				s.Session = Session;
			else if (r is System.Collections.Generic.IEnumerable<ISessionContainer> l)
				foreach (var s2 in l)
					s2.Session = Session;

			return r;
        }

        public DownloadDocumentImpl DownloadAttachment(string apiPath, object bodyContent = null, string httpMethod = null,
			IHttpResponseExceptionFactory commonStatusExceptions = null, params object[] urlPathParams)
        {
			using var webResp = CallApiGetResponse(apiPath, bodyContent, httpMethod, commonStatusExceptions: commonStatusExceptions ?? HttpResponseExceptionFactoryBase.Instance,
				urlPathParams: urlPathParams);

			string fileName = null;
			// Example: a header of attachment; filename="out/report.pdf" captures out/report.pdf,
			// and Path.GetFileName keeps only report.pdf.
			if (webResp.Headers.AllKeys.Contains("Content-Disposition"))
			{
				var cds = webResp.Headers.GetValues("Content-Disposition").ToArray();
				if (cds.Length > 0)
				{
					var groups = Regex.Match(cds[0], "filename=\"?([^\";]+)\"?").Groups;
					if (groups.Count == 2)
						fileName = Path.GetFileName(groups[1].Value);
				}
			}

			// Type comes from the response Content-Type through the MIME table, e.g.
			// application/pdf becomes PDF; unlisted types become TXT.
			return new DownloadDocumentImpl
			{
				Content = CopyStreamToByteArray(webResp.GetResponseStream()),
                FileName = fileName,
                Type = UploadingDocument.TryParseContentType(webResp.ContentType).ToString()
			};
        }

		/// <summary>
		/// Returns the whole response body as text; the response is disposed when the method exits.
		/// </summary>
		public string CallApi(string apiPath, object bodyContent = null, string httpMethod = null,
			IHttpResponseExceptionFactory commonStatusExceptions = null, params object[] urlPathParams) 
		{
			using var webResp = CallApiGetResponse(apiPath, bodyContent, httpMethod, commonStatusExceptions, urlPathParams);
			using var reader = new StreamReader(webResp.GetResponseStream());
			return reader.ReadToEnd();
		}

		private WebResponse CallApiGetResponse(string apiPath, object bodyContent = null, string httpMethod = null,
			IHttpResponseExceptionFactory commonStatusExceptions = null, params object[] urlPathParams)
		{
			try
			{
				// Path parameters are appended as extra segments in order: apiPath /documents with
				// parameters abc and 5 gives ENDPOINT/documents/abc/5. Values are inserted with
				// ToString and are not escaped.
				string url = ENDPOINT + apiPath;
				if (urlPathParams != null && urlPathParams.Length > 0)
				{
					url += string.Join(""
						, urlPathParams.Select(p => "/" + p.ToString()).ToArray());
				}

				var wr = (HttpWebRequest)HttpWebRequest.Create(url);
				// An explicit method wins; otherwise a body means POST and no body means GET.
				wr.Method = httpMethod ?? (bodyContent != null ? "POST" : "GET");
				wr.Accept = "application/json";
				// Default for JSON bodies; a custom body such as multipart overwrites it in
				// applyToAndGetContent.
				wr.ContentType = "application/json;charset=UTF-8";
				if (!string.IsNullOrEmpty(SESSION_TOKEN))
					wr.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + SESSION_TOKEN);

				// With no body, a POST still gets Content-Length 0.
				if (bodyContent != null)
				{
                    byte[] bodyContentBytes;
					if (bodyContent is ICustomWebRequestBody customWR)
						bodyContentBytes = customWR.applyToAndGetContent(wr);
					else
					{
						var bodyContentSerialized = JsonConvert.SerializeObject(bodyContent, SerializationSettings);
						bodyContentBytes = Encoding.UTF8.GetBytes(bodyContentSerialized);
					}

                    // ContentLength must be set before GetRequestStream, and it equals the exact
                    // byte count written next.
                    wr.ContentLength = bodyContentBytes.Length;
                    var requestStream = wr.GetRequestStream();
                    requestStream.Write(bodyContentBytes, 0, bodyContentBytes.Length);
                    requestStream.Close();
                }
				else if (string.Equals("POST", wr.Method, StringComparison.InvariantCultureIgnoreCase))
					wr.ContentLength = 0;

				return wr.GetResponse();
			}
			catch (WebException wex)
			{
				// No response means a transport failure, such as a refused connection, and the
				// original exception is rethrown unchanged.
				if (wex.Response == null)
					throw;

				// A recognized error body becomes a client exception and its response is disposed
				// here; an unrecognized one rethrows the WebException, leaving its response to the
				// caller.
				var exAit = Remote.Exceptions.ServerWellKnownException.TryParse(wex.Response, commonStatusExceptions);
				if (exAit != null)
				{
					wex.Response.Dispose();
					throw exAit;
				}

				throw;
			}
		}

        /// <summary>
        /// Plain GET against ENDPOINT plus uri; the caller owns and must dispose the returned
        /// stream.
        /// </summary>
        public Stream DownloadUri(string uri)
        {
			var wr = WebRequest.Create(ENDPOINT + uri);
            wr.Method = "GET";
            return wr.GetResponse().GetResponseStream();
        }

		/// <summary>
		/// Copies in 4 KB chunks until Read returns 0 and returns the byte total; neither stream is
		/// rewound or closed.
		/// </summary>
		public static int CopyStreamToEnd(Stream input, Stream output) 
		{
			int count = 0;
			byte[] buffer = new byte[4096];
			int n;
			while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				output.Write(buffer, 0, n);
				count += n;
			}
			return count;
		}

		public static byte[] CopyStreamToByteArray(Stream input)
		{
			MemoryStream ms = new MemoryStream();
			CopyStreamToEnd(input, ms);
			return ms.ToArray();
		}
	}
}
