/*
 * Abstract Unity component base for transports: subclasses implement connect, disconnect, status
 * and send, deliver incoming bytes through serverCallback, and report status through
 * ChangeTransportStatus.
 */
using System;
using UnityEngine;


public abstract class ITransport : MonoBehaviour
{
	//читающий код
	public	Action<byte[]>	serverCallback;
	
	public	abstract ENetError				Connect(string host);
	public	abstract ENetError				Disconnect();
	public	abstract ETransportStatus		GetTransportStatus();
	public	abstract ENetError				Send(byte[] raw);
	
	public	Action<ETransportStatus> transportStatusChanged;

	public ETransportStatus
		TransportStatus
	{
		get
		{
			 return _transportStatus;
		}
	}

	/// <summary>
	/// Empty virtual Unity hooks, so subclasses can override them.
	/// </summary>
	public	virtual void	Update()
	{}
	
	public	virtual void	OnDestroy()
	{}

	public virtual void
		ChangeTransportStatus(ETransportStatus newStatus)
	{
		_transportStatus = newStatus;
		if (transportStatusChanged != null)
			transportStatusChanged(newStatus);
	}

	private ETransportStatus
		_transportStatus;
}
