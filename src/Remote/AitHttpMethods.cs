/*
 * Method names for requests that CallApiGetResponse cannot infer from the body.
 */
namespace com.garreza.aiutino.apiclient.Remote
{
    class AitHttpMethods
    {
        public const string DELETE = "DELETE";
        public const string PUT = "PUT";
    }
}
