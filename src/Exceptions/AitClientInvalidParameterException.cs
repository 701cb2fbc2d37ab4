/*
 * Signals a rejected argument value by folding the parameter name, the value and an optional
 * detail into one message.
 */
namespace com.garreza.aiutino.apiclient.Exceptions
{
    public class AitClientInvalidParameterException : AitClientException
    {
        /// <summary>
        /// With paramName pageNumber, value 0 and no detail, the message is "Parameter pageNumber
        /// value 0 is invalid! ", ending in a space.
        /// </summary>
        internal AitClientInvalidParameterException(string paramName, object actualValue, string message = "")
            : base($"Parameter {paramName} value {actualValue} is invalid! {message}")
        { }
    }
}
