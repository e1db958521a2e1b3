/*
 * Builds each run's input script from small helpers: picking tools on the palettes, mouse drags
 * and sprays while aiming, gaze clicks with Fire1, and Hydra or Leap hand poses and triggers. The
 * printed objects are then checked for position, scale and rotation, often through Pos, which
 * keeps only the position triple. Wall tests first draw with the span tool, tool 4, through Walls,
 * then change tools with Pick(n, false), which skips the palette toggle click. The worked numbers
 * in the comments follow from the points the scripts aim at.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The tools (jobs 4-11) used as a user would: picked on the palettes and used with the mouse in
/// mouselook mode, or with the Hydra, whose wrist palettes are clicked by gaze and Fire1.
/// </summary>
public class ToolTests
{
	/// <summary>
	/// Gives two frames before any input.
	/// </summary>
	const string Begin = "frames 2\n";

	/// <summary>
	/// Space opens the menu, the palette toggle is clicked unless open is false, the tool button is
	/// clicked, and space closes the menu again.
	/// </summary>
	static string Pick(int tool, bool open = true)
	{
		return "key space\n" + (open ? "click Toggle Tool Palette\n" : "") + "click Tool Button " + tool + "\nkey space\n";
	}

	/// <summary>
	/// Each step is followed by two frames, so the press, the move and the release are each seen
	/// before the next step.
	/// </summary>
	static string Drag(string from, string to)
	{
		return "aim " + from + "\nframes 2\nmouse 0 down\nframes 2\naim " + to + "\nframes 2\nmouse 0 up\nframes 2\n";
	}

	/// <summary>
	/// Presses and releases at one point, for a single placement or erase.
	/// </summary>
	static string Spray(string at)
	{
		return "aim " + at + "\nmouse 0 down\nframes 2\nmouse 0 up\nframes 2\n";
	}

	/// <summary>
	/// Aims at the button, taps Fire1 for one frame, then waits eight frames before the next input.
	/// </summary>
	static string Gaze(string button)
	{
		return "aim " + button + "\nbutton Fire1 down\nframes 1\nbutton Fire1 up\nframes 8\n";
	}

	/// <summary>The right hand points at (0.30, 0, 6.07).</summary>
	const string Point = "hydra right pose 0.3 1 0.4 10 0 0\nframes 2\n";

	/// <summary>
	/// Sets the right trigger, with 0 released and 1 fully pressed, then waits two frames.
	/// </summary>
	static string Trigger(string value)
	{
		return "hydra right trigger " + value + "\nframes 2\n";
	}

	/// <summary>Hydra plugged in; the right wrist raised before the eyes and its tool picked by gaze.</summary>
	static string Hydra(int tool, string before = "")
	{
		// The before commands run after the left hand is posed but before the right wrist rises;
		// MoveToolStyles uses this to spray a crate with the default tool before picking the move
		// tool.
		return "hydra connect\nframes 2\nhydra left pose -0.3 1 0.4\n" + before + "hydra right pose 0.3 2.2 0.6\nframes 2\n"
			+ Gaze("Right Wrist Toggle Tool Palette") + Gaze("Right Wrist Tool Button " + tool);
	}

	/// <summary>A wall from (-2, 0, 10) to (2, 0, 10), then one on from its end.</summary>
	static string Walls(string next)
	{
		// A null next draws only the first wall.
		return Begin + Pick(4) + Drag("-2 0 10", "2 0 10") + (next == null ? "" : Drag("2 0 10", next));
	}

	static string Pos(string line)
	{
		// Takes the first parenthesised number triple, so "Crate(Clone) (1.00, 0.00, 2.00) scale
		// (…)" gives "(1.00, 0.00, 2.00)"; "(Clone)" does not match because it holds no numbers.
		return Regex.Match(line, @"\([-\d.]+, [-\d.]+, [-\d.]+\)").Value;
	}

	/// <summary>What the last print of the object showed.</summary>
	static string Last(HostRun run, string name)
	{
		// LastIndexOf gives -1 when the name was never printed, and Substring then throws
		// ArgumentOutOfRangeException.
		return run.Output.Substring(run.Output.LastIndexOf(name));
	}

	[Fact]
	public void SpraybeamSpraysPropsOnTheTerrainAlongTheDrag()
	{
		// The start and end points each get a crate, with different sounds for the first placement
		// and the repeated one.
		var run = HostRun.Start(Begin + "aim 0 0 10\nmouse 0 down\nframes 5\naim 3 0 12\nframes 5\nmouse 0 up\nframes 2\nprint Entity Container\n");
		run.Has("Crate(Clone) (0.00, 0.00, 10.00)");
		run.Has("Crate(Clone) (3.00, 0.00, 12.00)");
		run.Has("createObject at (0, 0, 10)");
		run.Has("createObjectRepeated at (3, 0, 12)");
	}

	[Fact]
	public void SpraybeamWaitsItsDelayKeepsItsSpacingAndSkipsTheFeet()
	{
		var run = HostRun.Start(Begin + "aim 0 0 10\nmouse 0 down\nframes 2\naim 2 0 10\nframes 1\nprint Entity Container\nframes 6\n"
			+ "aim 2.5 0 10\nframes 8\naim 0 0 3\nframes 8\nmouse 0 up\nframes 2\nprint Entity Container\n");
		// There are three lines over two prints, with (2, 0, 10) only once: it comes after the
		// first print, and neither 2.5, which is too close to it, nor (0, 0, 3) at the feet adds a
		// crate.
		Assert.Single(run.Lines("Crate(Clone)"), l => l.Contains("(2.00, 0.00, 10.00)"));
		Assert.Equal(3, run.Lines("Crate(Clone)").Length);
	}

	[Fact]
	public void SurfaceConstraintsKeepTheLampOnTheCeiling()
	{
		// Prop 2 is the Lamp, and the floor spray at (0, 0, 10) places none, since only two Lamp
		// lines appear, one per print.
		var run = HostRun.Start(Begin + "key space\nclick Toggle Prop Palette\nclick Prop Button 2\nkey space\n" + Spray("0 0 10") + Spray("0 4 15")
			+ Pick(1) + Drag("0 4 15", "0 0 10") + "print Entity Container\n" + Drag("0 4 15", "1 4 16") + "print Entity Container\n");
		// The drag to the floor leaves the Lamp at (0, 4, 15), while the drag along the ceiling
		// moves it to (1, 4, 16).
		Assert.Equal(new[] { "(0.00, 4.00, 15.00)", "(1.00, 4.00, 16.00)" }, run.Lines("Lamp(Clone)").Select(Pos));
	}

	[Fact]
	public void BrushPaintsAlongTheHydraHandSpacedAndSizedByPressure()
	{
		// Pressure 0.5 starts painting at (1, 1, 1); the 0.05 step adds nothing, and the 0.1 step
		// to z 1.15 adds the second crate at scale 0.25.
		var run = HostRun.Start(Hydra(2) + "aim 0 1.7 5\nhydra right pose 1 1 1\n" + Trigger("0.5") + "hydra right pose 1 1 1.05\nframes 2\n"
			+ "hydra right pose 1 1 1.15\nframes 2\n" + Trigger("0") + "print Entity Container\n", "VR");
		Assert.Equal(2, run.Lines("Crate(Clone)").Length);
		run.Has("Crate(Clone) (1.00, 1.00, 1.15) scale (0.25, 0.25, 0.25)");
		run.Has("paintbrushHighPressure at (1, 1, 1) volume 0.5");
	}

	[Fact]
	public void BrushPaintsFromTheLeapWithAFixedSizeAndSpacing()
	{
		// The Leap drop tool option makes the brush follow the right Leap hand, and it paints from
		// the left fist until the left hand opens.
		var run = HostRun.Start(Begin + Gaze("Toggle Tool Palette") + Gaze("Tool Button 2") + Gaze("Toggle Options") + Gaze("Leap Drop Tool Button") + Gaze("Close Options")
			+ "aim 0 1.5 3\nleap add right\nleap add left\nleap move right 0 1.5 1\nleap move left -0.2 1.5 1\nframes 2\nleap fist left\nframes 3\n"
			+ "leap move right 0 1.5 1.01\nframes 2\nleap move right 0 1.5 1.05\nframes 2\nleap open left\nframes 2\nprint Entity Container\n", "VR");
		// The 0.01 step adds nothing, and the 0.05 step to z 1.05 adds the second crate at the
		// fixed 0.05 scale.
		Assert.Equal(2, run.Lines("Crate(Clone)").Length);
		run.Has("Crate(Clone) (0.00, 1.50, 1.05) scale (0.05, 0.05, 0.05)");
	}

	[Fact]
	public void SingleSpotPutsOnePropAtTheHandPerPress()
	{
		// The left wrist's palettes poked with the right hand's hotspot and ONE
		const string Poke = "frames 2\nhydra right press ONE\nframes 2\nhydra right release ONE\nframes 8\n";
		// Two pokes at the left wrist's palettes choose the tool. The left trigger is then held
		// while the hand moves from z 1 to z 3, yet only the press places a crate, at the starting
		// pose with its 45 yaw.
		var run = HostRun.Start("hydra connect\nframes 2\nhydra left pose -0.3 1 0.4\nhydra right pose -0.48 0.37 0.33\n" + Poke + "hydra right pose -0.26 0.53 0.33\n" + Poke
			+ "hydra left pose 1 1.2 1 0 45 0\nframes 2\nhydra left trigger 1\nframes 2\nhydra left pose 1 1.2 3 0 45 0\nframes 5\nhydra left trigger 0\nframes 2\nprint Entity Container\n", "VR");
		Assert.Single(run.Lines("Crate(Clone)"));
		run.Has("Crate(Clone) (1.00, 1.20, 1.00) material Blank rotation (0.00, 45.00, 0.00)");
	}

	[Fact]
	public void MoveToolMovesTheHoveredPropWithTheMouse()
	{
		// The drag from the sprayed crate at (0, 0, 10) to (5, 0, 12) carries the crate there,
		// with start and finish sounds.
		var run = HostRun.Start(Begin + Spray("0 0 10") + Pick(1) + Drag("0 0 10", "5 0 12") + "print Entity Container\n");
		run.Has("Crate(Clone) (5.00, 0.00, 12.00)");
		run.Has("movetoolMoveStart at (0, 0, 10)");
		run.Has("movetoolMoveFinish at (5, 0, 12)");
	}

	[Theory]
	[InlineData("Enum - rotationStyle/Yaw", "hydra right pose 0.3 1 0.4 40 90 0", "(0.30, 0.00, 6.07)", "rotation (0.00, 90.00, 0.00)")]
	[InlineData("Enum - rotationStyle/Full", "hydra right pose 0.3 1 0.4 40 90 0", "(0.30, 0.00, 6.07)", "rotation (30.00, 90.00, 0.00)")]
	[InlineData("Btn - doScale", "hydra right pose 0.3 1.5 0.4 10 0 0", "(0.30, 0.00, 6.07)", "scale (1.50, 1.50, 1.50)")]
	[InlineData("Enum - moveStyle/RelativeHandMotion", "hydra right pose 0.3 1 1.4 10 0 0", "(0.30, 0.00, 6.57)", "")]
	[InlineData("Enum - moveStyle/RaycastFromHMD", "aim -2 0 8", "(-2.00, 0.00, 8.00)", "")]
	public void MoveToolStylesFollowTheHydraHand(string setting, string motion, string position, string shown)
	{
		// Sprays the crate at (0.30, 0, 6.07), where the right hand points, before the move tool
		// is picked.
		string spray = Point + Trigger("1") + Trigger("0");
		// The grab is made at pitch 10 and yaw 0. Full keeps the change to pitch 40 and yaw 90 as
		// rotation (30, 90, 0), Yaw keeps only the 90, doScale turns the hand rising from y 1 to
		// 1.5 into scale 1.5, and RelativeHandMotion turns a 1 unit hand move in z into 0.5 in the
		// crate's z.
		var run = HostRun.Start(Hydra(1, spray) + Gaze("Right Wrist Show Tool Settings") + Gaze("Right Wrist Tool Settings Palette/Tool Options - Move Tool/" + setting)
			+ "aim 0 1.7 5\n" + Point + Trigger("1") + motion + "\nframes 3\n" + Trigger("0") + "print Entity Container\n", "VR");
		// Single fails if the move duplicated or lost the crate.
		string crate = run.Lines("Crate(Clone)").Single();
		Assert.Contains(position, crate);
		Assert.Contains(shown, crate);
	}

	[Fact]
	public void AxisLimitsKeepTheFenceWithinItsXRangeAndClearOfThePlayer()
	{
		// Next Prop Page and then Prop Button 0 pick the Fence, and fences are sprayed at x 3 and
		// x -3 on z 10.
		var run = HostRun.Start(Begin + "key space\nclick Toggle Prop Palette\nclick Next Prop Page\nclick Prop Button 0\nkey space\n" + Spray("3 0 10") + Spray("-3 0 10")
			+ Pick(1) + Drag("3 0.5 10", "8 0 14") + "print Entity Container\n" + Drag("5 0.5 10", "-3 0 12") + Drag("-3 0.5 10", "3 0 10") + "print Entity Container\n");
		// In the first print, the drag aimed at x 8 stops at x 5 and z stays 10 instead of 14. In
		// the second, aims at x -3 and x 3 stop at x 1 and x -1, again at z 10.
		Assert.Equal(new[] { "(5.00, 0.00, 10.00)", "(-3.00, 0.00, 10.00)", "(1.00, 0.00, 10.00)", "(-1.00, 0.00, 10.00)" },
			run.Lines("Fence(Clone)").Select(Pos));
	}

	[Fact]
	public void MovedWallSlidesAlongItsAxisAndItsNeighboursFollow()
	{
		// Draws walls from (-2, 0, 10) to (2, 0, 10) and on to (2, 0, 7), then the move tool drags
		// the first wall by its middle toward (1.5, 0, 12.33).
		var run = HostRun.Start(Walls("2 0 7") + Pick(1, false) + Drag("0 0.2 10", "1.5 0 12.33") + "print Span Point Container\n"
			+ Drag("-2 0 11", "-3 0 9") + "print Span Point Container\n");
		// Search from the first print on. Last, below, reads the second print, made after point
		// (-2, 0, 11) moved to (-3, 0, 9): its wall to (2, 0, 11) has midpoint (-0.5, 0, 10) and
		// length root 29, about 5.39.
		string slid = run.Output.Substring(run.Output.IndexOf("Span Point Container"));
		// The wall moves only one unit, from z 10 to z 11, so the other wall now runs from (2, 0,
		// 11) to (2, 0, 7), giving midpoint z 9 and length 4.
		Assert.Contains("Span Point(Clone)(Clone) (2.00, 0.00, 11.00)", slid);
		Assert.Contains("Whole Span Collider(Clone) (2.00, 0.00, 9.00) scale (0.20, 2.00, 4.00)", slid);
		// A moved point drags both ends of its wall along
		Assert.Contains("Whole Span Collider(Clone) (-0.50, 0.00, 10.00) scale (0.20, 2.00, 5.3", Last(run, "Span Point Container"));
	}

	[Fact]
	public void EraserErasesPropsAtMostOncePerDelay()
	{
		// Crates stand at z 8 and z 10; aiming at z 10 hits the nearer crate at z 8 first, and
		// thirty frames pass before the press.
		var run = HostRun.Start(Begin + Spray("0 0 8") + Spray("0 0 10") + Pick(3) + "aim 0 0 10\nframes 30\nmouse 0 down\nframes 10\nprint Entity Container\n"
			+ "frames 25\nmouse 0 up\nframes 2\nprint Entity Container\n");
		// There is one erase in the first ten frames; the crate at z 10 survives to the first
		// print and is gone after twenty-five more frames.
		Assert.Single(run.Lines("eraser at (0, 0, 8)"));
		Assert.Single(run.Lines("Crate(Clone) (0.00, 0.00, 10.00)"));
		Assert.DoesNotContain("Crate", Last(run, "Entity Container"));
	}

	[Fact]
	public void EraserErasesSpanPointsAndWalls()
	{
		const string Erase = "frames 2\nmouse 0 down\nframes 3\nmouse 0 up\nframes 2\nprint Span Point Container\n";
		// Walls run from (-2, 0, 10) to (2, 0, 10) to (5, 0, 12). The first erase hits their
		// shared corner, leaving (-2, 10) to (5, 12) with midpoint (1.5, 0, 11) and length root
		// 53, about 7.28; the second erase hits that wall.
		var run = HostRun.Start(Walls("5 0 12") + Pick(3, false) + "aim 2 0 10\n" + Erase + "aim 1.5 0.5 11\n" + Erase);
		// Erasing the corner joins its neighbours; erasing the last wall takes its points too
		Assert.Contains("Whole Span Collider(Clone) (1.50, 0.00, 11.00) scale (0.20, 2.00, 7.28)", run.Output);
		Assert.Equal(2, run.Lines("Span Point(Clone)").Length);
		Assert.DoesNotContain("Span Point(", Last(run, "Span Point Container"));
	}

	[Fact]
	public void EraserErasesACurvePoint()
	{
		// Draws a curve at yaws 0, 20 and 40, switches to tool 3 on the wrist palette, and erases
		// at yaw 20, hitting the middle point at (2.24, 0, 5.73).
		var run = HostRun.Start(Hydra(7) + "aim 0 1.7 5\n" + Point + Trigger("1") + "hydra right pose 0.3 1 0.4 10 20 0\nframes 2\nhydra right pose 0.3 1 0.4 10 40 0\nframes 2\n"
			+ Trigger("0") + "hydra right pose 0.3 2.2 0.6\nframes 2\n" + Gaze("Right Wrist Tool Button 3") + "hydra right pose 0.3 1 0.4 10 20 0\n" + Trigger("1") + Trigger("0") + "print Curve\n", "VR");
		run.Has("eraser at (2.24, 0, 5.73)");
		Assert.Equal(2, run.Lines("Curve Control Point").Length);
		// With the middle point gone, the path runs from the first point straight to the last.
		Assert.EndsWith("material Curve path (0.30, 0.00, 6.07) (3.95, 0.00, 4.74)", run.Lines("Curve (").Single());
	}

	[Fact]
	public void SpanToolSketchesAWallExtendsItAndSketchesBackwardsFromItsStart()
	{
		// Draws (-2, 0, 10) to (2, 0, 10) to (2, 0, 7), then drags from the first start to (-2, 0,
		// 7).
		var run = HostRun.Start(Walls("2 0 7") + Drag("-2 0 10", "-2 0 7") + "print Span Point Container\n");
		// The first wall has midpoint (0, 0, 10) and length 4; the other two each have length 3
		// and midpoint z 8.5.
		run.Has("Whole Span Collider(Clone) (0.00, 0.00, 10.00) scale (0.20, 2.00, 4.00)");
		run.Has("Whole Span Collider(Clone) (2.00, 0.00, 8.50) scale (0.20, 2.00, 3.00)");
		run.Has("Whole Span Collider(Clone) (-2.00, 0.00, 8.50) scale (0.20, 2.00, 3.00)");
		// Walls makes three points and the backward sketch adds one.
		Assert.Equal(4, run.Lines("Span Point(Clone)").Length);
	}

	[Fact]
	public void SpanToolSplitsAWallFromAPointOnIt()
	{
		// The second drag starts on the middle piece and passes over the end point at (2, 0, 10).
		var run = HostRun.Start(Walls(null) + Drag("-1 1 10", "1 1 10") + "print Span Point Container\n" + Drag("0 1 10", "2 0 10"));
		// The drag across x -1 to 1 cuts the wall into pieces of 1.01, 1.98 and 1.01, which add up
		// to its length of 4.
		run.Has("Whole Span Collider(Clone) (-1.49, 0.00, 10.00) scale (0.20, 2.00, 1.01)");
		run.Has("Whole Span Collider(Clone) (0.00, 0.00, 10.00) scale (0.20, 2.00, 1.98)");
		run.Has("Whole Span Collider(Clone) (1.50, 0.00, 10.00) scale (0.20, 2.00, 1.01)");
		// A drag from the wall over its end point finds no wall under the cursor.
		run.HasNot("NullReferenceException");
	}

	[Fact]
	public void SpanToolSnapsOntoExistingPointsAndMergesTheWalls()
	{
		// Backwards from a start onto another wall's end, then from the end onto the first start: a loop
		var run = HostRun.Start(Walls(null) + Drag("4 0 7", "6 0 7") + Drag("4 0 7", "2 0 10") + Drag("6 0 7", "-2 0 10") + "print Span Point Container\n"
			+ Pick(1, false) + Drag("-2 0 10", "-3 0 9") + "print Span Point Container\n");
		// Each of the two prints shows four points and four walls.
		Assert.Equal(8, run.Lines("Span Point(Clone)").Length);
		Assert.Equal(8, run.Lines("Whole Span Collider(Clone)").Length);
		// (2, 10) to (4, 7) gives midpoint (3, 0, 8.5) and length root 13, about 3.61; (6, 7) to
		// (-2, 10) gives midpoint (2, 0, 8.5) and length root 73, about 8.54.
		run.Has("Whole Span Collider(Clone) (3.00, 0.00, 8.50) scale (0.20, 2.00, 3.61)");
		// Moving (-2, 0, 10) to (-3, 0, 9) turns the closing wall into one with midpoint (1.5, 0,
		// 8) and length root 85, about 9.22.
		run.Has("Whole Span Collider(Clone) (2.00, 0.00, 8.50) scale (0.20, 2.00, 8.54)");
		// The loop's first point, moved, takes both walls that meet there along
		Assert.Contains("Whole Span Collider(Clone) (1.50, 0.00, 8.00) scale (0.20, 2.00, 9.2", Last(run, "Span Point Container"));
	}

	[Fact]
	public void SpanToolLeavesAWallUnjoinedOnTheEndOrStartOfAnother()
	{
		// The second wall runs from (4, 0, 7) to (6, 0, 7). Its end is dragged onto the first
		// wall's end at (2, 0, 10), which gives the log line, and then the first start is dragged
		// onto the second start.
		var run = HostRun.Start(Walls(null) + Drag("4 0 7", "6 0 7") + Drag("6 0 7", "2 0 10") + Drag("-2 0 10", "4 0 7") + "print Span Point Container\n");
		run.Has("WC.Log: That last span didn't connect. Sorry about that.");
		// Backwards from a start onto another wall's start: both walls stay as they were.
		run.Has("Span Point(Clone) (-2.00, 0.00, 10.00) material Blank\n    Whole Span Collider(Clone) (0.00, 0.00, 10.00) scale (0.20, 2.00, 4.00)");
	}

	[Fact]
	public void RightAngleAndGridSnappingPlaceWallPointsAndMovedProps()
	{
		// The right-angle option snaps the drag from (-2, 0, 10) toward (1, 0, 14) to (-2, 0, 14),
		// keeping the z change of 4 over the x change of 3. The same button is clicked again
		// later, after grid snapping is turned on.
		var run = HostRun.Start(Begin + Spray("0 0 10") + Pick(4) + "key space\nclick Show Tool Settings\nclick Tool Options - Span Tool/Btn - rightAngle\nkey space\n"
			+ Drag("-2 0 10", "1 0 14") + "key space\nclick Toggle Options\nclick Grid Snapping Button\nclick Close Options\nclick Tool Options - Span Tool/Btn - rightAngle\nkey space\n"
			+ Drag("3.6 0 8.7", "5.8 0 6.6") + Pick(1, false) + Drag("0 0 10", "5.7 0 12.6") + "print Span Point Container\nprint Entity Container\nprint Grid Snapping Button\n");
		run.Has("Span Point(Clone)(Clone) (-2.00, 0.00, 14.00)");
		// With grid snapping, (3.6, 8.7) becomes (3, 8) and (5.8, 6.6) becomes (5, 6), and the
		// crate aimed at (5.7, 12.6) lands at (5, 12).
		run.Has("Span Point(Clone) (3.00, 0.00, 8.00)");
		run.Has("Span Point(Clone)(Clone) (5.00, 0.00, 6.00)");
		run.Has("Crate(Clone) (5.00, 0.00, 12.00)");
		run.Has("Grid Snap On");
		run.HasNot("Grid Snap Off");
	}

	[Fact]
	public void ExtrudeSpanPutsANewWallOneUnitBehindSplicedIntoTheChain()
	{
		// Uses tool 5 with a drag that starts and ends on the wall's middle.
		var run = HostRun.Start(Walls(null) + Pick(5, false) + Drag("0 1 10", "0 1 10") + "print Span Point Container\n");
		// The wall moves from z 10 to z 11, and one-unit walls at x -2 and x 2 span z 10 to z 11,
		// with midpoint 10.5, linking it to the old end points.
		run.Has("Span Point(Clone) (-2.00, 0.00, 10.00) material Blank\n    Whole Span Collider(Clone) (-2.00, 0.00, 10.50) scale (0.20, 2.00, 1.00)");
		run.Has("Whole Span Collider(Clone) (0.00, 0.00, 11.00) scale (0.20, 2.00, 4.00)");
		run.Has("Span Point(Clone)(Clone) (2.00, 0.00, 11.00) material Blank\n    Whole Span Collider(Clone) (2.00, 0.00, 10.50) scale (0.20, 2.00, 1.00)");
	}

	[Fact]
	public void CurveCreatorMakesACurveWhileTheHydraTriggerIsHeld()
	{
		// The trigger is held through yaws 0, 20, 22 and 40; four poses give three control points,
		// so one of the close yaws 20 and 22 adds none.
		var run = HostRun.Start(Hydra(7) + "aim 0 1.7 5\n" + Point + Trigger("1") + "hydra right pose 0.3 1 0.4 10 20 0\nframes 2\nhydra right pose 0.3 1 0.4 10 22 0\nframes 2\n"
			+ "hydra right pose 0.3 1 0.4 10 40 0\nframes 2\n" + Trigger("0") + "print Curve\n", "VR");
		run.Has("Curve (0.00, 0.00, 0.00) material Curve");
		Assert.Equal(new[] { "(0.30, 0.00, 6.07)", "(2.24, 0.00, 5.73)", "(3.95, 0.00, 4.74)" },
			run.Lines("Curve Control Point").Select(Pos));
	}

	[Fact]
	public void CurveCreatorSpraysLikeTheSpraybeamWithTheMouse()
	{
		// Tool 7 used with the mouse sprays a crate instead of starting a curve.
		var run = HostRun.Start(Begin + Pick(7) + Spray("0 0 10") + "print Entity Container\n");
		run.Has("Crate(Clone) (0.00, 0.00, 10.00)");
		run.HasNot("Curve Control Point");
	}
}
