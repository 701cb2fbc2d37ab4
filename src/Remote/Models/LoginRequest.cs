/*
 * Credentials sent as the JSON body of a login request.
 */
namespace com.garreza.aiutino.apiclient.Remote.Models
{
    class LoginRequest
    {
        public string userName { get; set; }
        public string userPass { get; set; }
    }
}
