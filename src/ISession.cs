/*
 * Public entry points. A fluent builder sets the connection settings and then creates a session,
 * and the session logs in on open and hands out workflows. ISessionContainer lets an object carry
 * the session it was loaded through.
 */
using com.garreza.aiutino.apiclient.Exceptions;
using com.garreza.aiutino.apiclient.Impl;
using System.Collections.Generic;

namespace com.garreza.aiutino.apiclient
{
    public interface ISessionBuilder
    {
        SessionBuilder host(string host);
        SessionBuilder port(int port);
        SessionBuilder userName(string userName);
        SessionBuilder password(string password);
        ISession build();
    }

    public interface ISession
    {
        bool IsOpen();
        void open();
        void close(string reason);

        IList<IWorkflow> getWorkflows();

        IWorkflow getWorkflow(string workflowId);
    }

    internal interface ISessionContainer
    {
        ISession Session { get; set; }
    }
}
