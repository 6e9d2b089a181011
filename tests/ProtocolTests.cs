using System.Collections.Generic;
using System.Text;
using PixEngine.Network.Proto;
using Xunit;

public class ProtocolTests
{
	[Fact]
	public void TcpPixMessageComesBackWhole()
	{
		TcpPixMessage msg = new TcpPixMessage();
		msg.Request = TcpPixMessage.RequestType.ServerToClient_MacroAdd;
		msg.RequestId = 7;
		msg.AuthInfo = new TcpPixMessage.ServerAuthInfo { Login = "1", Email = "a@b", ScreenWidth = 800, AuthState = TcpPixMessage.AuthStateType.Authorization_Request, VersionMajor = TcpPixMessage.CurrentVersionMajor.VersionMajor };
		msg.Clipboard = ClipboardInfo.Serialize(new ClipboardInfo(new AppWindowInfo(3, "Notepad", "notepad.exe"), 5, TcpPixMessage.ClipboardContentType.Text, "cap", "hello"));
		msg.Macro.Add(MacroInfo.Serialize(new MacroInfo(1, TcpPixMessage.MacroCommandType.Text, "m1", "d", "echo", "c", new byte[] { 1, 2 }, 2, 1)));
		msg.Macro.Add(MacroInfo.Serialize(new MacroInfo(2, TcpPixMessage.MacroCommandType.Keys, "m2", "d", "ctrl+c", "c", new byte[0], 0, 0)));

		TcpPixMessage back = TcpPixMessage.Deserialize(TcpPixMessage.SerializeToBytes(msg));

		Assert.Equal(msg.Request, back.Request);
		Assert.Equal(7u, back.RequestId);
		Assert.Equal("a@b", back.AuthInfo.Email);
		Assert.Equal(800u, back.AuthInfo.ScreenWidth);
		Assert.Equal(TcpPixMessage.CurrentVersionMajor.VersionMajor, back.AuthInfo.VersionMajor);
		ClipboardInfo clip = ClipboardInfo.Deserialize(back.Clipboard);
		Assert.Equal("hello", clip.ContentText);
		Assert.Equal("notepad.exe", clip.WindowInfo.ProcessFilename);
		Assert.Equal(new[] { "echo", "ctrl+c" }, back.Macro.ConvertAll(m => m.Command));
		Assert.Equal(new byte[] { 1, 2 }, back.Macro[0].Icon);
	}

	[Fact]
	public void MacroListRoundTrip()
	{
		List<MacroInfo> list = new List<MacroInfo> {
			new MacroInfo(4, TcpPixMessage.MacroCommandType.Text, "n", "d", "cmd", "cap", new byte[0], 0, 0),
			new MacroInfo(9, TcpPixMessage.MacroCommandType.Keys, "k", "d", "alt+tab", "cap", new byte[0], 0, 0) };

		List<MacroInfo> back = MacroInfo.Deserialize(MacroInfo.SerializeToBytes(list));

		Assert.Equal(new uint[] { 4, 9 }, back.ConvertAll(m => m.Id));
		Assert.Equal("alt+tab", back[1].Command);
		Assert.Equal(TcpPixMessage.MacroCommandType.Keys, back[1].CommandType);
		Assert.Empty(MacroInfo.Deserialize(Encoding.UTF8.GetBytes("not a message")));
	}
}
