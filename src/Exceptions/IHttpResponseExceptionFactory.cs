/*
 * Produces AitClientException instances for HTTP failures, either for one fixed status or built
 * from a received WebResponse.
 */
using System.Net;

namespace com.garreza.aiutino.apiclient.Exceptions
{
    public interface IHttpResponseExceptionFactory
    {
        AitClientException BadRequest();
        AitClientException NotFound();
        AitClientException InternalServerError();
        AitClientException FromWebResponse(WebResponse resp);
    }
}
