/*
 * Tests a WCF server endpoint helper: choosing a free port from candidates with a fallback, and
 * starting, stopping and restarting the host of an echo service. A service name holding a new GUID
 * keeps each run's address apart.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Xunit;

namespace torsalin.Tests
{
    [ServiceContract]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class EchoService
    {
        [OperationContract]
        public string Echo(string text)
        {
            return text;
        }
    }

    public class WCFServiceServerEndPointTests
    {
        // a port that the code under test sees as free (no TCP connection or listener, no UDP listener), and the one after it too
        private static int FreePortPair()
        {
            while (true)
            {
                // Port 0 lets the system pick a free port. The loop retries until that port and
                // the next both show no use.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                if (!InUse(port) && !InUse(port + 1))
                {
                    return port;
                }
            }
        }

        private static bool InUse(int port)
        {
            IPGlobalProperties ipg = IPGlobalProperties.GetIPGlobalProperties();
            // Any TCP connection on that local port, any TCP listener or any UDP listener counts
            // as in use.
            return ipg.GetActiveTcpConnections().Any(n => n.LocalEndPoint.Port == port)
                || ipg.GetActiveTcpListeners().Any(n => n.Port == port)
                || ipg.GetActiveUdpListeners().Any(n => n.Port == port);
        }

        [Fact]
        public void AvailablePortSkipsHeldPortsAndFallsBackToAlternateRange()
        {
            int heldPort = FreePortPair();
            var held = new TcpListener(IPAddress.Loopback, heldPort);
            held.Start();
            try
            {
                // With heldPort taken, the next candidate is expected. When no candidate is free,
                // the search is expected to go on from the second argument, skipping the held
                // port.
                Assert.Equal(heldPort + 1, WCFServiceServerEndPoint.GetAvailablePort(new[] { heldPort, heldPort + 1 }, heldPort + 2));
                Assert.Equal(heldPort + 1, WCFServiceServerEndPoint.GetAvailablePort(new[] { heldPort }, heldPort));
            }
            finally
            {
                held.Stop();
            }
        }

        [Fact]
        public void StartFindsThePortAndStopClosesTheHost()
        {
            int port = FreePortPair();
            string name = "Echo" + Guid.NewGuid().ToString("N");
            var endPoint = new WCFServiceServerEndPoint(name, new EchoService(), new BasicHttpBinding(), new[] { port }, port + 1);
            endPoint.Start();
            // serviceURI may still be null when Start returns, so the test waits up to 100 × 100
            // ms = 10 s.
            for (int wait = 0; endPoint.serviceURI == null && wait < 100; wait++)
            {
                Thread.Sleep(100);
            }
            Assert.EndsWith(":" + port + "/" + name, endPoint.serviceURI);
            // service.log stays open for writing: the same lines are read from a listener of the test's own
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            try
            {
                endPoint.Stop();
                Assert.Contains("bw - closing service instance", log.ToString());
                // started again, it runs until it is stopped again
                log.GetStringBuilder().Clear();
                endPoint.Start();
                // The pause gives the restarted host time to log its start, and shows it still
                // running, not closed, before the second Stop.
                Thread.Sleep(1000);
                Assert.Contains("starting service", log.ToString());
                Assert.DoesNotContain("bw - closing service instance", log.ToString());
                endPoint.Stop();
                Assert.Contains("bw - closing service instance", log.ToString());
            }
            finally
            {
                // Trace listeners are shared by the whole process, so this one is removed even
                // after a failure.
                Trace.Listeners.Remove(listener);
            }
        }
    }
}
