/*
 * Wraps another ITransport and forwards connect, disconnect, send, status queries and status
 * changes to it, returning ENET_ERROR or ETransportStatus_None while no inner transport is set.
 * SetTransport subscribes the proxy's handlers to the inner transport's events, so received data
 * and status changes are raised again through the proxy's own delegates.
 */
using	UnityEngine;
using System.Net.Sockets;

public class ATransportProxy : ITransport
{
	private	ITransport			_transport;

	public	ITransport			Transport
	{
		get
		{
			return _transport;
		}
	}
	
	/// <summary>
	/// Returns the proxy itself so calls can be chained; handlers added to an earlier transport are
	/// not removed.
	/// </summary>
	public	ITransport	SetTransport(ITransport transport)
	{
		_transport = transport;
		_transport.serverCallback += ProxyServerCallback;
		_transport.transportStatusChanged += ProxyTransportStatusChanged;
		
		return this;
	}

	public override ENetError		Connect(string host)
	{
		if (Transport != null)
			return Transport.Connect(host);
		return ENetError.ENET_ERROR;
	}
	
	public override ENetError		Disconnect()
	{
		if (Transport != null)
			return Transport.Disconnect();
		return ENetError.ENET_ERROR;
	}
	
	public override ETransportStatus			GetTransportStatus()
	{
		if (Transport != null)
			return Transport.GetTransportStatus();
		return ETransportStatus.ETransportStatus_None;
	}

	public override ENetError			Send(byte[] raw)
	{
		if (Transport != null)
			return Transport.Send(raw);
		return ENetError.ENET_ERROR;
	}

	protected	virtual void		ProxyServerCallback(byte[] Data)
	{
		if (serverCallback != null)
			serverCallback(Data);
	}
	
	protected	virtual void		ProxyTransportStatusChanged(ETransportStatus newStatus)
	{
		Debug.Log("on transport "+Transport+ this);
		if (transportStatusChanged != null)
			transportStatusChanged(newStatus);
	}
	
	/// <summary>
	/// Only the inner transport's status is set here; the proxy's own stored status stays
	/// unchanged.
	/// </summary>
	public override void ChangeTransportStatus(ETransportStatus newStatus)
	{
		if (Transport != null)
			Transport.ChangeTransportStatus(newStatus);
	}
}
