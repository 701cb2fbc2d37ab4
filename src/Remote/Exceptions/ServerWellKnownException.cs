/*
 * Turns HTTP error responses into client exceptions: TryParse asks an optional factory first, then
 * reads the body as a JSON error message and wraps it in ServerWellKnownException. A null result
 * tells the caller to rethrow the original error.
 */
using System.IO;
using com.garreza.aiutino.apiclient.Exceptions;
using Newtonsoft.Json;

namespace com.garreza.aiutino.apiclient.Remote.Exceptions
{
	public class ExceptionHttpResponseMessage
	{
        public string ExceptionID { get; set; }

        public string Message { get; set; }

		public string ExceptionMessage { get; set; }

		public string ExceptionType { get; set; }
	}

    public class ServerWellKnownException : AitClientException
    {
        /// <summary>
        /// The server's Message becomes the exception message; the whole parsed object stays
        /// available through ServerMessage.
        /// </summary>
        internal ServerWellKnownException(ExceptionHttpResponseMessage m) : base(m.Message) 
        {
			ServerMessage = m;
        }

        public string ID { get { return ServerMessage.ExceptionID; } }

		public string ExceptionMessage { get { return ServerMessage.ExceptionMessage; } }

		internal static AitClientException TryParse(System.Net.WebResponse resp, IHttpResponseExceptionFactory exBuilder = null)
		{
			if (exBuilder != null)
			{
				var ex = exBuilder.FromWebResponse(resp);
                if (ex != null)
					return ex;
			}

			try
			{
				using (var sr = new StreamReader(resp.GetResponseStream()))
				{
					var str = sr.ReadToEnd();
					var obj = JsonConvert.DeserializeObject<ExceptionHttpResponseMessage>(str);
					if (obj != null)
					{
						// Accepted only when an exception id is present or the message is
						// non-empty; any read or JSON failure is swallowed and null is returned.
						if (obj.ExceptionID != null || !string.IsNullOrEmpty(obj.Message))
							return new ServerWellKnownException(obj);
					}
				}
			}
			catch (System.Exception) { }

			return null;
		}

		public ExceptionHttpResponseMessage ServerMessage
		{
			get;
			private set;
		}
	}

}
