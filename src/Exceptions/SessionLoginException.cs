/*
 * Login failures, with nested subclasses for an unknown user, a rejected request and a server
 * error. Factory is passed to the HTTP call during login, so a 404 or 409 becomes
 * SessionLoginUserNotFoundException and a 500 becomes SessionLoginServerException.
 * SessionImpl.open stops retrying early only on the user-not-found case.
 */
namespace com.garreza.aiutino.apiclient.Exceptions
{
    public class SessionLoginException : SessionException
    {
        public class SessionLoginUserNotFoundException : SessionLoginException { }
        public class SessionLoginBadRequestException : SessionLoginException { }
        public class SessionLoginServerException : SessionLoginException { }

        public SessionLoginException() { }

        public SessionLoginException(string message) : base(message) { }

        public static IHttpResponseExceptionFactory Factory { get; } = new FactoryImpl();

        private class FactoryImpl : HttpResponseExceptionFactoryBase
        {
            /// <summary>
            /// A 400 during login throws the bad-request exception from here instead of returning
            /// it.
            /// </summary>
            public override AitClientException BadRequest() => throw new SessionLoginBadRequestException();
            public override AitClientException InternalServerError() => new SessionLoginServerException();
            public override AitClientException NotFound() => new SessionLoginUserNotFoundException();
        }
    }
}
