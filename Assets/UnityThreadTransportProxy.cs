/*
 * Moves transport callbacks onto the frame loop. The overridden proxy hooks only add an event
 * record to a list under a lock. Each Update then drains that list and calls serverCallback or
 * transportStatusChanged in the order the events arrived. Because of the lock, the hooks can be
 * called from any thread, while the handlers run wherever Update runs. Awake must create the list
 * before any event is added.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnityThreadTransportProxy : ATransportProxy
{
	private enum EUnityThreadTransportProxyEvent
	{
		EUnityThreadTransportProxyEvent_IncomingData,
		EUnityThreadTransportProxyEvent_TransportStatusChanged
	}

	/// <summary>
	/// Holds one of two payloads: data events keep the status at None, and status events keep Data
	/// null.
	/// </summary>
	private class UnityThreadTransportProxyEvent
	{
		public EUnityThreadTransportProxyEvent ProxyEvent;
		public byte[] Data;
		public ETransportStatus TransportStatus;

		public UnityThreadTransportProxyEvent(EUnityThreadTransportProxyEvent proxyEvent, byte[] data, ETransportStatus transportStatus)
		{
			ProxyEvent = proxyEvent;
			Data = data;
			TransportStatus = transportStatus;
		}
	}

	/// <summary>
	/// Both AddEvent and ProcessEvents take this lock before they touch Events.
	/// </summary>
	protected object Locker = new object();
	private List<UnityThreadTransportProxyEvent> Events;

	public void Awake()
	{
		Events = new List<UnityThreadTransportProxyEvent>();
	}

	protected override void ProxyServerCallback(byte[] Data)
	{
		AddEvent(EUnityThreadTransportProxyEvent.EUnityThreadTransportProxyEvent_IncomingData, Data);
	}

	protected override void ProxyTransportStatusChanged(ETransportStatus newStatus)
	{
		AddEvent(EUnityThreadTransportProxyEvent.EUnityThreadTransportProxyEvent_TransportStatusChanged, newStatus);
	}

	private void AddEvent(EUnityThreadTransportProxyEvent proxyEvent, byte[] data)
	{
		AddEvent(proxyEvent, data, ETransportStatus.ETransportStatus_None);
	}

	private void AddEvent(EUnityThreadTransportProxyEvent proxyEvent, ETransportStatus transportStatus)
	{
		AddEvent(proxyEvent, null, transportStatus);
	}

	private void AddEvent(EUnityThreadTransportProxyEvent proxyEvent, byte[] data, ETransportStatus transportStatus)
	{
		lock(Locker)
		{
			Events.Add(new UnityThreadTransportProxyEvent(proxyEvent, data, transportStatus));
		}
	}

	public override void Update()
	{
		base.Update();
		ProcessEvents();
	}

	private void ProcessEvents()
	{
		List<UnityThreadTransportProxyEvent> localEvents = null;
		lock(Locker)
		{
			// The list is copied and cleared under the lock, so handlers run without holding it.
			// Events added while the handlers run wait for the next Update.
			localEvents = new List<UnityThreadTransportProxyEvent>(Events);
			Events.Clear();
		}

		if (localEvents.Count == 0)
		{
			return;
		}

		foreach(UnityThreadTransportProxyEvent proxyEvent in localEvents)
		{
			switch(proxyEvent.ProxyEvent)
			{
			case EUnityThreadTransportProxyEvent.EUnityThreadTransportProxyEvent_IncomingData:
				// If no handler is assigned, the event is dropped and not kept.
				if (serverCallback != null)
				{
					serverCallback(proxyEvent.Data);
				}
				break;
			case EUnityThreadTransportProxyEvent.EUnityThreadTransportProxyEvent_TransportStatusChanged:
				if (transportStatusChanged != null)
				{
					transportStatusChanged(proxyEvent.TransportStatus);
				}
				break;
			}
		}
	}
}
