/*
 * Starts with no files and expects a default config naming vrmt-scene.json.txt, plus the Stone
 * Pack's hands, tool, music and environment, with no Forest Pack pieces.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartWritesDefaultConfigSetsUpArtpackAvatarToolsAndInterfaces()
	{
		var run = HostRun.Start("frames 2\nstatus\nprint Static Environment\nprint Stone Pack(Clone)\n");
		Assert.Contains("\"sceneToLoad\":\"vrmt-scene.json.txt\"", run.Read("vrmt-config.json.txt"));
		run.Has("Didn't find a config file");
		run.Has("Status: hands Robot Hands");
		run.Has("Status: Floating Interface tool 0 prop 1");
		Assert.Contains("playing", run.Lines("Stone Pack music")[0]);
		run.Has("Stone Arch");
		run.HasNot("Forest Hut");
	}
}
