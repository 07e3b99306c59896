using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using DRARIRA.Communication;
using DRARIRA.Pattern.FountainConnection;

namespace DRARIRA.Tests
{
    /// <summary>
    /// The Fountain Control Service started through its OnStart, as mono-service starts it, a CPQClient as the Default
    /// Pattern Service uses it, and a UDP socket on loopback in place of the cRIO.
    /// </summary>
    public abstract class ServiceTest : IDisposable
    {
        protected const int LocalPort = 5152;
        protected const int CRioPort = 30097;
        protected static readonly IPAddress Localhost = IPAddress.Parse("127.0.0.1");

        private readonly StartedService _service = new StartedService();
        protected readonly CPQClient Client = new CPQClient();
        protected readonly UdpClient CRio;

        protected ServiceTest()
        {
            CRio = new UdpClient(new IPEndPoint(Localhost, CRioPort));
            CRio.Client.ReceiveTimeout = 5000;
            Client.ResetThreshold();
        }

        protected static List<string> L(params string[] names)
        {
            return new List<string>(names);
        }

        protected void Connect()
        {
            Client.SetCRIOAddress(Localhost, LocalPort, CRioPort);
        }

        protected byte[] Receive()
        {
            IPEndPoint from = null;
            return CRio.Receive(ref from);
        }

        protected bool NothingReceived()
        {
            CRio.Client.ReceiveTimeout = 1000;
            try
            {
                Receive();
                return false;
            }
            catch (SocketException)
            {
                return true;
            }
            finally
            {
                CRio.Client.ReceiveTimeout = 5000;
            }
        }

        public void Dispose()
        {
            Client.Close();
            _service.Halt();
            CRio.Close();
        }

        private class StartedService : FountainControlService
        {
            public StartedService()
            {
                OnStart(null);
            }

            public void Halt()
            {
                OnStop();
            }
        }
    }
}
