/*
 * Root of the library's public exception types. Its constructors are internal, so callers can
 * catch it but only this assembly creates instances.
 */
using System;

namespace com.garreza.aiutino.apiclient.Exceptions
{
    public class AitClientException : Exception
    {
        internal AitClientException() { }

        internal AitClientException(string message) : base(message) { }

        internal AitClientException(string message, Exception innerException) : base(message, innerException) { }
    }
}
