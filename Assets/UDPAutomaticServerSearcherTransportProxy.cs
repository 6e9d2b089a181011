/*
 * Finds a server by UDP broadcast before letting the wrapped transport connect by TCP. Connect
 * starts listening on UDP port 9051 and broadcasting to port 9050 at once and then every second;
 * Update polls the listener, and the first ServerAuthorization reply makes the wrapped transport
 * connect to the sender's address on port 25565 and ends the search. When the connection later
 * reports NotConnected, the search starts again.
 */
using System;
using	UnityEngine;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using Net;
using Net.ProtobufUdp;

public class UDPAutomaticServerSearcherTransportProxy : ATransportProxy
{
	/// <summary>
	/// Volatile because the timer's Elapsed handler reads it on a thread-pool thread.
	/// </summary>
	private	volatile	bool	bSearchServers;
	private	ProtobufUdpListener	udpListener;
	private	System.Timers.Timer	ServersBroadcastTimer;

	public override ENetError		Connect(string host)
	{
		StartSearchingServers();
		return ENetError.ENET_OK;
	}
	
	private	void	StartSearchingServers()
	{
		StopSearchingServers();
		
		udpListener = new ProtobufUdpListener(9051);

		bSearchServers = true;
		
		// если есть запущенные таймеры - остановить
		if (ServersBroadcastTimer != null)
			ServersBroadcastTimer.Stop();
		
		ServersBroadcastTimer = new System.Timers.Timer();
		ServersBroadcastTimer.Interval = 1000;
		ServersBroadcastTimer.Elapsed += new System.Timers.ElapsedEventHandler(BroadcastToServers);
		ServersBroadcastTimer.Enabled = true;
		ServersBroadcastTimer.Start();
		BroadcastToServers(null, null);
	}
	
	private void	StopSearchingServers()
	{
		if (!bSearchServers)
			return;
		
		bSearchServers = false;
		if (udpListener != null) udpListener.Stop();
		if (ServersBroadcastTimer != null)
			ServersBroadcastTimer.Stop();
	}

	public	void BroadcastToServers(object source, ElapsedEventArgs events)
	{
		// Broadcast errors are swallowed so the timer keeps retrying.
		if (!bSearchServers)
			return;
		
		Debug.Log("broadcast");
		try{
			ProtobufUdpBroadcaster.BroadcastData(9050);
		}catch(Exception){}
		
	}
	
	public override void	Update()
	{
		base.Update();
		if (bSearchServers && udpListener != null)
		{
			if (udpListener.IsNewMessageAvailable())
			{
				PixEngine.Network.Proto.UdpPixMessage msg = udpListener.GetMessage();
				
				// Other message types are consumed and ignored; at most one message is taken per
				// Update.
				if (msg.Request == PixEngine.Network.Proto.UdpPixMessage.RequestType.ServerAuthorization)
				{
					ConnectToServer(udpListener.GetLastAdress().ToString(), 25565);
					StopSearchingServers();
				}
			}
		}
	}
	
	private	void	ConnectToServer(string host, int port)
	{
		if (Transport != null)
			Transport.Connect(host + ":" + port);
	}
	
	public override void	OnDestroy()
	{
		base.OnDestroy();
		
		StopSearchingServers();
	}
	
	/// <summary>
	/// TCPIPTransport reports NotConnected both when a connect fails and when a live connection
	/// drops, so either case restarts discovery.
	/// </summary>
	protected	override void		ProxyTransportStatusChanged(ETransportStatus newStatus)
	{
		base.ProxyTransportStatusChanged(newStatus);
		if (newStatus == ETransportStatus.ETransportStatus_NotConnected)
		{
			StartSearchingServers();
		}
	}
}
