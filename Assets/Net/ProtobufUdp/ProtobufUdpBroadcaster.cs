/*
 * Sends serialized UdpPixMessage datagrams over IPv4 UDP, either as a server-search query
 * broadcast to two addresses or as a given message to one host. Each call opens its own socket,
 * sends, then closes it, so calls share only the two static addresses.
 */
using PixEngine.Network.Proto;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Net.ProtobufUdp
{
    public class ProtobufUdpBroadcaster
    {
        public static IPAddress BroadcastAddress = IPAddress.Broadcast;
        /// <summary>
        /// The search query goes to this subnet-directed address as well as to the limited
        /// broadcast address.
        /// </summary>
        public static IPAddress WifiBroadcastAddress = IPAddress.Parse("192.168.1.255");

        public static void BroadcastData(int port)
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            IPEndPoint localEP = new IPEndPoint(BroadcastAddress, port);
            IPEndPoint localWifiEP = new IPEndPoint(WifiBroadcastAddress, port);

            UdpPixMessage nmessage = new UdpPixMessage();
            nmessage.Request = UdpPixMessage.RequestType.SearchingServers;
            byte[] data = UdpPixMessage.SerializeToBytes(nmessage);

            try
            {
                // Sending to a broadcast address throws SocketException unless this option is
                // enabled first.
                s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
                s.SendTo(data, localEP);
                s.SendTo(data, localWifiEP);
            }
            finally
            {
                // Runs even if a send throws, so the socket is always released.
                s.Close();
            }
        }

        public static void SendData(string host, int port, UdpPixMessage message)
        {
            // Parse accepts only literal IP text and throws FormatException otherwise; it does no
            // DNS lookup.
            SendData(IPAddress.Parse(host), port, message);
        }

        public static void SendData(IPAddress host, int port, UdpPixMessage message)
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            IPEndPoint localEP = new IPEndPoint(host, port);

            byte[] data = UdpPixMessage.SerializeToBytes(message);

            try
            {
                s.SendTo(data, localEP);
            }
            finally
            {
                s.Close();
            }
        }
    }
}
