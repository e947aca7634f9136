using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using System.Diagnostics;
using System.Threading;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Discovery;
using System.Net;
using System.Net.Sockets;
using System.IO;


namespace torsalin
{
    public class WCFServiceServerEndPoint
    {
        protected Thread workerThread = null;

        public string serviceName;
        public string mutexName;
        public string serviceURI;

        protected Mutex ServiceHostMutex;

        //this is the binding used for the service
        protected Binding binding = null;

        //this is the prefered ports to run the service on
        protected int[] preferredPorts;

        //this is the port that we will scan from to find an available port
        protected int alternatePort;

        //this is the port that we will run the service on.
        protected int hostPort;

        //this is the service host that will advertise and expose the service 
        //called by the client.
        private ServiceHost serviceHost = null;

        //this is the instance of your service that will be called
        private object serviceInstance = null;

        private IPAddress thisMachine;

        private bool stopRequested;

        //this is how we turn on and off the console writes -  default is on
        public Boolean LogMessages = true;

        public WCFServiceServerEndPoint(string serviceName, object myService, Binding binding,int[] preferredPorts, int alternatePort)
        {

            this.serviceName = serviceName;
            this.mutexName = serviceName + "Mutex";
            this.serviceInstance = myService;
            this.binding = binding;
            this.preferredPorts = preferredPorts;
            this.alternatePort = alternatePort;

            //find out what my ip is...
            IPAddress[] addresses = Dns.GetHostAddresses(Environment.MachineName);
            foreach (IPAddress adr in addresses)
            {
                if (adr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    this.thisMachine = adr;
                    break;
                }
            }
            
            // setup our logging 
            try
            {
                var stream = File.Create("service.log");
                var tracer = new TextWriterTraceListener(stream);
                Trace.Listeners.Add(tracer);
                Trace.AutoFlush = true;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// This method starts the service
        /// </summary>
        public void Start()
        {
            //here we are just starting our thread.
            this.stopRequested = false;
            this.workerThread = new Thread(new ThreadStart(this.DoWork));
            this.workerThread.Start();
        }

        /// <summary>
        /// This method stops the service
        /// </summary>
        public void Stop()
        {
            this.stopRequested = true;
            this.workerThread.Join();
        }

        /// <summary>
        /// This is the ThreadStart method
        /// </summary>
        private void DoWork()
        {
            // we only want one instance of each COM service running 
            //simultaneously
            this.ServiceHostMutex = new Mutex(false, this.mutexName);
            var acquired = this.ServiceHostMutex.WaitOne(0);

            if (!acquired)
            {
                Trace.WriteLineIf(this.LogMessages, "service already running");
                return;
            }

            Trace.WriteLineIf(this.LogMessages, "Checking for available ports");

            //Get an available host port
            try
            {
                this.hostPort = WCFServiceServerEndPoint.GetAvailablePort(this.preferredPorts, this.alternatePort);

                if (this.hostPort == 0)
                {
                    Trace.WriteLineIf(this.LogMessages, String.Format("Exception occured locating available ports {0} \n No Available Port Found", this.serviceURI));
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(this.LogMessages, String.Format("Exception occured locating available ports {0} \n Message = {1}", this.serviceURI, e.Message));
            }

            //set up the uri for the service
            //we have three different types of bindings we are using here
            //either the (a) http binding ("http://"), && , (b) named pipes binding ("net.pipe://"), or tcp binding ("net.tcp://")
            if (binding is BasicHttpBinding || binding is WSHttpBinding)
            {
                this.serviceURI = "http://" + this.thisMachine.ToString() + ":" + this.hostPort + "/" + serviceName;
            }
            else if (binding is NetNamedPipeBinding)
            {
                this.serviceURI = "net.pipe://" + this.thisMachine.ToString() + ":" + this.hostPort + "/" + serviceName;
            }
            else if (binding is NetTcpBinding)
            {
                this.serviceURI = "net.tcp://" + this.thisMachine.ToString() + ":" + this.hostPort + "/" + serviceName;
            }

            //note:  Here the serviceinstance that we're passing in constructor implements our wcf interface contract for the service

            Trace.WriteLineIf(this.LogMessages, "starting service");

            try
            {
                //here we create the service host
                this.serviceHost = new ServiceHost(this.serviceInstance);

                //add our service endpoint
                //this creates the port for listening
                //the contract is the service instance's class where that is attributed, else the interface it implements
                Type contract = this.serviceInstance.GetType();
                if (!Attribute.IsDefined(contract, typeof(ServiceContractAttribute), false))
                {
                    contract = contract.GetInterfaces().First(i => Attribute.IsDefined(i, typeof(ServiceContractAttribute), false));
                }
                this.serviceHost.AddServiceEndpoint(contract, binding, serviceURI);

                //this is the mex endpoint. this code is used by client to get introspected information regarding the service. 
                //the uri looks self explanitory
                this.serviceHost.Description.Behaviors.Add(new ServiceMetadataBehavior());
                this.serviceHost.AddServiceEndpoint(typeof(IMetadataExchange), binding, serviceURI + "/mex");

                //add our service discovery host
                //this will be non-instrusive and discreet udp broadcast
                ServiceDiscoveryBehavior discoveryEndpointBehavior = new ServiceDiscoveryBehavior();
                discoveryEndpointBehavior.AnnouncementEndpoints.Add(new UdpAnnouncementEndpoint());
                this.serviceHost.Description.Behaviors.Add(discoveryEndpointBehavior);
                this.serviceHost.AddServiceEndpoint(new UdpDiscoveryEndpoint());

                //make sure we have exception details
                ServiceDebugBehavior debugBehavior = this.serviceHost.Description.Behaviors.Find<ServiceDebugBehavior>();
                debugBehavior.IncludeExceptionDetailInFaults = true;

                //open our host
                this.serviceHost.Open();

                //everything looks good, yeah!
                Thread.Sleep(200);
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(this.LogMessages, String.Format("Exception occured starting service {0} Message = {1}", this.serviceURI, e.Message));
            }

            try
            {
                //here we enter the loop that checks the state of the thread.  
                //if the thread is turned off, we gracefully shutdown the service.
                while (!this.stopRequested)
                {
                    lock (this.serviceInstance)
                    {
                    }
                    Thread.Sleep(200);
                }

                //gracefully close our host
                Trace.WriteLineIf(this.LogMessages, "bw - closing service instance....");
                this.serviceHost.Close();
                Trace.WriteLineIf(this.LogMessages, "bw - closed service instance....");
                this.serviceHost.Close();
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(this.LogMessages, "bw, ex = " + e.Message);
            }

            //let the next instance of this service run
            this.ServiceHostMutex.ReleaseMutex();
            this.ServiceHostMutex.Close();
        }//end dowork()

        public static int GetAvailablePort(int[] preferedPorts, int alternateStartPort)
        {
            IPEndPoint[] ipep;

            //Create a list of ports that are in use...
            List<int> portArray = new List<int>();

            //Get the array of IPEndPoint objects that contains information about active TCP connections...
            IPGlobalProperties ipg = IPGlobalProperties.GetIPGlobalProperties();
            TcpConnectionInformation[] connections = ipg.GetActiveTcpConnections();

            //Get all the ports currently used by active TCP Connections - add to list...
            foreach (int port in preferedPorts)
            {
                portArray.AddRange(from n in connections
                                   where n.LocalEndPoint.Port == port
                                   select n.LocalEndPoint.Port);

                // Get an array of IPEndPoint objects that contains information about active TCP listeners (servers)...
                ipep = ipg.GetActiveTcpListeners();

                //Get all the ports currently used by TCP listeners - add to list
                portArray.AddRange(from n in ipep
                                   where n.Port == port
                                   select n.Port);

                // Get an array of IPEndPoint objects that contains information about active UDP listeners (servers)...
                ipep = ipg.GetActiveUdpListeners();

                //Get all the ports currently used by UDP listeners - add to list
                portArray.AddRange(from n in ipep
                                   where n.Port == port
                                   select n.Port);

                //If not in use, return this port
                if (!portArray.Contains(port))
                {
                    return port;
                }
            }

            // No Prefered Port Available
            //Get all the ports currently used by active TCP Connections - add to list...
            portArray.AddRange(from n in connections
                               where n.LocalEndPoint.Port >= alternateStartPort
                               select n.LocalEndPoint.Port);

            // Get an array of IPEndPoint objects that contains information about active TCP listeners (servers)...
            ipep = ipg.GetActiveTcpListeners();

            //Get all the ports currently used by TCP listeners - add to list
            portArray.AddRange(from n in ipep
                               where n.Port >= alternateStartPort
                               select n.Port);

            // Get an array of IPEndPoint objects that contains information about active UDP listeners (servers)...
            ipep = ipg.GetActiveUdpListeners();

            //Get all the ports currently used by UDP listeners - add to list
            portArray.AddRange(from n in ipep
                               where n.Port >= alternateStartPort
                               select n.Port);

            // find available port in alternate range
            for (int port = alternateStartPort; port < int.MaxValue; port++)
            {
                if (!portArray.Contains(port))
                {
                    return port;
                }
            }

            //None found.
            return 0;
        }

        static object Locker = new Object();
    }
}
