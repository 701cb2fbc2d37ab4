/*
 * Base for session failures, which separates build and login errors from other client exceptions.
 */
namespace com.garreza.aiutino.apiclient.Exceptions
{
    public class SessionException : AitClientException
    {
        internal SessionException() { }

        internal SessionException(string message) : base(message) { }
    }
}
