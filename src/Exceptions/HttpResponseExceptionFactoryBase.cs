/*
 * Turns the HTTP status of a failed WebResponse into a client exception. FromWebResponse picks one
 * of three virtual builder methods, so subclasses such as the login factory only override those
 * methods to change which exception types come out. It returns null for non-HTTP responses and for
 * any status other than 400, 404, 409 and 500, which leaves those cases to the caller.
 */
using System.Net;

namespace com.garreza.aiutino.apiclient.Exceptions
{
    internal class HttpResponseExceptionFactoryBase : IHttpResponseExceptionFactory
    {
        public virtual AitClientException BadRequest() => new AitClientException("Bad request");
        public virtual AitClientException InternalServerError() => new AitClientException("Internal Server Error");
        public virtual AitClientException NotFound() => new AitObjectNotFoundException("Object not found");

        /// <summary>
        /// Each access builds a new factory; nothing is cached.
        /// </summary>
        public static HttpResponseExceptionFactoryBase Instance => new HttpResponseExceptionFactoryBase();

        public AitClientException FromWebResponse(WebResponse resp)
        {
            var statusCode = (resp as HttpWebResponse)?.StatusCode;
            if (statusCode != null)
            {
                switch (statusCode)
                {
                    case HttpStatusCode.BadRequest: return BadRequest();
                    case HttpStatusCode.NotFound:
                    case HttpStatusCode.Conflict: return NotFound();
                    case HttpStatusCode.InternalServerError: return InternalServerError();
                }
            }
            return null;
        }
    }
}
