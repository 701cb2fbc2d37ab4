/*
 * Internal cast failure, raised when an interface argument is not the concrete implementation this
 * library needs.
 */
using System;

namespace com.garreza.aiutino.apiclient.Exceptions
{
    internal class AitInvalidCastException : InvalidCastException
    {
        public AitInvalidCastException(Type interfaceType, Type expectedType, string paramName)
            : base($"Parameter {paramName} of type {interfaceType} is expected to be {expectedType}")
        { }
    }
}
