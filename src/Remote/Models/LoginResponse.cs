/*
 * Receives the session token from a login response.
 */
namespace com.garreza.aiutino.apiclient.Remote.Models
{
    class LoginResponse
    {
        public string token { get; set; }
    }
}
