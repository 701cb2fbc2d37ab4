/*
 * Holds one shared, mutable configuration object whose API version string defaults to v1.
 */
namespace com.garreza.aiutino.apiclient
{
    public class AitClientConfiguration
    {
        public static AitClientConfiguration Instance { get; private set; } = new AitClientConfiguration();

        public string API_VERSION { get; set; } = "v1";
    }
}
