/*
 * Each test builds vehicles as grid strings with Play.Grid, enters a level through the start
 * screen and menu, drives the game with host commands such as click, type, collide and frames, and
 * then checks the parts that were created by their object names of the form "Part<id> x, y". Every
 * call to Play.Level starts a fresh data folder. A test can therefore enter a level a second time
 * to reset all saved files before a new case. The host's state is static, so these tests run one
 * at a time.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules that the game rests on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void NeighboursJoinByTheirSidesWithTheJointOfTheirKindAndRotation()
	{
		// The cockpit fills (5,3) to (6,4). So (4,3) touches it on one side and part 7 at (4,4) on
		// another, yet it gets exactly one joint. That means part 7 at angle 0 does not join on
		// the side facing (4,3).
		Play.Fight(Play.Cockpit + "4,3,1 4,4,7 1,6,1 2,6,2,90 1,8,1,90 2,8,2,90 5,6,1 6,6,11 8,6,1 9,6,11,180", Play.Cockpit2);
		// Part 7 attaches only by its left and right sides.
		Assert.Single(Play.Find("Part1 4, 3").GetComponents<Joint2D>());
		Assert.Empty(Play.Find("Part7 4, 4").GetComponents<Joint2D>());
		// A wheel's anchor and suspension turn with the block that holds it.
		WheelJoint2D wheel = Play.Get<WheelJoint2D>("Part1 1, 6");
		Assert.Equal(Play.Get<Rigidbody2D>("Part2 2, 6"), wheel.connectedBody);
		// The block at (2,6) is turned 90 and the block at (2,8) is also turned 90. The wheels
		// next to them get different anchors and suspension angles, and these follow each block's
		// rotation.
		Assert.Equal(new Vector2(1, 0), wheel.anchor);
		Assert.Equal(0, wheel.suspension.angle);
		wheel = Play.Get<WheelJoint2D>("Part1 1, 8");
		Assert.Equal(new Vector2(0, -1), wheel.anchor);
		Assert.Equal(90, wheel.suspension.angle);
		// A piston facing away slides; one facing back is fixed as a base.
		SliderJoint2D slider = Play.Get<SliderJoint2D>("Part1 5, 6");
		Assert.Equal(Play.Get<Rigidbody2D>("Part11 6, 6"), slider.connectedBody);
		Assert.Equal(-180, slider.angle);
		Assert.Equal(1, slider.limits.max);
		Assert.NotNull(Play.Get<Piston>("Part1 5, 6"));
		// The piston at (9,6) is turned 180, so it faces back toward (8,6). It is joined as a
		// fixed base with a break force of 2500 and does not slide.
		Assert.Equal(2500, Play.Get<FixedJoint2D>("Part1 8, 6").breakForce);

		Play.Fight(Play.Cockpit + "4,3,1 4,4,7,90 1,6,1 2,6,12 4,6,1 5,6,13 8,6,1 9,6,14", Play.Cockpit2);
		// Once part 7 is turned 90, its joining sides now face (4,3), so a second FixedJoint2D
		// appears. Index 1 assumes the joint to the cockpit is added first.
		FixedJoint2D turned = Play.Find("Part1 4, 3").GetComponents<FixedJoint2D>()[1];
		Assert.Equal(Play.Get<Rigidbody2D>("Part7 4, 4"), turned.connectedBody);
		Assert.Equal(new Vector2(0, 0.5f), turned.anchor);
		Assert.Equal(Play.Get<Rigidbody2D>("Part12 2, 6"), Play.Get<Rothinge>("Part1 1, 6").hinge.connectedBody);
		Assert.Equal(Play.Get<Rigidbody2D>("Part13 5, 6"), Play.Get<Spring>("Part1 4, 6").spring.connectedBody);
		// Part 14 bends: a hinge that doesn't collide.
		HingeJoint2D flexible = Play.Get<HingeJoint2D>("Part1 8, 6");
		Assert.Equal(Play.Get<Rigidbody2D>("Part14 9, 6"), flexible.connectedBody);
		Assert.False(flexible.enableCollision);
	}

	[Fact]
	public void PlayerTwosVehicleIsSavedMirroredAndLoadsBackTheSame()
	{
		string p2 = Play.Grid(Play.Cockpit2 + "6,3,27,90 7,3,4 8,3,2,90 9,3,1");
		GM gm = Play.Level(2, Play.Grid(Play.Cockpit), p2);
		// Saving P2 as "mirror" writes the file Saves/Vehicles/mirror.txt.
		Play.Run("click Vehicles\nframes 1\nclick \"Save As P2\"\nframes 1\ntype \"InputField P2\" mirror\nframes 1\nclick \"Save P2\"\nframes 3");
		// Ids 27 and 28 swap; jets, wheels and the rest turn by their own tables.
		Assert.Equal(Play.Grid(Play.Cockpit + "4,3,28,270 3,3,4,90 2,3,2,270 1,3,1,180"), File.ReadAllText(Play.Saves + "Vehicles/mirror.txt"));
		Play.Run("click mirror\nclick \"Load P1\"\nclick \"Load P2\"\nframes 1");
		// Loaded into P2, the file is mirrored back to the grid it came from. Loaded into P1, it
		// is used as stored, which puts id 28 at (4,3).
		Assert.Equal(p2, Play.Rows(gm.vehicleP2.elements) + "\n" + Play.Rows(gm.vehicleP2.angles));
		Assert.Equal(28, gm.vehicleP1.elements[4, 3]);
	}

	[Fact]
	public void TheSaveFileIsReadBackAndWrittenAgainAsItWas()
	{
		// Cells near the edges of the 12 by 10 grid, together with nonzero angles, check that the
		// file round-trips without loss.
		string p1 = Play.Grid(Play.Cockpit + "0,0,1,90 10,9,29,270 3,2,13,180 2,2,25");
		GM gm = Play.Level(2, p1, Play.Grid(Play.Cockpit2));
		Assert.Equal(29, gm.vehicleP1.elements[10, 9]);
		Assert.Equal(270, gm.vehicleP1.angles[10, 9]);
		Assert.Equal(180, gm.vehicleP1.clones[3, 2].transform.eulerAngles.z);
		Play.Run("click Go\nframes 1");
		Assert.Equal(p1, File.ReadAllText(Play.Saves + "RecentP1.txt"));
	}

	[Fact]
	public void AVehicleIsSavedOnlyWithAGoodNameAndACockpit()
	{
		Play.Level(2);
		Play.Run("click Vehicles\nframes 1\nclick \"Save As P1\"\nframes 1");
		Button save = Play.Get<Button>("Save P1");
		// This level has no recent files and so no cockpit. Even the name "ok" must leave Save
		// disabled.
		foreach (string name in new[] { "\"\"", "\" \"", "a/b", "a\\b", "ok" })
		{
			Play.Run("type \"InputField P1\" " + name + "\ndown Return\nframes 1\nup Return\nframes 1");
			Assert.False(save.interactable);
		}
		Assert.Empty(Directory.GetFiles(Play.Saves + "Vehicles"));

		Play.Level(2, Play.Grid(Play.Cockpit));
		Play.Run("click Vehicles\nframes 1\nclick \"Save As P1\"\nframes 1");
		save = Play.Get<Button>("Save P1");
		foreach (string name in new[] { "\" \"", "a/b", "a\\b" })
		{
			Play.Run("type \"InputField P1\" " + name + "\ndown Return\nframes 1\nup Return\nframes 1");
			Assert.False(save.interactable);
		}
		Assert.Empty(Directory.GetFiles(Play.Saves + "Vehicles"));
		// Typing a valid name enables Save at once, without pressing Return.
		Play.Run("type \"InputField P1\" ok\nframes 1");
		Assert.True(save.interactable);
		Play.Run("click \"Save P1\"\nframes 3");
		Assert.True(File.Exists(Play.Saves + "Vehicles/ok.txt"));
	}

	[Fact]
	public void TrashTogglesEachPlayerAndClearsOnlyTheChosen()
	{
		GM gm = Play.Level(2, Play.Grid(Play.Cockpit), Play.Grid(Play.Cockpit2));
		Play.Run("click Trash\nframes 1");
		// Child 1 of each toggle holds its label.
		Text p1 = Play.Find("P1 Trash").transform.GetChild(1).GetComponent<Text>();
		Text p2 = Play.Find("P2 Trash").transform.GetChild(1).GetComponent<Text>();
		Play.Run("click \"Confirm Trash\"");
		Assert.True(gm.vehicleP1.hasCentre && gm.vehicleP2.hasCentre);

		Play.Run("click Trash\nframes 1\nclick \"P1 Trash\"\nclick \"P2 Trash\"");
		// Selected players are shown with asterisks around their label. Cancel clears these marks
		// and trashes nothing.
		Assert.Equal("**P1** **P2**", p1.text + " " + p2.text);
		Play.Run("click \"P1 Trash\"\nclick \"Cancel Trash\"");
		Assert.Equal("P1 P2", p1.text + " " + p2.text);
		Assert.True(gm.vehicleP1.hasCentre && gm.vehicleP2.hasCentre);

		// P2 is toggled twice, so only P1 is selected and only P1 is cleared. After the confirm,
		// both labels are reset.
		Play.Run("click Trash\nframes 1\nclick \"P2 Trash\"\nclick \"P1 Trash\"\nclick \"P2 Trash\"\nclick \"Confirm Trash\"");
		Assert.False(gm.vehicleP1.hasCentre);
		Assert.True(gm.vehicleP2.hasCentre);

		Play.Run("click Trash\nframes 1\nclick \"P1 Trash\"\nclick \"P2 Trash\"\nclick \"Confirm Trash\"");
		Assert.False(gm.vehicleP2.hasCentre);
		Assert.Equal("P1 P2", p1.text + " " + p2.text);
	}

	[Fact]
	public void ABombExplodesOnAHardHitButNotOnADriveBeltOrASoftBomb()
	{
		Play.Fight(Play.Cockpit + "8,6,16 9,6,27", Play.Cockpit2 + "7,6,17");
		PointEffector2D blast = Play.Get<PointEffector2D>("Part16 8, 6");
		// Impacts of 20 with parts 27 and 17, and an impact of 10 with the ground, all leave the
		// blast at zero. An impact of 20 with the ground triggers it: the force becomes 3000, the
		// blast is scaled to 5, and the bomb is removed two frames later while part 17 stays.
		Play.Run("collide \"Part16 8, 6\" \"Part27 9, 6\" 20\ncollide \"Part16 8, 6\" \"Part17 7, 6\" 20\ncollide \"Part16 8, 6\" Ground 10\nframes 2");
		Assert.Equal(0, blast.forceMagnitude);
		Play.Run("collide \"Part16 8, 6\" Ground 20");
		Assert.Equal(3000, blast.forceMagnitude);
		Assert.Equal(5, blast.transform.localScale.x);
		Play.Frames(2);
		Assert.Null(Play.Find("Part16 8, 6"));
		Assert.NotNull(Play.Find("Part17 7, 6"));
	}
}
