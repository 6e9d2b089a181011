using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class IProtocol : MonoBehaviour
{
	public	ITransport	transport;
	public	Action<ServerCallbackInfo>	serverCallback;

	public	abstract ENetError		SendRaw(byte[] raw);
	public	abstract ENetError		SendString(string arg, Action<string> callback);
	protected abstract void			OnServerCallback(byte[] arg);

	protected virtual void			OnTransportStatusChanged(ETransportStatus newStatus)
	{}

	public	IProtocol	SetTransport(ITransport newTransport)
	{
		transport = newTransport;
		transport.serverCallback += OnServerCallback;
		transport.transportStatusChanged += OnTransportStatusChanged;
		return this;
	}

	public virtual ENetError	ClipboardSet(ClipboardInfo clipboard)	{ return ENetError.ENET_ERROR; }
	public virtual ENetError	MacroGetList()							{ return ENetError.ENET_ERROR; }
	public virtual ENetError	MacroAdd(List<MacroInfo> macro)			{ return ENetError.ENET_ERROR; }
	public virtual ENetError	MacroRemove(List<MacroInfo> macro)		{ return ENetError.ENET_ERROR; }
	public virtual ENetError	MacroRun(List<MacroInfo> macro)			{ return ENetError.ENET_ERROR; }
	public virtual ENetError	MacroSendList(List<MacroInfo> macro)	{ return ENetError.ENET_ERROR; }
}

public abstract class BaseProtocol : IProtocol
{
	private	Dictionary<uint, Action<string>>	callbacks = new Dictionary<uint, Action<string>>();
	private	uint	lastRequestId;

	public override ENetError	SendRaw(byte[] raw)
	{
		return transport.Send(raw);
	}

	// keeps a reply callback under a new RequestId until the reply comes; 0 is "no callback"
	protected uint	RegisterCallback(Action<string> callback)
	{
		if (callback == null)
			return 0;
		lock (callbacks)
		{
			callbacks[++lastRequestId] = callback;
			return lastRequestId;
		}
	}

	protected Action<string>	GetCallback(uint requestId)
	{
		lock (callbacks)
		{
			Action<string> callback;
			if (callbacks.TryGetValue(requestId, out callback))
				callbacks.Remove(requestId);
			return callback;
		}
	}
}
