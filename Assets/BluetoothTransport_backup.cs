/*
 * Holds no state or behaviour beyond an empty parameterless constructor.
 */
using	UnityEngine;
using System.Net.Sockets;


public class BluetoothTransport_backup
{
	public BluetoothTransport_backup()
	{
	}
}
