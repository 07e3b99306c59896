/*
 * Exchanges UDP packets with a cRIO controller: callers send raw command packets through
 * SendPacket, while an asynchronous receive loop decodes the controller's status packets into
 * bollard, pump and environmental flag arrays. Each receive callback arms the next receive, so the
 * loop runs until the socket is closed. The lock object guards sends and the flag arrays, so
 * GetResources hands out copies that all come from one packet. A flag recording whether the last
 * exchange worked limits socket failures to one status e-mail until the controller is reached or
 * heard from again.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using DRARIRA.GlobalComponents;

namespace DRARIRA.Communication
{
    class cRIORelay
    {
        private const int EndPointDefaultPort = 30096;
        private const int LocalDefaultPort = 5151;
        private const string DefaultCRIOAddress = "fountain-controller.example";

        /// <summary>
        /// Static, so every instance shares one socket; setting an address on any instance closes
        /// whichever socket was open before.
        /// </summary>
        private static UdpClient _udpClient;

        /// <summary>
        /// Starts false, so a socket error before any successful send or receive is logged but not
        /// e-mailed; it becomes true after each successful send and each packet from the
        /// controller's address.
        /// </summary>
        private bool _udpClientLastPacketOK;
        private IPEndPoint _udpCRioEndpoint;

        private readonly bool[] _bollardsState = new bool[FountainConstants.BollardCount];
        private readonly bool[] _pumpState = new bool[FountainConstants.PumpCount];
        private readonly bool[] _environState = new bool[FountainConstants.ReportedEnvironmentalStates];

        private readonly object _monitor = new object();

        private readonly EventLogWriter _eventLogWriter = new EventLogWriter("Fountain Control System");

        public cRIORelay(IPAddress address, int localPort, int endPointPort)
        {
            SetCRIOAddress(address, localPort, endPointPort);
        }

        /// <summary>
        /// Resolves the default host name and uses the first address returned; if resolution throws
        /// a SocketException, a fixed fallback address is used with the same default ports.
        /// </summary>
        public cRIORelay()
        {
            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(DefaultCRIOAddress);
                SetCRIOAddress(hostEntry.AddressList[0], LocalDefaultPort, EndPointDefaultPort);
            }
            catch (SocketException)
            {
                _eventLogWriter.WriteToLog(EventLogEntryType.Warning,
                    "Couldn't resolve the default cRIO address of fountain-controller.example, so falling back to a hardcoded IP.");
                SetCRIOAddress(IPAddress.Parse("203.0.113.80"), LocalDefaultPort, EndPointDefaultPort);
            }
        }

        private void SetCRIOAddress(IPAddress address, int localPort, int endPointPort)
        {
            if (_udpClient != null)
                _udpClient.Close();

            // This check runs after the previous socket is closed, so when it throws no socket is
            // left open.
            if(localPort == endPointPort)
                throw new Exception("Local port and end point port cannot be the same");

            _udpClient = new UdpClient(localPort);
            _udpCRioEndpoint = new IPEndPoint(address, endPointPort);
            // Starts the receive loop that PacketReceived keeps going.
            BeginAsyncReceive();
        }

        public void Close()
        {
            _udpClient.Close();
            _udpClient = null;
        }

        public void SendPacket(byte[] packet)
        {
            lock (_monitor)
            {
                try
                {
                    _udpClient.Send(packet, packet.Length, _udpCRioEndpoint);
                    _udpClientLastPacketOK = true;
                }
                catch (SocketException ex)
                {
                    ProcessSocketException(ex);
                }
            }
        }

        private void ProcessSocketException(SocketException ex)
        {
            // Only a change from working to failing sends an e-mail; the flag then stays false, so
            // later errors are only logged until a good send or a received packet sets it again.
            if (_udpClientLastPacketOK)
            {
                var message =
                    "Help!\r\n\r\nI'm trying to talk to the cRIO, but when I do so I just get this error:\r\n\r\n{0}\r\n\r\n" +
                    "Help me find my friend! I'll stop complaining about this until we find him.\r\n\r\nThanks,\r\nBrareto Fountain Server";
                EmailModule.SendStatusEmail("HELP! I can't talk to the cRIO!", String.Format(message, ex.Message));
                _udpClientLastPacketOK = false;
                _eventLogWriter.WriteToLog(EventLogEntryType.Information, "Sent e-mail to Weldefen-Status");
            }
            _eventLogWriter.WriteToLog(EventLogEntryType.Error, "The following exception occured while sending a packet to the cRIO:\n\n" + ex.ToString());
        }

        private void BeginAsyncReceive()
        {
            try
            {
                _udpClient.BeginReceive(PacketReceived, _udpClient);
            }
            catch (SocketException ex)
            {
                // The error is logged and e-mailed, not thrown: this also runs on the receive callback's
                // thread, where an exception would end the whole process.
                ProcessSocketException(ex);

                //An "Connection reset" exception happens when you send data to the UDP client and nothing is listening. Swallow it and listen again.
                if (ex.SocketErrorCode == SocketError.ConnectionReset)
                    BeginAsyncReceive();
            }
        }

        private void PacketReceived(IAsyncResult ar)
        {
            IPEndPoint remoteEndPoint = null;
            UdpClient udpClientTemp = (UdpClient)ar.AsyncState;
            byte[] packet;
            try
            {
                // EndReceive fills remoteEndPoint with the sender; after Close disposes the
                // socket, this throws ObjectDisposedException, which ends the loop.
                packet = udpClientTemp.EndReceive(ar, ref remoteEndPoint);
            }
            catch (ObjectDisposedException)
            {
                return; //don't try to start a new receive, it will just fail immediately
            }
            catch (SocketException ex)
            {
                ProcessSocketException(ex);
                BeginAsyncReceive();
                return;
            }

            //Only packets coming from the cRIO carry its state; anything else is ignored.
            if (remoteEndPoint == null || !remoteEndPoint.Address.Equals(_udpCRioEndpoint.Address))
            {
                BeginAsyncReceive();
                return;
            }

            // A packet from the controller ends the failure state, and the recovery is logged
            // once.
            if (!_udpClientLastPacketOK)
                _eventLogWriter.WriteToLog(EventLogEntryType.Information, "Packet received again from cRIO, everything is back to normal.");
            _udpClientLastPacketOK = true;

            try
            {
                // Packets of any other length leave all three arrays unchanged.
                if (packet.Length != PacketSizeConstants.CRioStatus)
                    _eventLogWriter.WriteToLog(EventLogEntryType.Warning,
                        "UDP packet received of size " + packet.Length + " rather than the expected size. The packet is being ignored");
                else
                {
                    lock (_monitor)
                    {
                        for (int i = 0; i < FountainConstants.BollardCount; i++)
                        {
                            // Bit i of byte 0 is bollard i; for example a first byte of 0x05 marks
                            // bollards 0 and 2 on and the rest off. Bytes 1 and 2 hold the pump
                            // and environmental flags the same way.
                            _bollardsState[i] = (packet[0] & (1 << i)) != 0;
                        }

                        for (int i = 0; i < FountainConstants.PumpCount; i++)
                        {
                            _pumpState[i] = (packet[1] & (1 << i)) != 0;
                        }

                        for (int i = 0; i < FountainConstants.ReportedEnvironmentalStates; i++)
                        {
                            _environState[i] = (packet[2] & (1 << i)) != 0;
                        }
                    }
                }
            }
            finally
            {
                // Runs in finally so the next receive is armed even when logging or decoding
                // throws.
                BeginAsyncReceive();
            }
        }

        public List<bool[]> GetResources()
        {
            // The list always holds three arrays in this order: bollards, pumps, then
            // environmental states.
            List<bool[]> returnList = new List<bool[]>();

            lock (_monitor)
            {
                // Copies are added, so callers see the states of one packet and cannot change them.
                returnList.Add((bool[])_bollardsState.Clone());
                returnList.Add((bool[])_pumpState.Clone());
                returnList.Add((bool[])_environState.Clone());
            }

            return returnList;
        }
    }
}
