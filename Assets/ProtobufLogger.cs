/*
 * Turns a TcpPixMessage and its macro list into a multi-line text dump and writes it to the Unity
 * console. Log builds the text, while LogValue and LogMacros format single fields.
 */
using PixEngine.Network.Proto;
using System.Collections.Generic;
using UnityEngine;

public static class ProtobufLogger
{
    //Logging
    public static string newString = "\n";

    public static void Log(TcpPixMessage message)
    {
        string str = "";
        str += "TcpPixMessage" + newString;
        str += "Request : " + message.Request + newString;
        str += "RequestId :" + LogValue(message.RequestId) + newString;
        str += "BytesValue :" + LogValue(message.BytesValue) + newString;
        str += "StringValue :" + LogValue(message.StringValue) + newString;
        str += "AuthInfo :" + LogValue(message.AuthInfo) + newString;
        str += "WidgetLayout :" + LogValue(message.WidgetLayout) + newString;
        str += "Clipboard :" + LogValue(message.Clipboard) + newString;
        str += "Macro :" + LogMacros(message.Macro) + newString;

        Debug.Log(str);
    }

    /// <summary>
    /// Null fields print as the word null. Other values use their own ToString, so a byte array
    /// shows its type name rather than its bytes.
    /// </summary>
    public static string LogValue(object value)
    {
        if (value == null)
            return "null";
        return value.ToString();
    }

    public static string LogMacros(List<TcpPixMessage.MacroInfo> macro)
    {
        if (macro == null)
            return "null";

        string str = "";
        // Starts with the entry count, then adds one numbered block per macro, each followed by
        // two extra separators; an empty list returns only the size line.
        str += "Size: " + macro.Count + newString;

        for (int i = 0; i < macro.Count; i++)
        {
            str += "Macro " + i + ":" + newString;
            str += "Id: " + macro[i].Id + newString;
            str += "CommandType: " + macro[i].CommandType + newString;

            str += "Name: " + macro[i].Name + newString;
            str += "Desc: " + macro[i].Desc + newString;
            str += "Command: " + macro[i].Command + newString;
            str += "Caption: " + macro[i].Caption + newString;
            str += "Icon: " + macro[i].Icon + ", size: " + macro[i].Icon.Length + newString;
            str += "IconWidth: " + macro[i].IconWidth + newString;
            str += "IconHeight: " + macro[i].IconHeight + newString;
            str += newString + newString;
        }

        return str;
    }
}
