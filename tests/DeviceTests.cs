/*
 * Runs the host once per test with a newline-separated command script and an optional hardware
 * mode, then checks what it printed: status lines, object trees, placements and sounds. The input
 * covers mouse and keyboard, gaze with Fire1, the hydra and leap commands, the VRcade mode, the
 * gamepad and the world console. Each test builds its script, hands it to HostRun.Start and reads
 * the output through Lines, Has, HasNot and Output, matching lines by their opening text. Player
 * turns a status line into numbers, so movement and turning can be compared as values. The Hydra
 * and Fly scripts are shared prefixes, and Hydra comes first in every test that uses hydra
 * commands.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 18-25, 27 and 28: the input devices, the world console and the hardware modes.</summary>
public class DeviceTests
{
	/// <summary>x, y, z and yaw of the player from the n-th status.</summary>
	static float[] Player(HostRun run, int n)
	{
		// The pattern captures the three coordinates, which may be negative, and the yaw, which it
		// reads as digits and dots only. n counts status lines from zero, so Player(run, 1) is
		// what the second status command printed.
		Match m = Regex.Match(run.Lines("Status: player")[n], @"\(([-\d.]+), ([-\d.]+), ([-\d.]+)\) yaw ([\d.]+)");
		// Groups 1 to 4 become x, y, z and yaw. Parsing with the invariant culture keeps a printed
		// "0.50" readable on machines whose decimal separator is a comma.
		return Enumerable.Range(1, 4).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	/// <summary>
	/// Connects the hydra input and runs two frames before any other hydra command.
	/// </summary>
	const string Hydra = "hydra connect\nframes 2\n";
	/// <summary>
	/// A one-frame tap of the right TWO button. In the tests below, the status after it reads
	/// flying instead of walking.
	/// </summary>
	const string Fly = "hydra right press TWO\nframes 1\nhydra right release TWO\n";

	[Fact]
	public void KeyboardAndMouse_MouselookSpaceHudClickToolFlyAndEscape()
	{
		// Two frames of horizontal mouse movement 1 give the 30-degree yaw asserted below, so
		// mouselook turns 15 degrees a frame at full axis. The last status comes after Escape.
		var run = HostRun.Start("frames 2\nmousemove 1 0\nframes 2\nmousemove 0 0\nstatus\n" +
			"key space\nstatus\nclick Toggle Prop Palette\nprint Prop Palette\nkey space\nprint Prop Palette\n" +
			"aim 0 0 8\nmouse 0 down\nframes 3\naim 3 0 8\nframes 10\nmouse 0 up\nframes 2\nprint Entity Container\n" +
			"key f\nstatus\nkey escape\nstatus\n");
		Assert.Equal(30f, Player(run, 0)[3]);
		string[] cursor = run.Lines("Status: cursor");
		// One cursor line for each status that runs: locked while looking, shown after Space
		// enters cursor mode, and locked again after the second Space.
		Assert.Equal(new[] { "Status: cursor hidden locked", "Status: cursor shown", "Status: cursor hidden locked" }, cursor);
		// Open in cursor mode, hidden with the rest by the next Space.
		Assert.Single(run.Lines("  Prop Button 0 ("));
		// Both crates come from one held left-button stroke: the first at the aim point when the
		// button goes down, the second where the aim moved to (3, 0, 8) while it stayed held.
		run.Has("  Crate(Clone) (0.00, 0.00, 8.00)");
		run.Has("  Crate(Clone) (3.00, 0.00, 8.00)");
		// The third status follows key f, which switches the player to flying.
		Assert.EndsWith("flying", run.Lines("Status: player")[2]);
		// Esc quits: the last status never runs.
		Assert.Equal(3, run.Lines("Status: player").Length);
	}

	[Fact]
	public void KeyboardAndMouse_RightDragMovesCrosshairAndCursorModeLeavesToolAndLook()
	{
		// The right button stays held through both drags and is released before the cursor-mode
		// part. That part presses Space, then tries a left click and a mouse move, and the asserts
		// expect neither to act.
		var run = HostRun.Start("frames 2\nmouse 1 down\nframes 1\nmousemove 3 6\nframes 2\nmousemove 0 0\nstatus\nprint Crosshair\n" +
			"fps 30\nmousemove 3 6\nframes 2\nmousemove 0 0\nprint Crosshair\nfps 60\nmouse 1 up\nframes 1\nprint Crosshair\n" +
			"key space\naim 0 0 8\nmouse 0 down\nframes 3\nmouse 0 up\nmousemove 1 0\nframes 2\nmousemove 0 0\nstatus\n");
		// Held: the crosshair moves by the axes times sensitivity each frame, at any frame rate; the view stays.
		Assert.Equal(0f, Player(run, 0)[3]);
		// Two frames of axes (3, 6) move the crosshair by (1, 2), from (0, 1.7) to (1, 3.7): a
		// sixth of the axis value a frame. At 30 fps the same two frames add the same (1, 2), so
		// the step is per frame, not per second. Releasing the button returns the crosshair to (0,
		// 1.7).
		Assert.Equal(new[] { "Crosshair (1.00, 3.70, 2.00)", "Crosshair (2.00, 5.70, 2.00)", "Crosshair (0.00, 1.70, 2.00)" }, run.Lines("Crosshair ("));
		// Cursor mode: no tool and no mouselook.
		Assert.Equal(0f, Player(run, 1)[3]);
		// No createObject line means the left click in cursor mode placed nothing.
		run.HasNot("createObject");
	}

	[Fact]
	public void HeadMountedDisplay_ClickWhileRestingOnButtonAndReticleOnTerrain()
	{
		// Aiming at a button's name rests the gaze on it, and Fire1 then clicks it. Options and
		// the turn button are reached the same way, so the final status shows the turn button's
		// effect on yaw.
		var run = HostRun.Start("frames 2\naim Toggle Prop Palette\nframes 5\nbutton Fire1 down\nframes 1\nbutton Fire1 up\nframes 1\n" +
			"print Prop Palette\naim 3 0 6\nframes 2\nprint Gaze Reticle\naim 0 10 5\nframes 2\nprint Gaze Reticle\n" +
			"aim Toggle Options\nbutton Fire1 down\nframes 1\nbutton Fire1 up\nframes 8\naim Turn Right Button\nbutton Fire1 down\nframes 1\nbutton Fire1 up\nframes 1\nstatus\n", "VR");
		run.Has("  Prop Button 0 (");
		// The turn button's ratchet, applied by the player controller.
		Assert.Equal(15f, Player(run, 0)[3]);
		// The scale of 6.92 equals the distance from (0, 1.7, 0) to the hit point (3, 0, 6): √(9 +
		// 2.89 + 36). The target (0, 10, 5) lies above the ground, so that gaze misses the
		// terrain.
		string[] reticle = run.Lines("Gaze Reticle (");
		// On the terrain, scaled by its distance; hidden when the gaze misses the terrain.
		Assert.StartsWith("Gaze Reticle (3.00, 0.00, 6.00) scale (6.92, 6.92, 6.92) material", reticle[0]);
		Assert.Contains("hidden material", reticle[1]);
	}

	[Fact]
	public void HeadMountedDisplay_FireOffButtonsDoesNothingHydraTwoClicksGazedButton()
	{
		var run = HostRun.Start(Hydra + "hydra left pose -0.3 1.5 0.6\nframes 2\naim 0 0 8\nbutton Fire1 down\nframes 1\nbutton Fire1 up\nframes 8\n" +
			"print Left Wrist Prop Palette\naim Left Wrist Toggle Prop Palette\nframes 3\nhydra left press TWO\nframes 1\nhydra left release TWO\nframes 1\n" +
			"print Left Wrist Prop Palette\n", "VR");
		// Fire1 aimed at the bare terrain (0, 0, 8) clicks nothing, so the palette shows only in
		// the second print. The one buttonPressed line comes from TWO pressing the button under
		// the gaze.
		Assert.Single(run.Lines("Left Wrist Prop Palette ("));
		Assert.Single(run.Lines("buttonPressed"));
	}

	[Fact]
	public void Hydra_TriggerSpraysOnePokesJoystickWalksAndTurnsTwoFlies()
	{
		var run = HostRun.Start(Hydra + "hydra right pose 0.5 1.2 0.4 10 0 0\nhydra right trigger 1\nframes 10\nhydra right pose 0.5 1.2 0.4 10 20 0\nframes 10\n" +
			"hydra right trigger 0\nframes 2\nprint Entity Container\n" +
			"hydra left pose -0.3 1.2 0.4\nframes 1\nhydra right pose Left Wrist Toggle Prop Palette\nframes 1\nhydra right press ONE\nframes 1\nhydra right release ONE\nframes 1\n" +
			"print Left Wrist Prop Palette\nhydra right joystick 1 0\nhydra left joystick 0 1\nframes 30\nhydra right joystick 0 0\nhydra left joystick 0 0\nstatus\n" +
			Fly + "frames 1\nstatus\n", "VR");
		// The controller at (0.5, 1.2, 0.4), pitched 10 degrees down, meets the ground 1.2 / tan
		// 10° ≈ 6.81 ahead, so z = 0.4 + 6.81 = 7.21. Yawed 20 degrees, it meets it at x = 0.5 +
		// 6.81·sin 20° = 2.83 and z = 0.4 + 6.81·cos 20° = 6.80.
		run.Has("  Crate(Clone) (0.50, 0.00, 7.21)");
		run.Has("  Crate(Clone) (2.83, 0.00, 6.80)");
		run.Has("  Left Wrist Prop Button 0 (");
		float[] p = Player(run, 0);
		// 30 frames of full right stick give 24 degrees, which is 0.8 a frame, as in the Turning
		// test. The left stick walks the player forward between 1 and 1.2.
		Assert.Equal(24f, p[3]);
		Assert.InRange(p[2], 1f, 1.2f);
		Assert.EndsWith("walking", run.Lines("Status: player")[0]);
		Assert.EndsWith("flying", run.Lines("Status: player")[1]);
	}

	[Fact]
	public void Hydra_PokeNeedsTheHotspotThroughTheButtonTouchNeedsOneHeld()
	{
		var run = HostRun.Start(Hydra + "hydra left pose -0.3 1.2 0.4\nhydra right pose 0.3 1.2 -1\nframes 2\n" +
			// Touching without ONE, then a poke with the hotspot still in front of the button: nothing.
			"hydra right pose -0.48 0.57 0.3\nframes 2\nhydra right pose -0.48 0.57 0.25\nframes 8\nhydra right press ONE\nframes 1\nhydra right release ONE\n" +
			"print Left Wrist Tool Palette\nhydra right pose 0.3 1.2 -1\nframes 8\nhydra right press ONE\nframes 2\nhydra right pose -0.48 0.57 0.3\nframes 2\n" +
			"hydra right release ONE\nprint Left Wrist Tool Palette\n", "VR");
		// Only the second approach, made with ONE already held, presses the button. The press is
		// logged at the button's own position, not the hand's.
		Assert.Single(run.Lines("buttonPressed at (-0.48, 0.57, 0.4)"));
		Assert.Single(run.Lines("Left Wrist Tool Palette ("));
	}

	[Fact]
	public void Hydra_FlyingControlsAndWristRays()
	{
		var run = HostRun.Start(Hydra + Fly + "hydra left joystick 0 1\nhydra right joystick 0 1\nframes 30\nhydra left joystick 0 0\nhydra right joystick 0 0\nstatus\n" +
			"hydra right press BUMPER\nframes 1\nhydra right pose 0.5 1.2 0.4 0 30 0\nframes 30\nhydra right release BUMPER\nframes 1\nstatus\n" +
			"hydra left pose -0.5 1.2 0.4 30 0 0\nhydra right pose 0.5 1.2 0.4 30 0 0\nframes 2\nprint Left Wrist Interface\nprint Right Wrist Interface\n", "VR");
		// The left stick flies along the view, the right one climbs; the bumper steers by the twist.
		float[] p = Player(run, 0);
		// From the start at (0, 1, 0), 30 frames of both sticks move the player 0.5 forward along
		// the unturned view and 0.5 up.
		Assert.Equal(new[] { 0f, 1.5f, 0.5f, 0f }, p);
		// Holding the bumper while the controller is yawed 30 degrees for 30 frames turns the
		// player to 31.
		Assert.Equal(31f, Player(run, 1)[3]);
		// Each wrist's ray starts at that wrist.
		foreach (string wrist in new[] { "Left", "Right" })
		{
			// Group 1 is where the wrist interface sits and group 2 is where its line starts. The
			// line's end must have y 0.00, so the ray reaches the ground.
			Match m = Regex.Match(run.Output, wrist + @" Wrist Interface (\(.*?\)) scale .* line (\(.*?\)) to \(.*?, 0.00, .*?\)");
			Assert.True(m.Success);
			Assert.Equal(m.Groups[1].Value, m.Groups[2].Value);
		}
		// The options button sits on each wrist as its other buttons, so it covers none of them.
		Assert.Equal(2, run.Lines("Wrist Toggle Options (").Count(l => !l.Contains(" scale ")));
	}

	[Theory]
	[InlineData("VR")]
	[InlineData("None")]
	public void Turning_ByThePlayerControllerWithHeadsetAndYawEnabledElseDirectly(string mode)
	{
		const string Turn = "hydra right joystick 1 0\nframes 10\nhydra right joystick 0 0\nframes 1\nstatus\n";
		// Each Turn adds 8 degrees over its 10 frames. The first F10 keeps the middle Turn at 8,
		// and the second F10 lets the last Turn reach 16. The expected values are the same in both
		// modes.
		var run = HostRun.Start(Hydra + Turn + "key f10\n" + Turn + "key f10\n" + Turn, mode);
		// F10 locks the yaw only where the player controller applies it; with no shortcut the
		// inspector's modes apply, the headset among them.
		Assert.Equal(new[] { 8f, 8f, 16f }, new[] { 0, 1, 2 }.Select(i => Player(run, i)[3]));
	}

	[Fact]
	public void VRcade_BrushPaintsWithFixedPressure()
	{
		// The brush (tool button 2) is picked by clicking in cursor mode, and Space leaves that
		// mode before the stroke. The two controller poses, 0.05 apart in x, give the two crates
		// below at the controller's own position.
		var run = HostRun.Start(Hydra + "hydra right pose 0.3 1.6 0.8\nframes 1\nkey space\nclick Right Wrist Toggle Tool Palette\nclick Right Wrist Tool Button 2\nkey space\n" +
			"hydra right pose 0.3 1.2 1 10 0 0\nhydra right trigger 1\nframes 2\nhydra right pose 0.35 1.2 1 10 0 0\nframes 2\nhydra right trigger 0\nframes 2\nprint Entity Container\n", "None");
		// The Hydra's full press paints at 0.5; VRcade's fixed 0.1 paints the smaller one.
		run.Has("  Crate(Clone) (0.30, 1.20, 1.00) scale (0.50, 0.50, 0.50)");
		run.Has("  Crate(Clone) (0.35, 1.20, 1.00) scale (0.05, 0.05, 0.05)");
	}

	[Fact]
	public void Leap_TouchButtonAndFistTeleportOncePerFist()
	{
		var run = HostRun.Start("frames 2\nleap add right\nleap move right Toggle Prop Palette\nframes 3\nprint Prop Palette\n" +
			"leap move right 0 1.5 0.5\naim 0 0 10\nleap fist right\nframes 2\nstatus\naim 4 0 14\nframes 2\nstatus\nleap open right\nframes 1\nleap fist right\nframes 2\nstatus\n", "VR");
		run.Has("  Prop Button 0 (");
		// A closed fist moves the player to the aim point at height 1. Moving the aim while the
		// same fist stays closed changes nothing. Only a new fist, after opening the hand, moves
		// the player to (4, 1, 14).
		Assert.Equal(new[] { 0f, 1f, 10f }, Player(run, 0).Take(3));
		Assert.Equal(new[] { 0f, 1f, 10f }, Player(run, 1).Take(3));
		Assert.Equal(new[] { 4f, 1f, 14f }, Player(run, 2).Take(3));
	}

	/// <summary>
	/// {0} is filled by string.Format with the method's button name: Drop Tool, Push or Hand. The
	/// script selects that method in the options, prints the three method buttons, closes options
	/// and runs six frames.
	/// </summary>
	const string LeapMethod = "frames 2\nkey space\nclick Toggle Options\nclick Leap {0} Button\nprint Leap Fist Button\nprint Leap Push Button\nprint Leap Hand Button\nclick Close Options\nkey space\nframes 6\n";

	[Theory]
	[InlineData(-0.2f, true)]
	[InlineData(-1.5f, false)]
	public void Leap_DropToolFistRunsTheToolFromTheAimingHandWhileInView(float leftX, bool sprays)
	{
		var run = HostRun.Start(string.Format(LeapMethod, "Drop Tool") + "leap add right\nleap move right 0.3 1.5 0.5 0 -0.15 1\nleap add left\n" +
			"leap move left " + leftX.ToString(CultureInfo.InvariantCulture) + " 1.5 0.6\nframes 2\nleap fist left\nframes 10\nleap move right 2.3 1.5 0.5 0.2 -0.15 1\nframes 10\n" +
			"leap open left\nframes 2\nprint Entity Container\nstatus\n", "VR");
		// Two crates when the left hand is in view: one before the right hand moves and one after.
		// At x -1.5 the left fist does nothing.
		Assert.Equal(sprays ? 2 : 0, run.Lines("  Crate(Clone) (").Length);
		if (sprays)
			run.Has("  Crate(Clone) (0.30, 0.00, 10.50)");
		// Neither hand teleports: the aiming hand stays open.
		Assert.Equal(new[] { 0f, 1f, 0f }, Player(run, 0).Take(3));
	}

	[Fact]
	public void Leap_PushButtonFollowsThePalmAndRunsTheToolGoesWithTheHand()
	{
		var run = HostRun.Start(string.Format(LeapMethod, "Push") + "leap add right\nleap move right 0.3 1.5 0.9 0 -0.15 1\nframes 2\nprint Leap Forward Button(Clone)\n" +
			"leap move right 0.5 1.4 0.9 0 -0.15 1\nframes 2\nprint Leap Forward Button(Clone)\nleap move right 0.5 1.4 1.2 0 -0.15 1\nframes 5\n" +
			"leap move right 0.5 1.4 0.9 0 -0.15 1\nframes 2\nprint Entity Container\nleap remove right\nframes 2\nprint Leap Forward Button(Clone)\n", "VR");
		// The do-method buttons show the chosen one.
		run.Has("Leap Push Button (0.35, 1.50, 1.50) material Screen Selected");
		run.Has("Leap Fist Button (-0.10, 1.50, 1.50) material Screen Normal");
		// The button sits at the palm plus (0, -0.05, 0.31) in both poses. The text after "
		// rotation" is cut off before comparing.
		Assert.Equal(new[] { "Leap Forward Button(Clone) (0.30, 1.45, 1.21) material Blank", "Leap Forward Button(Clone) (0.50, 1.35, 1.21) material Blank" },
			run.Lines("Leap Forward Button(Clone) (").Select(l => l.Substring(0, l.IndexOf(" rotation"))));
		// The tool runs from the pushed pose: from (0.5, 1.4, 1.2) along (0, -0.15, 1), the ground
		// is 1.4 / 0.15 ≈ 9.33 ahead, so z = 1.2 + 9.33 = 10.53. After the hand is removed, the
		// button no longer exists to print.
		Assert.Single(run.Lines("  Crate(Clone) (0.50, 0.00, 10.53)"));
		run.Has("Host: no object Leap Forward Button(Clone)");
	}

	[Fact]
	public void Leap_HandButtonTouchedByTheOtherHandRunsTheTool()
	{
		var run = HostRun.Start(string.Format(LeapMethod, "Hand") + "leap add right\nleap move right 0.3 1.5 0.9 0 -0.15 1\nleap add left\nleap move left -0.3 1.5 0.9\nframes 2\n" +
			"leap move left 0.3 1.6 0.9\nframes 3\nleap move left -0.3 1.5 0.9\nframes 3\nprint Entity Container\n", "VR");
		run.Has("Leap Hand Button (0.80, 1.50, 1.50) material Screen Selected");
		// The left hand's touch runs the tool from the right hand: from (0.3, 1.5, 0.9), 10 units
		// forward reach the ground at z = 10.9.
		run.Has("  Crate(Clone) (0.30, 0.00, 10.90)");
	}

	[Fact]
	public void HeadLeanWalking_PastTheDeadZoneFromTheCentreThatStartSets()
	{
		var run = HostRun.Start(Hydra + "head 0 0 0.1\nframes 30\nstatus\nhead 0 0 0.2\nframes 30\nstatus\n" +
			"hydra right press START\nframes 1\nhydra right release START\nframes 30\nstatus\nhead 0 0 0\nframes 30\nstatus\n", "VR");
		// A lean of 0.1 stays inside the dead zone, while 0.2 leaves it and moves the player 0.5
		// in 30 frames.
		Assert.Equal(0f, Player(run, 0)[2]);
		Assert.Equal(0.5f, Player(run, 1)[2]);
		// START makes the leaning pose the centre: standing still, then walking back from it.
		Assert.InRange(Player(run, 2)[2], 0.5f, 0.55f);
		Assert.InRange(Player(run, 2)[2] - Player(run, 3)[2], 0.45f, 0.55f);
	}

	[Fact]
	public void Footsteps_StoneWoodAndWaterByDistanceWalked()
	{
		const string Walk = "hydra left joystick 0 1\nframes 30\nhydra left joystick 0 0\n";
		const string Jump = "leap fist right\nframes 2\nleap open right\n";
		var run = HostRun.Start(Hydra + "hydra left joystick 0 0.3\nframes 30\nhydra left joystick 0 0\n" + Walk + "leap add right\naim -20 0 2\n" + Jump + Walk +
			"aim 20 0 0\n" + Jump + Walk, "VR");
		// Each later leg teleports with a leap fist to the aim point, (-20, 0, 2) and then (20, 0,
		// 0), before a full-stick walk. The surface is read from the clip name after "footsteps".
		string[] steps = run.Lines("PlayClipAtPoint Stone Pack footsteps");
		// Under a unit walked (0.35) sounds nothing; the ground is stone, the Bridge wood, the pond water.
		Assert.Equal(new[] { "Stone", "Stone", "Wood", "Wood", "Water", "Water" }, steps.Select(s => Regex.Match(s, "footsteps(\\w+)").Groups[1].Value));
	}

	[Fact]
	public void Footsteps_AndTurningResumeWhenWalkingAfterFlying()
	{
		var run = HostRun.Start(Hydra + Fly + "hydra left joystick 0 1\nframes 90\nhydra left joystick 0 0\n" + Fly +
			"hydra right joystick 1 0\nhydra left joystick 0 1\nframes 30\nhydra left joystick 0 0\nhydra right joystick 0 0\nframes 1\nstatus\n", "VR");
		// None while flying 1.5; then steps again, and the turn applies.
		Assert.Equal(new[] { "(0, 1, 0)", "(0, 1, 1.5)", "(0.19, 1, 2.51)" }, run.Lines("footsteps").Select(l => Regex.Match(l, @"\(.*?\)").Value));
		// The same 0.8 degrees a frame over 30 frames as in the walking test, so flying in between
		// does not stop the turn.
		Assert.Equal(24f, Player(run, 0)[3]);
	}

	[Fact]
	public void WorldConsole_ToggleMessagesHideAfterDelayAndClear()
	{
		var run = HostRun.Start("frames 2\nkey `\nprint World Console\nkey space\nclick Toggle Options\nclick Save On Quit Button\nprint Console Text\n" +
			"wait 1.5\nclick Save On Quit Button\nwait 1.5\nprint Console Text\nwait 0.6\nprint Console Text\nkey c\nprint Console Text\nkey `\nprint World Console\n");
		string[] text = run.Lines("Console Text (");
		Assert.EndsWith("text \"\\nLoad data is null!\"", text[0]);
		Assert.EndsWith("\\nWill save on quit: True\"", text[1]);
		// A new message restarts the delay: shown 1.5 s after it, hidden 2 s after it.
		Assert.EndsWith("\\nWill save on quit: False\"", text[2]);
		Assert.EndsWith("\\nWill save on quit: False\" hidden", text[3]);
		// Key c empties the hidden text. The count of five means no other Console Text line was
		// printed.
		Assert.EndsWith("text \"\" hidden", text[4]);
		Assert.Equal(5, text.Length);
	}

	[Theory]
	[InlineData("VR", "Gaze Reticle|Hydra Input|Leap Input", "Crosshair")]
	[InlineData("ScreenAndMouse", "Crosshair", "Gaze Reticle|Hydra Input|Leap Input")]
	[InlineData("None", "Gaze Reticle|Hydra Input|Leap Input|Crosshair|VRcade Input", "")]
	[InlineData("Rift", null, null)]
	public void HardwareModeShortcuts_SetWhichModesAreOn(string mode, string on, string off)
	{
		var run = HostRun.Start("frames 2\nprint Player\nprint Gaze Reticle\n", mode);
		if (on == null)
		{
			// An unknown mode makes the host print only this message and exit with a non-zero
			// code.
			Assert.Equal("Host: unknown mode Rift; the modes are VR, ScreenAndMouse, None", run.Output.Trim());
			Assert.NotEqual(0, run.ExitCode);
			return;
		}
		// Each name must begin a printed line after any indentation, so it matches only an
		// object's own line and not text elsewhere.
		foreach (string name in on.Split('|'))
			Assert.Matches("\n *" + name + " \\(", run.Output);
		foreach (string name in off.Split('|').Where(n => n != ""))
			Assert.DoesNotMatch("\n *" + name + " \\(", run.Output);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Gamepad_AButtonDrivesTheSelectedToolWhenConnected(bool connected)
	{
		var run = HostRun.Start((connected ? "gamepad connect\n" : "") + "frames 2\naim 0 0 8\ngamepad press A\nframes 3\naim 3 0 8\nframes 10\n" +
			"gamepad release A\nframes 2\naim 6 0 8\ngamepad press A\nframes 2\ngamepad release A\nframes 2\nprint Entity Container\n");
		// When connected, A pressed at (0, 0, 8) and held while the aim moves to (3, 0, 8) places
		// two crates, and the later press at (6, 0, 8) places a third. createObject appears once
		// for each stroke's first placement.
		Assert.Equal(connected ? 3 : 0, run.Lines("  Crate(Clone) (").Length);
		// Release ends the stroke: the next press places at once with the first-placement sound.
		Assert.Equal(connected ? 2 : 0, run.Lines("createObject at").Length);
	}
}
