/*
 * Declares the enums the transport code shares: kinds of callback action, the payload type a
 * server callback carries, the stages of a connection's lifecycle and a two-value network result.
 */
using ProtocolBuffers;

public enum ECallbackActionType
{
	ECallbackActionType_None,
	ECallbackActionType_Set,
	ECallbackActionType_Add,
	ECallbackActionType_Remove,
	ECallbackActionType_Get,
};

public enum EServerCallbackInfoType
{
	EServerCallbackInfoType_Raw = 0,			// byte []
	EServerCallbackInfoType_String = 1,			// string
	EServerCallbackInfoType_MacroInfo = 2,		// PMacroInfo
	EServerCallbackInfoType_ClipboardInfo = 3,	// PClipboardInfo
	EServerCallbackInfoType_WidgetLayoutInfo = 4 // PWidgetLayoutInfo
};

public enum ETransportStatus
{
	/// <summary>
	/// None is the zero default and stays apart from NotConnected.
	/// </summary>
	ETransportStatus_None,
	ETransportStatus_NotConnected,
	ETransportStatus_Connecting,
	ETransportStatus_Connected,
	ETransportStatus_Authorizing,
	ETransportStatus_Ready,
};

public enum ENetError
{
	ENET_OK,
	ENET_ERROR
};
