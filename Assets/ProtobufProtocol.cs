/*
 * Adapts BaseProtocol to TcpPixMessage frames. Each outgoing call fills one message with a request
 * type and payload, serializes it and hands the bytes to base.SendRaw. OnServerCallback decodes
 * each incoming frame and turns it into ServerCallbackInfo events for serverCallback, or into a
 * per-request string callback. When the transport reports Connected, a handshake is sent and the
 * status moves to Authorizing; an AuthorizationResponse frame then sets it to Ready.
 */
using PixEngine.Network.Proto;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProtobufProtocol : BaseProtocol
{ 
    //SERVER TO CLIENT METHODS

    public override ENetError SendRaw(byte[] raw)
    {
        // The caller's bytes are wrapped in a raw-data frame rather than sent bare, and RequestId
        // stays 0 because no callback is registered for raw data.
        TcpPixMessage msg = new TcpPixMessage();
        msg.Request = TcpPixMessage.RequestType.Both_IncomingRawData;
        msg.RequestId = 0;
        msg.BytesValue = raw;
        Debug.Log("sendraw");
        return base.SendRaw(TcpPixMessage.SerializeToBytes(msg));
    }
    
    public override ENetError SendString(string arg, Action<string> callback)
    {
        TcpPixMessage msg = new TcpPixMessage();
        msg.Request = TcpPixMessage.RequestType.Both_IncomingStringData;
        // The id returned by RegisterCallback travels in the frame; a string reply bearing the
        // same RequestId is routed to this callback in OnServerCallback.
        msg.RequestId = RegisterCallback(callback);
        msg.StringValue = arg;

        return base.SendRaw(TcpPixMessage.SerializeToBytes(msg));
    }

    protected override void OnServerCallback(byte[] arg)
    {
        // Each case either builds one callbackInfo for the shared dispatch at the end, or, for
        // macro frames, calls serverCallback itself once per entry. Request types not listed leave
        // callbackInfo null, and nothing is dispatched for them.
        TcpPixMessage response = TcpPixMessage.Deserialize(arg);
        Debug.Log("Incoming message: " + response.Request);
        ServerCallbackInfo callbackInfo = null;
        switch (response.Request)
        {
            case TcpPixMessage.RequestType.ServerToClient_AuthorizationResponse:
                // Any authorization response marks the transport Ready; the frame's AuthInfo is
                // not read here.
                transport.ChangeTransportStatus(ETransportStatus.ETransportStatus_Ready);
                Debug.Log("AUTHORIZED");
                break;

            case TcpPixMessage.RequestType.Both_IncomingRawData:
                callbackInfo = new ServerCallbackInfo_RawData(response.BytesValue);
                break;

            case TcpPixMessage.RequestType.Both_IncomingStringData:
                {
                    // A string reply goes to the callback registered under its RequestId when one
                    // exists; otherwise it is raised as a general string event.
                    Action<string> callback = GetCallback(response.RequestId);
                    if (callback != null)
                    {
                        callback(response.StringValue);
                    }
                    else
                    {
                        callbackInfo = new ServerCallbackInfo_StringData(response.StringValue);
                    }
                    break;
                }

            case TcpPixMessage.RequestType.ServerToClient_WidgetLayoutSet:
                callbackInfo = new ServerCallbackInfo_WidgetLayoutInfo(WidgetLayoutInfo.Deserialize(response.WidgetLayout), ECallbackActionType.ECallbackActionType_Set);
                break;

            case TcpPixMessage.RequestType.ServerToClient_ClipboardAdd:
                callbackInfo = new ServerCallbackInfo_ClipboardInfo(ClipboardInfo.Deserialize(response.Clipboard), ECallbackActionType.ECallbackActionType_Add);
                break;

            case TcpPixMessage.RequestType.ServerToClient_ClipboardRemove:
                callbackInfo = new ServerCallbackInfo_ClipboardInfo(ClipboardInfo.Deserialize(response.Clipboard), ECallbackActionType.ECallbackActionType_Remove);
                break;

            case TcpPixMessage.RequestType.ServerToClient_MacroAdd:
            {
                if (serverCallback != null)
                {
                    // A frame with N macros yields N separate Add events in list order; nothing is
                    // raised when serverCallback is null.
                    foreach (var macro in response.Macro)
                    {
                        serverCallback(new ServerCallbackInfo_MacroInfo(MacroInfo.Deserialize(macro), ECallbackActionType.ECallbackActionType_Add));
                    }
                }
                break;
            }

            case TcpPixMessage.RequestType.ServerToClient_MacroRemove:
                {
                    if (serverCallback != null)
                    {
                        foreach (var macro in response.Macro)
                        {
                            serverCallback(new ServerCallbackInfo_MacroInfo(MacroInfo.Deserialize(macro), ECallbackActionType.ECallbackActionType_Remove));
                        }
                    }
                    break;
                }

            case TcpPixMessage.RequestType.ServerToClient_MacroGetList:
                {
                    if (serverCallback != null)
                    {
                        // The Get event carries null info, and any macros in this frame are not
                        // read.
                        serverCallback(new ServerCallbackInfo_MacroInfo(null, ECallbackActionType.ECallbackActionType_Get));
                    }
                    break;
                }
        }

        // Both checks are needed: callbackInfo is still null after the authorization, macro and
        // handled-string cases, and serverCallback may be null.
        if (callbackInfo != null && serverCallback != null)
        {
            serverCallback(callbackInfo);
        }
    }

    //CLIENT METHODS

    protected override void OnTransportStatusChanged(ETransportStatus newStatus)
    {
        // Base handling runs first, then a Connected status triggers the handshake, which itself
        // changes the status to Authorizing.
        base.OnTransportStatusChanged(newStatus);

        if (newStatus == ETransportStatus.ETransportStatus_Connected)
        {
            SendHandshake();
        }
    }

    /// <summary>
    /// Sends the authorization request with the protocol version, account email and screen size,
    /// then marks the transport Authorizing until the server's response arrives.
    /// </summary>
    private void SendHandshake()
    {
        TcpPixMessage nmessage = new TcpPixMessage();
        nmessage.Request = TcpPixMessage.RequestType.ClientToServer_Authorization;
        nmessage.AuthInfo = new TcpPixMessage.ServerAuthInfo();
        nmessage.AuthInfo.VersionMajor = TcpPixMessage.CurrentVersionMajor.VersionMajor;
        nmessage.AuthInfo.VersionMinor = TcpPixMessage.CurrentVersionMinor.VersionMinor;
        nmessage.AuthInfo.Login = "1";
        nmessage.AuthInfo.Password = "";
        nmessage.AuthInfo.AuthState = TcpPixMessage.AuthStateType.Authorization_Request;
        nmessage.AuthInfo.Email = AndroidAccountManager.GetAndroidAccount();
        // Screen values are cast to uint; Screen.dpi is a float, so any fraction is dropped.
        nmessage.AuthInfo.ScreenHeight = (uint)Screen.height;
        nmessage.AuthInfo.ScreenWidth = (uint)Screen.width;
        nmessage.AuthInfo.ScreenDPI = (uint)Screen.dpi;
        // base.SendRaw is used because this class's SendRaw override would wrap the already
        // encoded frame again inside a raw-data frame.
        base.SendRaw(TcpPixMessage.SerializeToBytes(nmessage));
        transport.ChangeTransportStatus(ETransportStatus.ETransportStatus_Authorizing);
    }
    
    public override ENetError ClipboardSet(ClipboardInfo clipboard)
    {   
        TcpPixMessage msg = new TcpPixMessage();
        msg.Request = TcpPixMessage.RequestType.ClientToServer_ClipboardSet;
        msg.Clipboard = ClipboardInfo.Serialize(clipboard);
        return base.SendRaw(TcpPixMessage.SerializeToBytes(msg));
    }

    public override ENetError MacroGetList()
    {
        // The frame holds only the request type, with no payload.
        TcpPixMessage msg = new TcpPixMessage();
        msg.Request = TcpPixMessage.RequestType.ServerToClient_MacroGetList;
        return base.SendRaw(TcpPixMessage.SerializeToBytes(msg));
    }

    public override ENetError MacroAdd(List<MacroInfo> macro)
    {
        // Each MacroInfo is converted with MacroInfo.Serialize into the frame's macro list in
        // caller order; an empty list sends a frame with no macros.
        TcpPixMessage msg = new TcpPixMessage();
        msg.Request = TcpPixMessage.RequestType.ServerToClient_MacroAdd;
        msg.Macro = new List<TcpPixMessage.MacroInfo>();
        foreach (var item in macro)
        {
            msg.Macro.Add(MacroInfo.Serialize(item));
        }
        return base.SendRaw(TcpPixMessage.SerializeToBytes(msg));
    }

    public override ENetError MacroRemove(List<MacroInfo> macro)
    {
        TcpPixMessage msg = new TcpPixMessage();
        msg.Request = TcpPixMessage.RequestType.ServerToClient_MacroRemove;
        msg.Macro = new List<TcpPixMessage.MacroInfo>();
        foreach (var item in macro)
        {
            msg.Macro.Add(MacroInfo.Serialize(item));
        }
        return base.SendRaw(TcpPixMessage.SerializeToBytes(msg));
    }

    public override ENetError MacroRun(List<MacroInfo> macro)
    {
        TcpPixMessage msg = new TcpPixMessage();
        msg.Request = TcpPixMessage.RequestType.ClientToServer_MacroRun;
        msg.Macro = new List<TcpPixMessage.MacroInfo>();
        foreach (var item in macro)
        {
            msg.Macro.Add(MacroInfo.Serialize(item));
        }

        // The frame is dumped to the console through ProtobufLogger before sending; MacroSendList
        // does the same.
        ProtobufLogger.Log(msg);
        return base.SendRaw(TcpPixMessage.SerializeToBytes(msg));
    }
    
    public override ENetError MacroSendList(List<MacroInfo> macro)
    {
        TcpPixMessage msg = new TcpPixMessage();
        msg.Request = TcpPixMessage.RequestType.ClientToServer_MacroGetListResponse;
        msg.Macro = new List<TcpPixMessage.MacroInfo>();
        foreach (var item in macro)
        {
            msg.Macro.Add(MacroInfo.Serialize(item));
        }
        
        ProtobufLogger.Log(msg);
        return base.SendRaw(TcpPixMessage.SerializeToBytes(msg));
    }
}
