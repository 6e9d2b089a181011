namespace ProtocolBuffers {

  public static class Serializer {
    public static PixEngine.Network.Proto.UdpPixMessage Read(System.IO.Stream stream, PixEngine.Network.Proto.UdpPixMessage instance) {
      return PixEngine.Network.Proto.UdpPixMessage.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.UdpPixMessage Read(byte[] buffer, PixEngine.Network.Proto.UdpPixMessage instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.UdpPixMessage.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.UdpPixMessage instance) {
      PixEngine.Network.Proto.UdpPixMessage.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.UdpPixMessage.ServerInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.UdpPixMessage.ServerInfo instance) {
      return PixEngine.Network.Proto.UdpPixMessage.ServerInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.UdpPixMessage.ServerInfo Read(byte[] buffer, PixEngine.Network.Proto.UdpPixMessage.ServerInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.UdpPixMessage.ServerInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.UdpPixMessage.ServerInfo instance) {
      PixEngine.Network.Proto.UdpPixMessage.ServerInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage instance) {
      return PixEngine.Network.Proto.TcpPixMessage.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage instance) {
      PixEngine.Network.Proto.TcpPixMessage.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.ServerAuthInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.ServerAuthInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.ServerAuthInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.ServerAuthInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.ServerAuthInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.ServerAuthInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.ServerAuthInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.ServerAuthInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.KeyboardLayoutInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.KeyboardLayoutInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.KeyboardLayoutInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.KeyboardLayoutInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.KeyboardLayoutInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.KeyboardLayoutInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.KeyboardLayoutInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.KeyboardLayoutInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.AppWindowInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.MacroInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.MacroInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.MacroInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.MacroInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.MacroInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.MacroInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.MacroInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.MacroInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.ClipboardInfo.Serialize(stream, instance);
    }

    public static PixEngine.Network.Proto.TcpPixMessage.SystemInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.SystemInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.SystemInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.SystemInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.SystemInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.SystemInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.SystemInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.SystemInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.ProcessInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.ProcessInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.ProcessInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.ProcessInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.ProcessInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.ProcessInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.ProcessInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.ProcessInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.MixerInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.MixerInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.MixerInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.MixerInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.MixerInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.MixerInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.MixerInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.MixerInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.WidgetLayoutInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.Vector3f Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.Vector3f instance) {
      return PixEngine.Network.Proto.TcpPixMessage.Vector3f.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.Vector3f Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.Vector3f instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.Vector3f.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.Vector3f instance) {
      PixEngine.Network.Proto.TcpPixMessage.Vector3f.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.Quaternion Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.Quaternion instance) {
      return PixEngine.Network.Proto.TcpPixMessage.Quaternion.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.Quaternion Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.Quaternion instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.Quaternion.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.Quaternion instance) {
      PixEngine.Network.Proto.TcpPixMessage.Quaternion.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.OptionsInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.OptionsInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.OptionsInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.OptionsInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.OptionsInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.OptionsInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.OptionsInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.OptionsInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.ControlElementsInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.ControlElementsInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.ControlElementsInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.ControlElementsInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.ControlElementsInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.ControlElementsInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.ControlElementsInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.ControlElementsInfo.Serialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.WidgetInfo Read(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.WidgetInfo instance) {
      return PixEngine.Network.Proto.TcpPixMessage.WidgetInfo.Deserialize(stream, instance);
    }
    
    public static PixEngine.Network.Proto.TcpPixMessage.WidgetInfo Read(byte[] buffer, PixEngine.Network.Proto.TcpPixMessage.WidgetInfo instance) {
      using (var stream = new System.IO.MemoryStream(buffer))
        PixEngine.Network.Proto.TcpPixMessage.WidgetInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static void Write(System.IO.Stream stream, PixEngine.Network.Proto.TcpPixMessage.WidgetInfo instance) {
      PixEngine.Network.Proto.TcpPixMessage.WidgetInfo.Serialize(stream, instance);
    }
  }
}
