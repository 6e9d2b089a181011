/*
 * Polls a UDP port for datagrams and keeps the most recently decoded UdpPixMessage along with its
 * sender's address. Callers poll IsNewMessageAvailable, then read GetMessage and GetLastAdress;
 * Stop closes the socket.
 */
using PixEngine.Network.Proto;
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Net.ProtobufUdp
{
    public class ProtobufUdpListener
    {
        UdpClient udpListener;
        IPEndPoint groupEP;

        //CurrentData
        UdpPixMessage LastMessage;

        /// <summary>
        /// If binding the port fails, the error is only logged and udpListener stays null, so
        /// IsNewMessageAvailable then returns false.
        /// </summary>
        public ProtobufUdpListener(int port)
        {
            try
            {
                udpListener = new UdpClient(port);
                groupEP = new IPEndPoint(IPAddress.Any, port);
            }
            catch (Exception)
            {
                Debug.LogError("CannotStartUdpServer");
            }
        }

        public UdpPixMessage GetMessage()
        {
            return LastMessage;
        }

        public bool IsNewMessageAvailable()
        {
            if (udpListener == null || udpListener.Available == 0)
                return false;

            // Receive runs only when data is already waiting, so it returns at once; it overwrites
            // groupEP with the sender even if decoding then fails.
            byte[] bytes = udpListener.Receive(ref groupEP);

            try
            {
                UdpPixMessage message = UdpPixMessage.Deserialize(bytes);
                LastMessage = message;
                return true;
            }
            catch (Exception) { }
            
            return false;
        }

        public IPAddress GetLastAdress()
        {
            return groupEP.Address;
        }

        public void Stop()
        {
            if (udpListener != null)
                udpListener.Close();
        }
    }
}
