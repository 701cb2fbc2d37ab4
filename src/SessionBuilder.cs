/*
 * Collects connection settings and credentials through chained setters, then validates them in
 * build and creates a SessionImpl. The private constructor makes DefaultBuilder the entry point.
 */
using com.garreza.aiutino.apiclient.Exceptions;
using com.garreza.aiutino.apiclient.Impl;

namespace com.garreza.aiutino.apiclient
{
    public class SessionBuilder : ISessionBuilder
    {
        public static ISessionBuilder DefaultBuilder()
		{
			return new SessionBuilder();
        }

        SessionBuilder() { }

        /// <summary>
        /// Host and port default to an HTTPS endpoint on port 443; user name and password have no
        /// default.
        /// </summary>
        string _host = "https://api.vendor.example";
        int _port = 443;
        string _userName;
        string _password;

        public SessionBuilder host(string host)
        {
            _host = host;
            return this;
        }

        public SessionBuilder port(int port)
        {
            _port = port;
            return this;
        }

        public SessionBuilder userName(string userName)
        {
            _userName = userName;
            return this;
        }

        public SessionBuilder password(string password)
        {
            _password = password;
            return this;
        }

        /// <summary>
        /// Checks run in the order host, port, user, password, so the first missing setting decides
        /// the exception; the port must lie in 1 to 65535.
        /// </summary>
        public ISession build()
        {
            if (string.IsNullOrEmpty(_host))
                throw SessionBuildException.MissingHost();
			if (_port < 1 || _port > 65535)
				throw SessionBuildException.MissingPort();
			if (string.IsNullOrEmpty(_userName))
				throw SessionBuildException.MissingUsername();
			if (string.IsNullOrEmpty(_password))
				throw SessionBuildException.MissingPassword();

			return new SessionImpl(_host, _port, _userName, _password);
        }
    }
}
