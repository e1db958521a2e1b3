/*
 * Drives whole runs through HostRun, each a newline-separated script of input and print commands,
 * with named files passed as name and content pairs after the second argument, then checks the
 * printed output and the files left behind. Saving writes a version 2 scene that a later start
 * reads back. Both version 1 lists and version 2 objects load, while broken configs and broken
 * scene files load nothing. The last test covers the config's choice to host or join and what each
 * side then sees.
 */
using Xunit;

/// <summary>Save, load, config and multiplayer start, each through the host.</summary>
public class SaveLoadTests
{
	/// <summary>
	/// Config is left untouched when present, even when broken, and its sceneToLoad picks the scene
	/// loaded at start.
	/// </summary>
	const string Config = "vrmt-config.json.txt", Scene = "vrmt-scene.json.txt";
	/// <summary>
	/// Sprays two crates with the default tool: pressed at (0, 0, 10) and held five frames, then
	/// moved to (3, 0, 12) and held five more so a second crate lands there before release.
	/// </summary>
	const string Spray = "aim 0 0 10\nmouse 0 down\nframes 5\naim 3 0 12\nframes 5\nmouse 0 up\n";

	/// <summary>
	/// The three values are pasted in raw, so they must carry no quotes or backslashes; Cfg("a")
	/// gives {"isHost":false,"connectTo":"","sceneToLoad":"a"}.
	/// </summary>
	static string Cfg(string scene, bool host = false, string connect = "")
	{
		return "{\"isHost\":" + (host ? "true" : "false") + ",\"connectTo\":\"" + connect + "\",\"sceneToLoad\":\"" + scene + "\"}";
	}

	// A version 2 scene: a moved preset piece, a scaled crate with its lid moved, and a chain of span
	// points 5 -> 7 -> 9 whose "next" links point to points listed later.
	const string V2 = "{\"formatVersion\":2,\"activeArtpack\":0,"
		+ "\"environment\":{\"id\":\"med-room\",\"environmentEntities\":[{\"id\":\"pillar\",\"position\":{\"x\":-7,\"y\":1,\"z\":13}}]},"
		+ "\"entities\":[{\"propIdx\":1,\"position\":{\"x\":2,\"y\":0,\"z\":9},\"rotation\":{\"x\":0,\"y\":0.7071068,\"z\":0,\"w\":0.7071068},"
		+ "\"scale\":{\"x\":2,\"y\":2,\"z\":2},\"subEntities\":[{\"id\":\"lid\",\"position\":{\"x\":2,\"y\":3,\"z\":9}}]}],"
		+ "\"spanPoints\":[{\"spanPointId\":5,\"position\":{\"x\":0,\"y\":0,\"z\":5},\"next\":7},"
		+ "{\"spanPointId\":7,\"position\":{\"x\":3,\"y\":0,\"z\":5},\"prev\":5,\"next\":9},"
		+ "{\"spanPointId\":9,\"position\":{\"x\":3,\"y\":0,\"z\":8},\"prev\":7}]}";

	// A version 1 scene: a list of entities with dotted keys; the second lacks fields and is skipped.
	const string V1 = "[{\"propIdx\":2,\"position.x\":1,\"position.y\":0,\"position.z\":6,\"rotation.x\":0,\"rotation.y\":0,\"rotation.z\":0,"
		+ "\"rotation.w\":1,\"scale.x\":1,\"scale.y\":3,\"scale.z\":1},{\"propIdx\":0,\"position.x\":4}]";

	[Fact]
	public void SaveSceneButtonWritesVersion2File()
	{
		// Space opens the menu and Toggle Options shows the options; the save button is printed
		// last to see which of its two texts shows after saving.
		var run = HostRun.Start(Spray + "key space\nclick Toggle Options\nclick Save Scene Button\nprint Save Scene Button\n");
		run.Has("WC.Log: Saved to " + Scene);
		run.Has("  Already Saved Text");
		run.HasNot("  Save Scene Text");
		string file = run.Read(Scene);
		// The pillar is saved at (-6, 1, 12), not V2's (-7, 1, 13), because this run starts with
		// no scene file and so nothing is loaded.
		Assert.StartsWith("{\"formatVersion\":2,\"activeArtpack\":0,\"environment\":{\"id\":\"med-room\",\"environmentEntities\":[{\"id\":\"pillar\",\"position\":{\"x\":-6,\"y\":1,\"z\":12}}", file);
		// Splitting on the key counts its occurrences: two crates give three pieces, and 3 - 1 =
		// 2.
		Assert.Equal(2, file.Split("\"propIdx\":1,").Length - 1);
		// The lid of the crate sprayed at (0, 0, 10) is saved at height 1.
		Assert.Contains("\"subEntities\":[{\"id\":\"lid\",\"position\":{\"x\":0,\"y\":1,", file);
	}

	[Fact]
	public void SaveOnQuitWritesTheSceneThatTheNextStartLoads()
	{
		// No save button is clicked, so the scene file read below can only come from quitting.
		var first = HostRun.Start(Spray + "key space\nclick Toggle Options\nclick Save On Quit Button\n");
		first.Has("Will save on quit: True");
		string saved = first.Read(Scene);
		// The next run gets the first run's config and scene files and prints the loaded entities
		// two frames in.
		var next = HostRun.Start("frames 2\nprint Entity Container\n", null, Config, first.Read(Config), Scene, saved);
		next.Has("Finished loading " + Scene);
		next.Has("  Crate(Clone) (0.00, 0.00, 10.00)");
		next.Has("    Lid (0.00, 1.00, 10.00)");
		next.Has("  Crate(Clone) (3.00, 0.00, 12.00)");
	}

	[Fact]
	public void LoadsVersion1AtStartThenVersion2FromTheLoadButton()
	{
		// The config points the start at start.json.txt, which holds V1, while the load button
		// reads the Scene file, which holds V2.
		var run = HostRun.Start("frames 2\nprint Entity Container\nkey space\nclick Toggle Options\nclick Load Scene Button\n"
			+ "print Entity Container\nprint Static Environment\nprint Span Point Container\n",
			null, Config, Cfg("start.json.txt"), "start.json.txt", V1, Scene, V2);
		run.Has("missing some fields. Not loading this object.");
		// Everything before this message comes from the start-up load and everything after it from
		// the button, so the output is split there.
		int at = run.Output.IndexOf("Finished loading " + Scene);
		Assert.True(at > 0, run.Output);
		string before = run.Output.Substring(0, at), after = run.Output.Substring(at);
		Assert.Contains("Finished loading start.json.txt", before);
		Assert.Contains("  Lamp(Clone) (1.00, 0.00, 6.00) scale (1.00, 3.00, 1.00)", before);
		// There is only one clone line before the split, because the second V1 entity lacks fields
		// and is skipped.
		Assert.Single(before.Split('\n'), l => l.Contains("(Clone)"));
		// The button clears the scene first, then loads the named one.
		Assert.DoesNotContain("Lamp(Clone)", after);
		// Prop index 1 loads as a Crate with V2's scale of 2, and its lid keeps its saved position
		// (2, 3, 9).
		Assert.Contains("  Crate(Clone) (2.00, 0.00, 9.00) scale (2.00, 2.00, 2.00)", after);
		Assert.Contains("    Lid (2.00, 3.00, 9.00)", after);
		Assert.Contains("  Pillar (-7.00, 1.00, 13.00)", after);
	}

	[Fact]
	public void SpanPointLinksToLaterPointsAreRebuilt()
	{
		// With no config file the default config names Scene, so V2 loads at start and again from
		// the load button.
		var run = HostRun.Start("frames 2\nprint Span Point Container\nkey space\nclick Toggle Options\nclick Load Scene Button\nprint\n", null, Scene, V2);
		run.HasNot("missing key");
		// There are four walls in all, two from each print; the first print's pair is checked
		// below.
		var walls = run.Lines("Whole Span Collider(Clone)");
		Assert.Equal(4, walls.Length);
		// Point 5 at (0, 0, 5) to point 7 at (3, 0, 5) gives midpoint (1.5, 0, 5) and a length of
		// 3 in the z scale.
		Assert.Contains("(1.50, 0.00, 5.00) scale (0.20, 2.00, 3.00)", walls[0]);
		// Point 7 to point 9 at (3, 0, 8) gives midpoint (3, 0, 6.5) and length 3, although 9 is
		// listed after 7 links to it.
		Assert.Contains("(3.00, 0.00, 6.50) scale (0.20, 2.00, 3.00)", walls[1]);
		// The load button replaces the walls with their pieces, and closes options as their toggle does.
		Assert.Equal(6, run.Lines("Stone Wall(Clone)").Length);
		run.Has("\nFloating Interface (");
	}

	[Theory]
	[InlineData("{\"isHost\":false,\"sceneToLoad\":\"vrmt-scene.json.txt\"}")]
	[InlineData("{\"isHost\":false,\"connectTo\":\"\",")]
	public void ConfigMissingFieldsOrBrokenIsKeptAndNoSceneLoads(string config)
	{
		// Either config fails, so the scene file is never read and no entity container is made.
		var run = HostRun.Start("frames 2\nprint Entity Container\n", null, Config, config, Scene, V2);
		run.Has("configJson is missing some fields. Not loading.");
		run.Has("Config not loaded! Can't get the level.");
		run.Has("no object Entity Container");
		// The broken config stays as it was and is not replaced by a default.
		Assert.Equal(config, run.Read(Config));
	}

	[Theory]
	[InlineData("{\"formatVersion\":3,\"activeArtpack\":0,\"entities\":[{\"propIdx\":1}],\"spanPoints\":[]}", "Unsupported file format version number.")]
	[InlineData("{\"formatVersion\":2,\"entities\":[", "Load data is null!")]
	[InlineData(null, "File problem: System.IO.FileNotFoundException")]
	public void BadSceneFilesLoadNothing(string scene, string message)
	{
		// A null scene means the run starts with no scene file at all, hence the
		// FileNotFoundException.
		var run = scene == null ? HostRun.Start("frames 2\nprint Entity Container\n")
			: HostRun.Start("frames 2\nprint Entity Container\n", null, Scene, scene);
		run.Has(message);
		run.HasNot("Finished loading");
		run.Has("no object Entity Container");
	}

	[Fact]
	public void PropIndexPastTheArtpackLoadsItsLastPropAndSavesTheIndex()
	{
		string scene = V2.Replace("\"propIdx\":1", "\"propIdx\":3");
		// Index 3 is valid in the starting pack, where it loads a Fence; the run then switches to
		// the Forest Pack on options page 2 and saves from page 1.
		var run = HostRun.Start("frames 2\nprint Entity Container\nkey space\nclick Toggle Options\nclick Show Options Page 2\nclick Show Artpacks Button\n"
			+ "click Forest Pack Button\nprint Entity Container\nclick Show Options Page 1\nclick Save Scene Button\n", null, Scene, scene);
		run.Has("  Fence(Clone) (2.00, 0.00, 9.00)");
		// The Forest Pack has three props: index 3 falls back to its last, the Log.
		run.Has("  Log(Clone) (2.00, 0.00, 9.00) scale (2.00, 2.00, 2.00)");
		run.Has("Saved to " + Scene);
		// The file keeps the stored index 3, not the Forest Pack's last index that was used for
		// display.
		Assert.Contains("\"propIdx\":3,", run.Read(Scene));
	}

	[Theory]
	[InlineData(true, "", "WC.Log: Server: NoError")]
	[InlineData(false, "10.0.0.5", "WC.Log: Connection: NoError")]
	public void HostOrJoinPerConfig(bool host, string connect, string message)
	{
		// A version 1 scene holding one Lamp at (1, 0, 6), so a Lamp shows in the output only when
		// this instance loads it.
		string scene = "[{\"propIdx\":2,\"position.x\":1,\"position.y\":0,\"position.z\":6,\"rotation.x\":0,\"rotation.y\":0,\"rotation.z\":0,\"rotation.w\":1,\"scale.x\":1,\"scale.y\":1,\"scale.z\":1}]";
		// A press held for three frames sprays exactly one crate at (0, 0, 10) before release.
		var run = HostRun.Start("aim 0 0 10\nmouse 0 down\nframes 3\nmouse 0 up\nframes 1\nprint Entity Container\n"
			+ "key space\nclick Toggle Options\nclick Show Options Page 2\nclick Show Artpacks Button\nclick Forest Pack Button\nstatus\n",
			null, Config, Cfg(Scene, host, connect), Scene, scene);
		// This log line tells hosting from joining.
		run.Has(message);
		// A joining client gets the scene from the host instead of loading it.
		Assert.Equal(host, run.Output.Contains("Lamp(Clone)"));
		// Creation goes to the others only; the local copy is made once.
		Assert.Single(run.Lines("  Crate(Clone) (0.00, 0.00, 10.00)"));
		// The art pack switch is sent to all, this instance included.
		run.Has("Status: artpack Forest Pack");
	}
}
