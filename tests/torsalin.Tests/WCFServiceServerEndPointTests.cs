using System;
using System.Diagnostics;
using System.IO;
using System.Net;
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
        // a loopback port that is free, and the one after it too
        private static int FreePortPair()
        {
            while (true)
            {
                var first = new TcpListener(IPAddress.Loopback, 0);
                first.Start();
                int port = ((IPEndPoint)first.LocalEndpoint).Port;
                var second = new TcpListener(IPAddress.Loopback, port + 1);
                try
                {
                    second.Start();
                    second.Stop();
                    return port;
                }
                catch (SocketException)
                {
                }
                finally
                {
                    first.Stop();
                }
            }
        }

        [Fact]
        public void AvailablePortSkipsHeldPortsAndFallsBackToAlternateRange()
        {
            int free = FreePortPair();
            var held = new TcpListener(IPAddress.Loopback, 0);
            held.Start();
            try
            {
                int heldPort = ((IPEndPoint)held.LocalEndpoint).Port;
                Assert.Equal(free, WCFServiceServerEndPoint.GetAvailablePort(new[] { heldPort, free }, free + 1));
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
                Thread.Sleep(1000);
                Assert.Contains("starting service", log.ToString());
                Assert.DoesNotContain("bw - closing service instance", log.ToString());
                endPoint.Stop();
                Assert.Contains("bw - closing service instance", log.ToString());
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }
    }
}
