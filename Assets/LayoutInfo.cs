using PixEngine.Network.Proto;

// a widget layout that the server sets: its name and its layout text
public class LayoutInfo
{
	public LayoutInfo(string name, string layout)
	{
		Name = name;
		Layout = layout;
	}

	public static LayoutInfo Deserialize(TcpPixMessage.WidgetLayoutInfo proto)
	{
		return new LayoutInfo(proto.Name ?? "", proto.Layout ?? "");
	}

	public static TcpPixMessage.WidgetLayoutInfo Serialize(LayoutInfo info)
	{
		TcpPixMessage.WidgetLayoutInfo proto = new TcpPixMessage.WidgetLayoutInfo();
		proto.Name = info.Name;
		proto.Layout = info.Layout;
		return proto;
	}

	public string Name;
	public string Layout;
}
