/*
 * Drives the floating interface by clicking named buttons through the host, and checks the printed
 * object trees and status lines. Run joins the commands into one script and passes the mode, null
 * included, on to HostRun.Start. Blocks cuts the output into one string per printed object with
 * its indented children, and Line picks one child line out of such a block. The tests cover tool
 * settings, prop pages, art packs, avatars, options, the tutorial and the spacing between button
 * presses.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>Tool settings, palettes, art packs, avatars, options and the tutorial, through the host.</summary>
public class InterfaceTests
{
	static HostRun Run(string mode, params string[] commands)
	{
		return HostRun.Start(string.Join("\n", commands) + "\n", mode);
	}

	/// <summary>What each `print NAME` showed: the NAME line and its indented children.</summary>
	static string[] Blocks(HostRun run, string name)
	{
		// A line that begins with name + " (" opens a block, and the indented lines after it join
		// that block. Any other line after a block adds a null marker, which stops later indented
		// lines from joining. Indented lines with the same name never open a block, because the
		// match is on the raw, untrimmed line.
		var blocks = new List<string>();
		foreach (string line in run.Output.Split('\n'))
		{
			if (line.StartsWith(name + " ("))
				blocks.Add(line);
			else if (blocks.Count > 0 && line.StartsWith(" ") && blocks[blocks.Count - 1] != null)
				blocks[blocks.Count - 1] += "\n" + line;
			else if (blocks.Count > 0)
				blocks.Add(null);
		}
		// A print that showed nothing adds no block, so the count can be lower than the number of
		// prints. The tests use that to check that something is hidden.
		return blocks.Where(b => b != null).ToArray();
	}

	static string Line(string block, string name)
	{
		// Matches on the trimmed line, so the child's depth does not matter. First throws
		// InvalidOperationException when no line matches, which fails the test.
		return block.Split('\n').First(l => l.TrimStart().StartsWith(name + " ("));
	}

	[Fact]
	public void ToolSettingsPanelsTogglesOneSettingAtATimeAndPaletteComesBack()
	{
		var run = Run(null, "key space", "click Toggle Tool Palette", "click Tool Button 1", "click Show Tool Settings",
			"print Btn - doScale", "click Btn - doScale", "print Btn - doScale", "click Yaw", "print Tool Options - Move Tool",
			"click Tool Button 4", "print Tool Settings Palette",
			"click Tool Button 0", "print Tool Settings Palette", "click Tool Button 1", "print Tool Settings Palette");
		// A move tool panel on each of the three interfaces
		Assert.Equal(3, run.Lines("Didn't find icon at Tool settings icons/Move/rotationStyle/Full").Length);
		// doScale is printed before and after its click: Normal, then Selected.
		string[] doScale = run.Lines("Btn - doScale (");
		Assert.Contains("Screen Normal", doScale[0]);
		Assert.Contains("Screen Selected", doScale[1]);
		// Clicking Yaw selects it and returns doScale to Normal, so one setting in the group is
		// selected at a time.
		string move = Blocks(run, "Tool Options - Move Tool")[0];
		Assert.Contains("Screen Selected", Line(move, "Yaw"));
		Assert.Contains("Screen Normal", Line(move, "Btn - doScale"));

		// The span tool's own panel only; none for the spraybeam; the move tool's again after that
		string[] palette = Blocks(run, "Tool Settings Palette");
		// Three prints give two blocks: with the spraybeam (Tool Button 0) the palette prints no
		// line of its own.
		Assert.Equal(2, palette.Length);
		Assert.Contains("Btn - rightAngle", palette[0]);
		Assert.DoesNotContain("Move Tool", palette[0]);
		Assert.Contains("Tool Options - Move Tool", palette[1]);
		Assert.DoesNotContain("Span Tool", palette[1]);
	}

	[Fact]
	public void PalettesOpenClosePagePickPropAndHide()
	{
		var run = Run(null, "key space", "click Toggle Prop Palette", "click Toggle Tool Palette", "click Tool Button 3",
			"click Next Prop Page", "print Prop Palette", "click Prop Button 0", "click Prop Button 1", "status",
			"key space", "print Floating Interface", "key space", "print Floating Interface",
			"click Toggle Prop Palette", "click Toggle Options", "print Floating Interface",
			"click Show Options Page 2", "print Options Pages", "click Close Options", "print Floating Interface");
		// Button 0 on page 2 selects prop 3, and since index = page × size + button, that gives 1
		// × 3 + 0: pages of three props. Page 2 is the last page, which shows Prev but not Next.
		string props = Blocks(run, "Prop Palette")[0];
		Assert.Contains("Fence(Clone)", props);
		Assert.Contains("Prev Prop Page", props);
		Assert.DoesNotContain("Next Prop Page", props);
		Assert.DoesNotContain("Rock(Clone)", props);
		// The prop on page 2 is picked with the spraybeam; its empty slot picks nothing
		run.Has("Status: Floating Interface tool 0 prop 3");

		string[] face = Blocks(run, "Floating Interface");
		// Four prints give three blocks, because the print made while options were open shows
		// nothing. face[0] comes after leaving cursor mode: the palettes are gone, but the
		// selected-prop icon Fence(Clone)(Clone) stays.
		Assert.Equal(3, face.Length);
		Assert.DoesNotContain("  Tool Palette (", face[0]);
		Assert.Contains("Fence(Clone)(Clone)", face[0]);
		Assert.Contains("  Prop Palette (", face[1]);
		Assert.Contains("  Tool Palette (", face[1]);
		// Closed prop palette; the interface hidden while options were open
		Assert.DoesNotContain("  Prop Palette (", face[2]);
		Assert.Contains("  Tool Palette (", face[2]);
		// After Show Options Page 2, only page 2's content (the avatar buttons) is printed.
		string pages = Blocks(run, "Options Pages")[0];
		Assert.Contains("Alien Avatar Button", pages);
		Assert.DoesNotContain("Options Page 1", pages);
	}

	[Fact]
	public void SwitchArtpackKeepsEntitiesAndSwapsEnvironmentSkyIconsMusicAndFlyLoop()
	{
		const string selected = "print Floating Interface/Selected Prop Icons Container Container";
		var run = Run(null, "aim 0 0 10", "mouse 0 down", "frames 3", "mouse 0 up", "key f", "key space",
			"click Toggle Prop Palette", "click Next Prop Page", "click Prop Button 0",
			"click Toggle Options", "click Show Options Page 2", "click Show Artpacks Button", "click Forest Pack Button", "frames 40",
			"status", "print Entity Container", "print Static Environment", "print Forest Pack(Clone)", "print Stone Pack(Clone)",
			"print Prop Button Icons Container Container", selected, "click Stone Pack Button", selected);
		run.Has("Status: skybox Forest Pack Sky");
		run.Has("Status: artpack Forest Pack(Clone)");
		string entities = Blocks(run, "Entity Container")[0];
		// The crate sprayed at (0, 0, 10) before the switch stays in place as the Forest pack's
		// Bush.
		Assert.Contains("Bush(Clone) (0.00, 0.00, 10.00)", entities);
		Assert.DoesNotContain("Crate", entities);
		string environment = Blocks(run, "Static Environment")[0];
		Assert.Contains("Forest Hut", environment);
		Assert.DoesNotContain("Stone Arch", environment);
		string forest = Blocks(run, "Forest Pack(Clone)")[0], stone = Blocks(run, "Stone Pack(Clone)")[0];
		Assert.Contains("playing", Line(forest, "Forest Pack music"));
		Assert.Contains("playing", Line(forest, "Forest Pack flyLoop"));
		Assert.DoesNotContain("playing", Line(stone, "Stone Pack music"));
		Assert.DoesNotContain("playing", Line(stone, "Stone Pack flyLoop"));
		string icons = Blocks(run, "Prop Button Icons Container Container")[0];
		Assert.Contains("Tree(Clone)", icons);
		Assert.DoesNotContain("Rock(Clone)", icons);
		// The Fence (prop 3) becomes the 3-prop pack's last, the Log, which stays picked on the way back.
		run.Has("Status: Floating Interface tool 0 prop 2");
		// shown[0] comes from the Forest print and shown[1] from the print after switching back to
		// Stone. Index 2 there is the Lamp, not the Fence that was picked before.
		string[] shown = Blocks(run, "Selected Prop Icons Container Container");
		Assert.Contains("Log(Clone)(Clone)", shown[0]);
		Assert.Contains("Lamp(Clone)(Clone)", shown[1]);
		Assert.DoesNotContain("Fence", shown[1]);
	}

	[Fact]
	public void SelectAvatarSetsHandsTexture()
	{
		var run = Run(null, "key space", "click Toggle Options", "click Show Options Page 2",
			"click Alien Avatar Button", "status", "click Robot Avatar Button", "status");
		Assert.Equal(new[] { "Status: hands Alien Hands", "Status: hands Robot Hands" }, run.Lines("Status: hands"));
	}

	[Fact]
	public void OptionsChangeSettingsAndTheirLabels()
	{
		var run = Run("VR", "key space", "click Toggle Options", "click Turn Right Button", "click Turn Right Button", "status",
			"click Reset Button", "status", "click Terrain Button", "status", "print Terrain Container", "print Fly Walk Button",
			"click Terrain Button", "print Terrain Container", "click Shadows Button", "click Shadows Button", "click Invert Flying Button",
			"click Grid Snapping Button", "click Leap Hand Button", "click Tutorial Button", "click Save On Quit Button",
			"status", "print Options Page 1", "print Tutorial And Helpers", "click Fly Walk Button", "status", "print Fly Walk Button",
			"print Floating Interface");
		string[] player = run.Lines("Status: player");
		// Each Turn Right click adds 15 degrees, so two give 30, and Reset returns the yaw to 0.
		Assert.Contains("yaw 30.0 walking", player[0]);
		Assert.Contains("yaw 0.0 walking", player[1]);
		// Without terrain the player flies and the fly/walk button goes
		Assert.Contains("flying", player[2]);
		Assert.Single(Blocks(run, "Terrain Container"));
		run.Has("Status: artpack Stone Pack(Clone), shadows Soft, snap True, leap HandButton");

		string page = Blocks(run, "Options Page 1")[0];
		foreach (string on in new[] { "Walk Text", "Soft Shadows Text", "Yes Invert Flying", "Grid Snap On", "Show Tutorial Text" })
			Assert.Contains(on, page);
		foreach (string off in new[] { "Fly Text", "No Shadows Text", "Hard Shadows Text", "No Invert Flying", "Grid Snap Off", "Hide Tutorial Text" })
			Assert.DoesNotContain(off, page);
		Assert.Contains("Screen Selected", Line(page, "Leap Hand Button"));
		Assert.Contains("Screen Normal", Line(page, "Leap Fist Button"));
		Assert.Empty(Blocks(run, "Tutorial And Helpers"));

		Assert.Contains("walking", player[4]);
		// Of the two prints, the one made with no terrain shows nothing, so only the later one has
		// a block.
		string[] flyWalk = Blocks(run, "Fly Walk Button");
		Assert.Single(flyWalk);
		Assert.Contains("Fly Text", flyWalk[0]);
		// Fly/Walk closes options as their toggle does, bringing the floating interface back.
		Assert.Single(Blocks(run, "Floating Interface"));
		run.Has("Will save on quit: True");
		// With Save On Quit on, the end of the run writes the scene file that is read back here.
		Assert.Contains("\"formatVersion\":2", run.Read("vrmt-scene.json.txt"));
	}

	[Fact]
	public void TutorialShowsMessagesWaitsForActionsAndEnds()
	{
		var run = Run(null, "frames 20", "print Tutorial And Helpers", "frames 20", "print Tutorial And Helpers",
			"wait 0.5", "print Tutorial And Helpers", "aim Next button/Surface", "wait 1.1", "wait 0.5", "print Tutorial Text",
			"aim 0 0 10", "mouse 0 down", "frames 3", "mouse 0 up", "wait 0.6", "print Tutorial Root",
			"key space", "click Toggle Prop Palette", "wait 0.6", "print Tutorial Text",
			"click Toggle Tool Palette", "wait 0.6", "print Tutorial Text",
			"click Tool Button 1", "click Show Tool Settings", "wait 0.6", "print Tutorial Text",
			"click Toggle Options", "wait 1.1", "print Tutorial And Helpers",
			"aim Next button/Surface", "wait 1.1", "print Tutorial And Helpers");
		// One block for each of the five prints, in script order: hidden at 20 frames, the welcome
		// without Next at 40, Next after 0.5 s, the end message after options, and gone after the
		// last Next.
		string[] helpers = Blocks(run, "Tutorial And Helpers");
		// Hidden for its delay, then shown; the next button after its own delay
		Assert.DoesNotContain("Tutorial Root", helpers[0]);
		Assert.Contains("\"Welcome to the level builder.\"", helpers[1]);
		Assert.DoesNotContain("Next Text", helpers[1]);
		Assert.Contains("Next Text (0.60, 1.50, 4.00) text \"Next\"", helpers[2]);

		string[] texts = run.Lines("Tutorial Text (").Skip(2).ToArray();
		Assert.Contains("Spray some props", texts[0]);
		string root = Blocks(run, "Tutorial Root")[0];
		Assert.Contains("Open the prop palette.", root);
		Assert.Contains("Helper Arrow(Clone)", root);
		Assert.Contains("Open the tool palette.", texts[2]);
		Assert.Contains("Pick the move tool", texts[3]);
		Assert.Contains("Open the options.", texts[4]);
		Assert.Contains("That is all.", helpers[3]);
		Assert.Contains("text \"FIN!\"", helpers[3]);
		Assert.DoesNotContain("Helper Arrow(Clone)", helpers[3]);
		Assert.Equal(7, run.Lines("tutorialChime at (0, 2, 4)").Length);
		run.Has("Reached the end of the sequence.");
		Assert.DoesNotContain("Tutorial Root", helpers[4]);
	}

	[Fact]
	public void TutorialHidesWhenIgnored()
	{
		// The two waits fall on either side of 15 seconds: the print at 14.9 s has a block and the
		// one at 15.1 s has none.
		var run = Run(null, "wait 14.9", "print Tutorial And Helpers", "wait 0.2", "print Tutorial And Helpers");
		Assert.Single(Blocks(run, "Tutorial And Helpers"));
	}

	[Fact]
	public void ButtonPressesCloserThanTheDelayAreDropped()
	{
		// Accepted 9 frames after the click; then 2 frames after (same button) and 4 frames after
		// (another button) are dropped; 13 frames after is accepted.
		var run = Run(null, "key space", "click Toggle Tool Palette",
			"mouse 0 down", "frames 1", "mouse 0 up", "frames 1", "mouse 0 down", "frames 1", "mouse 0 up", "frames 1",
			"print Tool Palette", "click Toggle Prop Palette", "print Prop Palette",
			"mouse 0 down", "frames 1", "mouse 0 up", "frames 1", "print Prop Palette");
		// The accepted second press closed the tool palette again. The prop palette opens only on
		// the last press, 13 frames later, so only its second print has a block.
		Assert.Empty(Blocks(run, "Tool Palette"));
		Assert.Single(Blocks(run, "Prop Palette"));
		Assert.Equal(3, run.Lines("buttonPressed at").Length);
	}

	[Fact]
	public void UnknownButtonActionIsReportedWithoutClick()
	{
		var run = Run(null, "key space", "click Toggle Options", "click Unknown Action Button");
		run.Has("Unsupported button action doSomethingElse!");
		run.Has("WC.Log: Unsupported button!");
		// The single buttonPressed comes from Toggle Options. The unsupported button logs its
		// action but plays no click.
		Assert.Single(run.Lines("buttonPressed at"));
	}
}
