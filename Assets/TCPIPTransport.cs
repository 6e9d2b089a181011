/*
 * Client TCP transport that connects on a background thread and hands received bytes to the
 * inherited server callback. Connect parses "host:port" and starts a thread that connects with a
 * one-second timeout, reports status changes, starts the asynchronous receive chain and then polls
 * the socket every second until Disconnect clears the running flag. Reads and sends complete on
 * socket callback threads: each read re-arms the next, and each send resumes itself until its
 * whole buffer is written. ReadCallback, Send and the connection hooks are virtual so a subclass
 * can frame messages.
 */
using System;
using	UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;

class TCPIPTransport : ITransport
{
	/// <summary>
	/// Per-receive state; the size fields and the Data stream serve subclasses that reassemble
	/// framed messages, while this class makes a fresh one for every read.
	/// </summary>
	protected class ReadState
	{
		public int DataSize;
		public bool DataSizeReceived;
		public Socket Handler;
		public byte[] Buffer = new byte[512];
		public MemoryStream Data = new MemoryStream();
	}
	
	/// <summary>
	/// Progress of one asynchronous send; DataSent counts the bytes confirmed so far.
	/// </summary>
	public class SendState
	{
		public Socket   Handler;
		public byte[] DataToSend;
		public int    DataSent;
	}
	
	private	Socket socket;
	private	Thread TCPThread;

	private	string	Host;
	private	int		Port;
	
	protected	bool	bShowDebugMessages;
	protected	bool	bShowMessages;
	
	private int connectionTimeout = 1000; // milliseconds
	
	// ManualResetEvent instances signal completion.
	protected static ManualResetEvent connectDone = new ManualResetEvent(false);
	/// <summary>
	/// Written by Disconnect and read by the listening thread's loop, hence volatile; clearing it
	/// ends that loop within about a second.
	/// </summary>
	protected volatile bool		bNetworkRunning;

	/// <summary>
	/// Returns ENET_ERROR while a listening thread is recorded. The host must be "address:port"
	/// with a numeric IP address: a missing port throws here on the caller's thread, while an
	/// unparsable address fails later inside the thread.
	/// </summary>
	public override ENetError	Connect(string host)
	{
		Debug.Log("TCPThread"+TCPThread);
		if (TCPThread != null)
			return ENetError.ENET_ERROR;

		Host = host.Split(':')[0];
		Port = int.Parse(host.Split(':')[1]);
		
		bShowMessages = true;
		bShowDebugMessages = false;
		TCPThread = new Thread(new ThreadStart(StartListening));
		TCPThread.IsBackground = true;
		TCPThread.Start();
		return ENetError.ENET_OK;
	}
	
	/// <summary>
	/// Only clears the flag and the thread reference; the listening thread closes the socket itself
	/// after its current one-second sleep, and clearing TCPThread lets Connect start a new thread
	/// before the old one has exited.
	/// </summary>
	public override ENetError	Disconnect()
	{
		bNetworkRunning = false;
		if (bShowMessages) Debug.Log("Network Down");
		if (TCPThread != null)
		{
			TCPThread = null;
		}
		return ENetError.ENET_OK;
	}

	public override ETransportStatus	GetTransportStatus()
	{
		return TransportStatus;
	}
	
	//посылка из обертки в сеть
	public override ENetError	Send(byte[] Data)
	{
		if (bShowMessages && bShowDebugMessages) Debug.Log("send tcp data: "+Data.Length);
		// Before a connection exists socket is null, so this returns ENET_ERROR.
		return Send(Data, socket);
	}

	/// <summary>
	/// Body of the listening thread. Any exception, including the connect timeout, is logged and
	/// reported as NotConnected; on every path the thread ends by closing the socket and reporting
	/// None.
	/// </summary>
	private	void	StartListening()
	{
		Socket handler = null;
		
 		if (bShowMessages)
 			Debug.Log("Client: Connecting to " + Host + Port);
		ChangeTransportStatus(ETransportStatus.ETransportStatus_Connecting);

		try
		{
			IPAddress ipAddress = System.Net.IPAddress.Parse(Host);
			IPEndPoint remoteEP = new IPEndPoint(ipAddress, Port);
			
			handler = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			handler.NoDelay = true;
			
			// connectDone is static and shared by all instances, so it is reset right before
			// BeginConnect; ConnectCallback sets it on success and failure alike, and
			// handler.Connected tells which.
			connectDone.Reset();
			handler.BeginConnect(remoteEP, 
			           new AsyncCallback(ConnectCallback), handler);

			// Wait for connect.
			bool res = connectDone.WaitOne(connectionTimeout);
			
			// Either the one-second wait ran out or the callback ran but the connect failed.
			if (!res || !handler.Connected)
			{
				handler.Close();
				throw new System.ApplicationException("Failed to connect to server");
			}
			
			// Published only after the connect succeeds; Send and ThreadUpdate read it from other
			// threads.
			socket = handler;

			bNetworkRunning = true;
			
			ConnectionEstablished(handler);
						
			// получение сообщений
			BeginReceive(handler);
						
			while (bNetworkRunning)
			{
	            ThreadUpdate();
			}
			
			DisconnectSocket(ref handler);
		}
		catch (Exception e)
		{
			if (bShowMessages) Debug.Log(e.ToString());
		
			if (bNetworkRunning)
			{
				ChangeTransportStatus(ETransportStatus.ETransportStatus_NotConnected);
			}
			else
			{
				ChangeTransportStatus(ETransportStatus.ETransportStatus_NotConnected);
			}
		}
		if (socket != null)
			socket.Close();
		if (bShowMessages) Debug.Log("Client Stopped");
		ChangeTransportStatus(ETransportStatus.ETransportStatus_None);
	}
	
	protected virtual void	ConnectionLost(Socket handler)
	{
		ConnectionLost(ref handler);
	}
	protected	virtual void	ConnectionLost(ref Socket handler)
	{
		DisconnectSocket(ref handler);
	}
	
	protected virtual void	DisconnectSocket(Socket handler)
	{
		DisconnectSocket(ref handler);
	}
	
	protected	virtual void	DisconnectSocket(ref Socket handler)
	{
		if (bShowMessages && bShowDebugMessages)
			Debug.Log("disconnecting " + handler);
		
		if (handler == null)
		{
			return;
		}
		
		handler.Close();
		
		if (bShowMessages && bShowDebugMessages)
			Debug.Log("disconnected " + handler);
	}

	protected virtual void	ConnectionEstablished(Socket handler)
	{
		if (bShowMessages)
			Debug.Log("Client : connected to server "+Host+":"+Port);
		ChangeTransportStatus(ETransportStatus.ETransportStatus_Connected);
	}
	
	/// <summary>
	/// Runs on a socket callback thread and sets connectDone in both branches, so StartListening
	/// stops waiting as soon as the attempt ends.
	/// </summary>
	protected	void ConnectCallback(IAsyncResult ar)
	{
		try
		{
			// Retrieve the socket from the state object.
			Socket client = (Socket) ar.AsyncState;

			// Complete the connection.
			client.EndConnect(ar);

			// Signal that the connection has been made.
			connectDone.Set();
		}
		catch (Exception e)
		{
			Console.WriteLine(e.ToString());
			connectDone.Set();
		}
	}
	
	/// <summary>
	/// Checks Connected once per second; on loss it reports NotConnected and calls Disconnect,
	/// which ends the loop in StartListening.
	/// </summary>
	private	void	ThreadUpdate()
	{
        if (!socket.Connected)
        {
        	ChangeTransportStatus(ETransportStatus.ETransportStatus_NotConnected);
        	Disconnect();
        }
        Thread.Sleep(1000); // опрашивать раз в секунду
	}

	protected void	BeginReceive(Socket handler)
	{
		ReadState state = new ReadState();

		state.Handler = handler;
		handler.BeginReceive(state.Buffer, 0,
		                          state.Buffer.Length, 0,
		                          ReadCallback, state);
	}
	
	/// <summary>
	/// Each read gets a new ReadState from BeginReceive, so Data holds only this read's bytes and
	/// every chunk is delivered as is, with no framing. A socket error, zero bytes (peer closed) or
	/// an exception from the callback closes the socket and ends the receive chain.
	/// </summary>
	protected virtual void	ReadCallback(IAsyncResult ar)
	{
		ReadState readState = (ReadState)ar.AsyncState;
		Socket handler = readState.Handler;
		
		try
		{
			SocketError	errorSocket;
			int serverBytesRead = handler.EndReceive(ar, out errorSocket);
			
			if (errorSocket != SocketError.Success)
			{
				
				if (bShowMessages && bShowDebugMessages) Debug.Log("socket error "+errorSocket);
				ConnectionLost(ref handler);
				return;
			}
			
			if (serverBytesRead <= 0)
			{
				if (bShowMessages && bShowDebugMessages) Debug.Log("data not read");
				ConnectionLost(ref handler);
				return;
			}
			readState.Data.Write(readState.Buffer, 0, serverBytesRead);
			var dataBytes = readState.Data.ToArray();
			IncomingData(dataBytes);
			BeginReceive(handler);
		}
		catch (Exception e)
		{
			ConnectionLost(ref handler);
			if (bShowMessages && bShowDebugMessages) Debug.Log("connection lost " + e);
		}
	}
	
	public virtual ENetError	Send(byte[] Data, Socket handler)
	{
		if (IsSocketConnected(handler) == false) return ENetError.ENET_ERROR;

		SendState sendState = new SendState();
		sendState.Handler = handler;
		sendState.DataToSend = Data;
		
		handler.BeginSend(sendState.DataToSend, 0, sendState.DataToSend.Length, 0,
								new AsyncCallback(SendCallback), sendState);
		return ENetError.ENET_OK;
	}
	
	/// <summary>
	/// Resumes partial writes: for a 1000-byte buffer where EndSend reports 600, DataSent becomes
	/// 600 and the next BeginSend covers offsets 600 to 999. On a socket error or a disposed socket
	/// the handler is closed.
	/// </summary>
	protected	void	SendCallback(IAsyncResult ar)
	{
		SendState sendState = (SendState)ar.AsyncState;
		SocketError errorSocket;
		int bytesSent = 0;
		try
		{
			bytesSent = sendState.Handler.EndSend(ar, out errorSocket);
		}
		catch (ObjectDisposedException)
		{
			errorSocket = SocketError.OperationAborted;
		}
		if (errorSocket != SocketError.Success)
		{
			sendState.Handler.Close();
		}else{
			sendState.DataSent += bytesSent;
			if (sendState.DataSent != sendState.DataToSend.Length)
			{
				sendState.Handler.BeginSend(
										sendState.DataToSend, 
										sendState.DataSent, 
										sendState.DataToSend.Length-sendState.DataSent,
										0,
								new AsyncCallback(SendCallback), sendState);
				return;
			}
			else
			{
				if (bShowMessages && bShowDebugMessages) Debug.Log("All data was sent. Size:  " + sendState.DataToSend.Length);
			}
		}
	}
	
	/// <summary>
	/// Poll waits up to 1000 microseconds; readable with nothing available means the peer has
	/// closed, so that case, a null socket and any exception count as disconnected.
	/// </summary>
	protected	bool IsSocketConnected(Socket s)
	{
		try
		{
			if (s == null) return false;
			bool part1 = s.Poll(1000, SelectMode.SelectRead);
			bool part2 = (s.Available == 0);
			return !(part1 && part2);
		}
		catch { return false; }
	}
	
	//получение из сети
	protected virtual void	IncomingData(byte[] Data)
	{
		if (bShowMessages && bShowDebugMessages) Debug.Log("Incoming " + Data.Length + " bytes ");
		// Runs on the socket callback thread; a null serverCallback throws, which ReadCallback
		// handles as a lost connection.
		serverCallback(Data);
	}
}
