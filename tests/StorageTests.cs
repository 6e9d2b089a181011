using UnityEngine;
using Xunit;

public class StorageTests
{
	[Fact]
	public void SavesAndLoadsBytesAndStrings()
	{
		Assert.True(StorageManager.SaveData("bytes", new byte[] { 0, 255, 7 }));
		Assert.True(StorageManager.SaveData("text", "привет"));

		Assert.Equal(new byte[] { 0, 255, 7 }, StorageManager.LoadByteData("bytes"));
		Assert.Equal("привет", StorageManager.LoadStringData("text"));
		Assert.Empty(StorageManager.LoadByteData("text"));
	}
}
