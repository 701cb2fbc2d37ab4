/*
 * Lookup failure for remote objects. HttpResponseExceptionFactoryBase returns it for both 404 and
 * 409 responses.
 */
using System;

namespace com.garreza.aiutino.apiclient.Exceptions
{
    public class AitObjectNotFoundException : AitClientException
    {
        internal AitObjectNotFoundException() { }

        internal AitObjectNotFoundException(string message) : base(message) { }

        internal AitObjectNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
