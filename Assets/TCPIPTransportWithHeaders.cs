/*
 * Adds length-prefix framing to the TCP transport so the callback receives whole messages. Send
 * prepends the payload length as a 4-byte integer in BitConverter's native byte order, and
 * ReadCallback reads that prefix back, collects bytes until the length is reached, and may split
 * one read into several messages.
 */
using System;
using	UnityEngine;
using System.Net.Sockets;
using System.IO;

class TCPIPTransportWithHeaders : TCPIPTransport
{
	/// <summary>
	/// Walks the bytes of one read with offset and serverBytesRead: read the 4-byte size if it is
	/// not yet known, then compare what is held with that size. E.g. 20 bytes holding two 6-byte
	/// messages: size 6 at offset 4, excess 10, the first message is delivered; offset 10 then
	/// gives the second size, excess 0, and the second is delivered before a fresh receive.
	/// </summary>
	protected	override void	ReadCallback(IAsyncResult ar)
	{
		ReadState readState = (ReadState)ar.AsyncState;
		Socket handler = readState.Handler;
		
		try
		{
			SocketError	errorSocket;
			int serverBytesRead = handler.EndReceive(ar, out errorSocket);
			int offset = 0;
						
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
			
			// any partial header of data size previously received?
			if (!readState.DataSizeReceived && readState.Data.Length > 0)
			{
				int previousLength = (int)readState.Data.Length;
				byte[] tmp = new byte[readState.Buffer.Length + previousLength];
				var data = readState.Data.ToArray();
				Buffer.BlockCopy(data, 0, tmp, 0, previousLength);
				Buffer.BlockCopy(readState.Buffer, 0, tmp, previousLength, readState.Buffer.Length);
				serverBytesRead += previousLength;
				readState.Data = new MemoryStream();
				readState.Buffer = tmp;
			};

			do // possibly, multiple messages are already received
			{
				// try receive size
				if (!readState.DataSizeReceived && serverBytesRead >= 4)
				{
					readState.DataSize = BitConverter.ToInt32(readState.Buffer, offset);
					readState.DataSizeReceived = true;
					serverBytesRead -= 4;
					offset += 4;

				}
				
				// Negative means more bytes are needed, zero means this read ends exactly at the
				// message end, positive means the read also holds the start of a next message.
				int excess = (int)readState.Data.Length + serverBytesRead - readState.DataSize;

				// data is complete
				if (excess == 0)
				{
					readState.Data.Write(readState.Buffer, offset, serverBytesRead);
					try
					{
						var messageBytes = readState.Data.ToArray();

						IncomingData(messageBytes);
					}
					catch (Exception e)
					{
						if (bShowMessages && bShowDebugMessages) Debug.Log("Error parsing proto data " + e.Message);
					}
					BeginReceive(handler);
					return;
				}

				// data is still not complete
				if (excess < 0 || !readState.DataSizeReceived)
				{
					// Keeps the same ReadState so the partial header or body survives into the
					// next read.
					readState.Data.Write(readState.Buffer, offset, serverBytesRead);
					handler.BeginReceive(readState.Buffer, 0,
                        readState.Buffer.Length, 0,
                        ReadCallback, readState);
					return;
				}

				// in case of excess, we have already more than 1 messages
				if (excess > 0)
				{
					// An exception from IncomingData on this path is not caught locally and closes
					// the connection through the outer catch, unlike the exact-fit case.
					var needed = readState.DataSize - (int)readState.Data.Length;
					readState.Data.Write(readState.Buffer, offset, needed);

					var messageBytes = readState.Data.ToArray();
					IncomingData(messageBytes);
					
					offset += needed;
					serverBytesRead -= needed;
					excess = (int)readState.Data.Length + serverBytesRead - readState.DataSize;
					var buffer = readState.Buffer;
					// A fresh state resets the size and collected data for the next message but
					// keeps the buffer that still holds the remaining bytes.
					readState = new ReadState { Buffer = buffer, Handler = handler };
				}
			}
			while (serverBytesRead > 0);
		}
		catch (Exception e)
		{
			ConnectionLost(ref handler);
			if (bShowMessages && bShowDebugMessages) Debug.Log("connection lost " + e);
		}
	}

	/// <summary>
	/// Frames Data as a 4-byte length followed by the payload, e.g. 6 bytes become a 10-byte
	/// buffer; SendCallback resumes the write if it is partial.
	/// </summary>
	public override ENetError	Send(byte[] Data, Socket handler)
	{
		if (IsSocketConnected(handler) == false) return ENetError.ENET_ERROR;

		SendState sendState = new SendState();
		sendState.Handler = handler;

		sendState.DataToSend = new byte[Data.Length + 4];
		
		var dataSizeBytes = BitConverter.GetBytes(Data.Length);
		Buffer.BlockCopy(dataSizeBytes, 0, sendState.DataToSend, 0, dataSizeBytes.Length);
		
		Buffer.BlockCopy(Data, 0, sendState.DataToSend, dataSizeBytes.Length, Data.Length);
		
		handler.BeginSend(sendState.DataToSend, 0, sendState.DataToSend.Length, 0,
								new AsyncCallback(SendCallback), sendState);
		return ENetError.ENET_OK;
	}
}
