/*
 * Runs AitServer.dll as a child dotnet process for any test class that takes StubServer as a
 * fixture, and builds sessions aimed at its port.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace com.garreza.aiutino.apiclient.Tests
{
    // Starts the stand-in server (stubs/AitServer, built beside the tests) on 127.0.0.1 at a free port,
    // with pages of two items, and stops it when the tests that share it are done.
    public sealed class StubServer : IDisposable
    {
        public const string UserName = "demo";
        public const string Password = "demo-pass";

        private readonly Process process;

        public int Port { get; }

        public StubServer()
        {
            // Port 0 lets the system pick a free port; the listener is stopped so the server can
            // bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var started = new ManualResetEventSlim();
            process = new Process
            {
                StartInfo = new ProcessStartInfo("dotnet", $"AitServer.dll --urls http://127.0.0.1:{Port} --PageSize 2")
                {
                    WorkingDirectory = AppContext.BaseDirectory,
                    RedirectStandardOutput = true,
                },
            };
            // Start returns before the server listens, so the constructor waits up to 60 seconds
            // for the host's Application started line on standard output.
            process.OutputDataReceived += (sender, e) => { if (e.Data?.Contains("Application started") == true) { started.Set(); } };
            process.Start();
            process.BeginOutputReadLine();
            if (!started.Wait(TimeSpan.FromSeconds(60)))
            {
                // Kills the process before throwing, so it is not left running.
                Dispose();
                throw new TimeoutException("The stand-in server did not start");
            }
        }

        /// <summary>
        /// Builds without logging in; the defaults are the user and password the tests log in with.
        /// </summary>
        public ISession newSession(string userName = UserName, string password = Password)
            => SessionBuilder.DefaultBuilder().host("http://127.0.0.1").port(Port).userName(userName).password(password).build();

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
