/*
 * Build-time session errors, with one nested subclass for each missing setting: host, port, user
 * name and password. The static helpers return the specific subclass typed as the base, so callers
 * can catch SessionBuildException broadly or a nested type precisely. Each one is created without
 * a message.
 */
namespace com.garreza.aiutino.apiclient.Exceptions
{
    public class SessionBuildException : SessionException
    {
        public class SessionBuildMissingHostException : SessionBuildException { }
        public class SessionBuildMissingPortException : SessionBuildException { }
        public class SessionBuildMissingUsernameException : SessionBuildException { }
        public class SessionBuildMissingPasswordException : SessionBuildException { }

        public static SessionBuildException MissingHost() => new SessionBuildMissingHostException();
        public static SessionBuildException MissingPort() => new SessionBuildMissingPortException();
        public static SessionBuildException MissingUsername() => new SessionBuildMissingUsernameException();
        public static SessionBuildException MissingPassword() => new SessionBuildMissingPasswordException();
    }
}
