/*
 * Plays the game end to end through the static Play host helper. Each test starts a screen, a
 * level or a fight, drives it with Press, Frames, Part and Place calls and with Run scripts, then
 * asserts on scene objects, the manager's vehicle grids, Time.timeScale and files under
 * Play.Saves. A Run script holds one command a line: down and up for keys or buttons, frames with
 * a count, click, mouse with world coordinates, type into a field, collide with a speed, and
 * break. Quoted names hold spaces. Parts are found by names made of Part, the part id, then column
 * and row, and vehicle grids are indexed [column, row].
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does, played through the host.
/// </summary>
public class GameTests
{
	/// <summary>
	/// After 75 frames the save folders exist, both recent files are empty and the title is still
	/// between its start and end heights. The big vehicle appears only after 30 more frames, and
	/// Escape opens the menu.
	/// </summary>
	[Fact]
	public void StartScreenMakesTheSavesEasesTheTextInShowsTheVehicleAndOpensTheMenu()
	{
		Play.Start();
		Transform title = Play.Find("Title").transform;
		StartM start = Play.Get<StartM>("Start Manager");
		Play.Frames(75);
		Assert.True(Directory.Exists(Play.Saves + "Vehicles") && Directory.Exists(Play.Saves + "VehicleTNs"));
		Assert.Equal("", File.ReadAllText(Play.Saves + "RecentP1.txt") + File.ReadAllText(Play.Saves + "RecentP2.txt"));
		// The range check allows any point of the ease, so the exact curve can change without
		// breaking the test.
		Assert.InRange(title.localPosition.y, -290f, 13f);
		Assert.False(start.bigVehicle.activeSelf);
		Play.Frames(30);
		Assert.True(start.bigVehicle.activeSelf);
		Play.Press("Escape");
		Play.Frames(1);
		Assert.NotNull(Play.Find("Menu"));
	}

	/// <summary>
	/// Flex chosen before the level is entered turns the joint between the part at [4, 3] and the
	/// cockpit into a hinge. The next test shows the same build without Flex gets a FixedJoint2D.
	/// </summary>
	[Fact]
	public void MenuLoadsTheLevelAndFlexMakesEveryJointAHinge()
	{
		Play.Start();
		// Space is pressed and released over two frames to leave the start screen before the menu
		// buttons are clicked.
		Play.Run("down Space\nframes 1\nup Space\nframes 1\nclick Flex\nclick \"Level 3\"\nframes 2");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(6, Play.Manager.stage);
		Assert.True(Play.Manager.doFlex);
		Play.Part(9);
		Play.Place(-6.5f, 3.5f);
		Play.Part(9);
		Play.Place(5.5f, 3.5f);
		Play.Part(1);
		Play.Place(-7.5f, 3.5f);
		Play.Run("click Go\nframes 2");
		Assert.NotNull(Play.Get<HingeJoint2D>("Part1 4, 3"));
		Assert.Null(Play.Get<FixedJoint2D>("Part1 4, 3"));
	}

	/// <summary>
	/// With no saved vehicle, Quick Play only loads level 1. After a save it starts a fight with
	/// the vehicle for both players. Leaving by Exit clears quickPlay on the level manager, and the
	/// next level starts in build mode with no vehicle.
	/// </summary>
	[Fact]
	public void QuickPlayFightsAtOnceWithSavedVehiclesAndTheMenuClearsIt()
	{
		Play.Start();
		Play.Run("down Space\nframes 1\nup Space\nframes 1\nclick \"Quick Play\"\nframes 2");
		Assert.Equal(1, Application.loadedLevel);
		Play.Save("car", Play.Cockpit + "4,3,1");
		Play.Run("click \"Quick Play\"\nframes 3");
		GM gm = Play.Manager;
		Assert.True(gm.quickPlay);
		Assert.NotNull(Play.Find("Vehicle 1"));
		Assert.Equal(1, gm.vehicleP1.elements[4, 3]);
		// Player 2's copy is mirrored.
		Assert.Equal(1, gm.vehicleP2.elements[6, 3]);
		Play.Run("down Escape\nframes 1\nup Escape\nframes 1\nclick Exit\nframes 2");
		Assert.False(Play.Get<LM>("Level Manager").quickPlay);
		Play.Run("click \"Level 2\"\nframes 2");
		Assert.False(Play.Manager.quickPlay);
		Assert.Null(Play.Find("Vehicle 1"));
	}

	/// <summary>
	/// In these assertions a player 1 column is x + 11.5, a player 2 column is x − 1.5, and a row
	/// is y − 0.5. So Place(-7.5, 3.5) fills [4, 3], and Place(10.5, 0.5) fills player 2's [9, 0].
	/// </summary>
	[Fact]
	public void PartsAreChosenPlacedTurnedAndRemovedOnTheGrids()
	{
		GM gm = Play.Level(2, Play.Grid(Play.Cockpit));
		// A loaded cockpit is removed whole by any of its cells.
		Play.Run("mouse -5.5 4.5\ndown Mouse1\nframes 1\nup Mouse1\nframes 1");
		Assert.Empty(GameObject.FindGameObjectsWithTag("cloneP1"));
		// The cockpit's preview snaps to cell corners and fades outside the grids.
		Play.Run("mouse -3.2 2.7\nframes 1");
		SpriteRenderer preview = Object.FindObjectsOfType(typeof(SpriteRenderer)).Cast<SpriteRenderer>().Single(r => r.sortingOrder == 999);
		Assert.Equal(new Vector3(-3, 3, 0).ToString(), preview.transform.position.ToString());
		Assert.Equal(0.333333f, preview.color.a);
		Play.Run("mouse 0.5 5\nframes 1");
		Assert.Equal(0.045f, preview.color.a);

		// Each pick is a held modifier plus a digit key. The asserts expect LeftShift with 4 to
		// give part 14, LeftAlt with 9 part 29, Tab with 0 part 10, and 3 alone part 3. The
		// modifier is released before Place, so it cannot affect the placement.
		string[] picks = { "LeftShift Alpha4", "LeftAlt Alpha9", "Tab Alpha0", "None Alpha3" };
		int[] ids = { 14, 29, 10, 3 };
		for (int i = 0; i < picks.Length; i++)
		{
			string[] keys = picks[i].Split(' ');
			Play.Run("down " + keys[0]);
			Play.Press(keys[1]);
			Play.Run("up " + keys[0]);
			Play.Place(-11.5f, i + 0.5f);
			Assert.Equal(ids[i], gm.vehicleP1.elements[0, i]);
		}
		Play.Part(5);
		Play.Place(10.5f, 0.5f);
		Assert.Equal(5, gm.vehicleP2.elements[9, 0]);

		// A tap on a part turns it.
		Play.Run("mouse -11.5 0.5\ndown Mouse0\nframes 1\nup Mouse0");
		Assert.Equal(90, gm.vehicleP1.angles[0, 0]);
		Assert.Equal(90, gm.vehicleP1.clones[0, 0].transform.eulerAngles.z);

		// One cockpit a player.
		Play.Part(9);
		Play.Place(-6.5f, 3.5f);
		Play.Place(-3.5f, 6.5f);
		// Four cells holding 9 is the same count as before the second Place, so that placement was
		// refused.
		Assert.Equal(4, gm.vehicleP1.elements.Cast<float>().Count(e => e == 9));
		// Nor does a cockpit cover a part beside it.
		Play.Place(9.5f, 0.5f);
		Assert.Equal(5, gm.vehicleP2.elements[9, 0]);
		Assert.False(gm.vehicleP2.hasCentre);

		// The right button removes a part, and a cockpit whole.
		Play.Run("mouse -11.5 0.5\ndown Mouse1\nframes 1\nmouse -5.5 4.5\nframes 1\nup Mouse1\nframes 1");
		Assert.Equal(0, gm.vehicleP1.elements[0, 0]);
		Assert.DoesNotContain(9f, gm.vehicleP1.elements.Cast<float>());
		Assert.False(gm.vehicleP1.hasCentre);
	}

	/// <summary>
	/// Go with no cockpits, or with only player 1's, shows a notice and builds nothing. The notice
	/// is gone after 250 frames, which is 5 s at the stub's 0.02 s a frame. With both cockpits,
	/// Space builds the vehicles joined by fixed joints and writes player 1's grid to RecentP1.txt.
	/// It also clears the grid clones and starts the follow camera.
	/// </summary>
	[Fact]
	public void TheFightNeedsBothCockpitsThenBuildsTheVehiclesAndSavesThemAsRecent()
	{
		GM gm = Play.Level(2);
		Text notifier = Play.Get<Text>("Notifier");
		Play.Run("click Go\nframes 1");
		Assert.Equal("PLAYER ONE AND PLAYER TWO MUST HAVE A COCKPIT", notifier.text);
		Assert.Null(Play.Find("Ground"));
		Play.Frames(250);
		Assert.Equal("", notifier.text);

		Play.Part(9);
		Play.Place(-6.5f, 3.5f);
		Play.Run("click Go\nframes 1");
		Assert.Equal("PLAYER TWO MUST HAVE A COCKPIT", notifier.text);
		Play.Part(9);
		Play.Place(5.5f, 3.5f);
		Play.Part(1);
		Play.Place(-7.5f, 3.5f);
		Play.Press("Space");
		Play.Frames(1);
		FixedJoint2D joint = Play.Get<FixedJoint2D>("Part1 4, 3");
		Assert.Equal(Play.Find("Part9 5, 3"), joint.connectedBody.gameObject);
		Assert.Equal(new Vector2(-15, 0).ToString(), ((Vector2)Play.Find("Vehicle 1").transform.position).ToString());
		Assert.Contains(":0:0:0:0:1:9:9:", File.ReadAllText(Play.Saves + "RecentP1.txt"));
		Assert.NotNull(Play.Find("Ground"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("cloneP1"));
		Assert.True(Camera.main.GetComponent<TwoCameraFollow>().start);
	}

	/// <summary>
	/// A fight leaves its vehicles as recent ones, so after Exit the next level opens with both
	/// grids filled. The part's angle of 90 carries through to its clone's rotation. Two cloneP1
	/// objects are the cockpit and the part.
	/// </summary>
	[Fact]
	public void TheRecentVehiclesComeBackWhenALevelStarts()
	{
		GM gm = Play.Fight(Play.Cockpit + "4,3,1,90", Play.Cockpit2);
		Play.Run("down Escape\nframes 1\nup Escape\nframes 1\nclick Exit\nframes 2\nclick \"Level 3\"\nframes 2");
		gm = Play.Manager;
		Assert.Equal(1, gm.vehicleP1.elements[4, 3]);
		Assert.Equal(90, gm.vehicleP1.angles[4, 3]);
		Assert.True(gm.vehicleP1.hasCentre && gm.vehicleP2.hasCentre);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("cloneP1").Length);
		Assert.Equal(90, gm.vehicleP1.clones[4, 3].transform.eulerAngles.z);
	}

	/// <summary>
	/// On level 3 every body has zero gravity. Level 4 tints the cockpit and also removes its
	/// gravity. Levels 5 and 6 drop a crate: at 150 after 20 frames, mass 1, gone after 1500 more
	/// frames. On level 6 the crate has scale 2 and mass 4.
	/// </summary>
	[Fact]
	public void StagesChangeGravityLightAndDropCrates()
	{
		Play.Fight(Play.Cockpit, Play.Cockpit2, 3);
		Assert.All(Object.FindObjectsOfType(typeof(Rigidbody2D)), body => Assert.Equal(0, ((Rigidbody2D)body).gravityScale));

		Play.Fight(Play.Cockpit, Play.Cockpit2, 4);
		Assert.Equal(0.2745098f, Play.Get<SpriteRenderer>("Part9 5, 3").color.r);
		Assert.Equal(0, Play.Get<Rigidbody2D>("Part9 5, 3").gravityScale);

		Play.Fight(Play.Cockpit, Play.Cockpit2, 5);
		Play.Frames(20);
		GameObject crate = ((FallingScript)Object.FindObjectsOfType(typeof(FallingScript))[0]).gameObject;
		Assert.Equal(150, crate.transform.position.y);
		Assert.Equal(1, crate.GetComponent<Rigidbody2D>().mass);
		Play.Frames(1500);
		Assert.True(crate == null);

		Play.Fight(Play.Cockpit, Play.Cockpit2, 6);
		Play.Frames(20);
		crate = ((FallingScript)Object.FindObjectsOfType(typeof(FallingScript))[0]).gameObject;
		Assert.Equal(2, crate.transform.localScale.x);
		Assert.Equal(4, crate.GetComponent<Rigidbody2D>().mass);
	}

	/// <summary>
	/// On level 3 Space starts the fight. On level 2 the same key reloads the level instead: no
	/// vehicle is built, and the single cloneP1 is the recent cockpit restored.
	/// </summary>
	[Fact]
	public void InBuildModeSpaceAfterTheStartReloadsTheLevel()
	{
		Play.Fight(Play.Cockpit, Play.Cockpit2, 3);
		Play.Press("Space");
		Play.Frames(1);
		Assert.NotNull(Play.Find("Vehicle 1"));

		Play.Fight(Play.Cockpit, Play.Cockpit2, 2);
		Play.Press("Space");
		Play.Frames(1);
		Assert.Null(Play.Find("Vehicle 1"));
		Assert.Equal(2, Application.loadedLevel);
		Assert.Single(GameObject.FindGameObjectsWithTag("cloneP1"));
	}

	/// <summary>
	/// Escape toggles pause, setting timeScale to 0 and back to 1. The Pause and Resume buttons do
	/// the same. R while paused restarts with a new manager and the clock running. Restart then
	/// Exit reaches the menu.
	/// </summary>
	[Fact]
	public void PauseStopsTimeAndResumesRestartsOrExits()
	{
		GM gm = Play.Level(2);
		Play.Press("Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(Play.Find("Pause Menu"));
		Play.Press("Escape");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Find("Pause Menu"));

		Play.Run("click Pause\nframes 1\nclick Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Find("Pause Menu"));

		Play.Run("click Pause\nframes 1");
		Play.Press("R");
		Play.Frames(1);
		Assert.NotSame(gm, Play.Manager);
		Assert.Equal(1, Time.timeScale);

		Play.Run("click Pause\nframes 1\nclick Restart\nframes 2\nclick Pause\nframes 1\nclick Exit\nframes 2");
		Assert.NotNull(Play.Find("Menu"));
	}

	[Fact]
	public void SavingWritesTheVehicleAndItsThumbnailAndRefreshesTheList()
	{
		GM gm = Play.Level(2, Play.Grid(Play.Cockpit + "4,3,1"), Play.Grid(Play.Cockpit2 + "6,3,27"));
		// The second save is confirmed with the Return key instead of the Save P2 button, so both
		// ways of confirming are covered.
		Play.Run("click Vehicles\nframes 1\nclick \"Save As P1\"\nframes 1\ntype \"InputField P1\" car\nframes 1\nclick \"Save P1\"\nframes 3");
		Play.Run("click car\nclick \"Save As P2\"\nframes 1\ntype \"InputField P2\" bike\ndown Return\nframes 1\nup Return\nframes 3");
		Assert.Equal(Play.Grid(Play.Cockpit + "4,3,1"), File.ReadAllText(Play.Saves + "Vehicles/car.txt"));
		// Player 2's vehicle is stored mirrored, as player 1 would build it.
		Assert.Equal(Play.Grid(Play.Cockpit + "4,3,28"), File.ReadAllText(Play.Saves + "Vehicles/bike.txt"));
		Texture2D thumbnail = new Texture2D(1, 1, TextureFormat.RGB24, false);
		Assert.True(thumbnail.LoadImage(File.ReadAllBytes(Play.Saves + "VehicleTNs/bike.png")));
		// The thumbnail is decoded with the stub's LoadImage, so these sizes come from the PNG
		// header written by the game.
		Assert.Equal(500, thumbnail.width);
		Assert.Equal(500, thumbnail.height);
		Assert.Equal("car", Play.Find("car").transform.FindChild("TEXT").GetComponent<Text>().text);
		Assert.NotNull(Play.Find("bike").transform.FindChild("Image").GetComponent<Image>().sprite);
		// Each save lists every vehicle once, and the marker of a selected one outlives the list.
		Assert.Equal(new[] { "bike", "car" }, GameObject.FindGameObjectsWithTag("TNs").Select(t => t.name).OrderBy(n => n));
		Assert.NotNull(Play.Find("Selection Image(Clone)"));
		Assert.NotNull(Play.Find("Main Camera"));
		// A save in the fight leaves the part buttons and Go off.
		Play.Run("click Back\nframes 1\nclick Go\nframes 2\ndown Escape\nframes 1\nup Escape\nframes 1\nclick Vehicles\nframes 1\nclick \"Save As P1\"\nframes 1\ntype \"InputField P1\" won\nframes 1\nclick \"Save P1\"\nframes 3");
		Assert.True(File.Exists(Play.Saves + "Vehicles/won.txt"));
		Assert.False(gm.canvas2.activeSelf);
	}

	/// <summary>
	/// Vehicles saved before the level starts are listed with their thumbnails. The tank's list
	/// image is 2 wide because the 2 by 2 texture written just above is used. Loading and deleting
	/// use the clicked list entry, and deleting removes the text file, the PNG and the entry but
	/// leaves the other vehicle.
	/// </summary>
	[Fact]
	public void TheListLoadsAVehicleForEitherPlayerAndDeletesIt()
	{
		Play.Start();
		Play.Save("car", Play.Cockpit + "3,3,27,90");
		Play.Save("tank", Play.Cockpit + "4,3,4,90");
		Directory.CreateDirectory(Play.Saves + "VehicleTNs");
		File.WriteAllBytes(Play.Saves + "VehicleTNs/tank.png", new Texture2D(2, 2, TextureFormat.RGB24, false).EncodeToPNG());
		GM gm = Play.Enter(2);
		Play.Run("click Vehicles\nframes 1");
		Assert.Equal(2, Play.Find("tank").transform.FindChild("Image").GetComponent<Image>().sprite.texture.width);
		Play.Run("click car\nclick \"Load P1\"\nclick tank\nclick \"Load P2\"\nframes 1");
		Assert.Equal(27, gm.vehicleP1.elements[3, 3]);
		Assert.Equal(90, gm.vehicleP1.angles[3, 3]);
		Assert.True(gm.vehicleP1.hasCentre);
		// Mirrored for player 2: the cockpit moves one column, and part 4 turns by its own table.
		Assert.Equal(9, gm.vehicleP2.elements[4, 3]);
		Assert.Equal(4, gm.vehicleP2.elements[6, 3]);
		// Part 4 saved at 90 arrives for player 2 at 0, not at a plain mirrored angle.
		Assert.Equal(0, gm.vehicleP2.angles[6, 3]);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("cloneP2").Length);

		Play.Run("click tank\nclick Delete\nframes 1");
		Assert.False(File.Exists(Play.Saves + "Vehicles/tank.txt"));
		Assert.False(File.Exists(Play.Saves + "VehicleTNs/tank.png"));
		Assert.Null(Play.Find("tank"));
		Assert.NotNull(Play.Find("car"));
	}

	/// <summary>
	/// The P1 Trash choice is marked **P1** before confirming. Confirming then empties only player
	/// 1's grid and clones and leaves time running.
	/// </summary>
	[Fact]
	public void TrashClearsTheChosenVehicle()
	{
		GM gm = Play.Level(2, Play.Grid(Play.Cockpit + "4,3,1"), Play.Grid(Play.Cockpit2));
		Play.Run("click Trash\nframes 1\nclick \"P1 Trash\"");
		Assert.Equal("**P1**", Play.Find("P1 Trash").transform.GetChild(1).GetComponent<Text>().text);
		Play.Run("click \"Confirm Trash\"\nframes 1");
		Assert.Equal(0, gm.vehicleP1.elements[4, 3]);
		Assert.False(gm.vehicleP1.hasCentre);
		Assert.True(gm.vehicleP2.hasCentre);
		Assert.Empty(GameObject.FindGameObjectsWithTag("cloneP1"));
		Assert.Equal(1, Time.timeScale);
	}

	/// <summary>
	/// The collision between the cockpit and the P1 part at [4, 3] at speed 20 is ignored. A
	/// collision with the ground at speed 1 kills the cockpit, marks the part dead, names player 2
	/// the winner and stops time. A joint break on player 2's cockpit also kills it, but the
	/// victory text is unchanged.
	/// </summary>
	[Fact]
	public void AHitOnACockpitWinsTheRoundOnce()
	{
		Play.Fight(Play.Cockpit + "4,3,5", Play.Cockpit2);
		// Its own parts don't count.
		Play.Run("collide \"Part9 5, 3\" \"Part5 4, 3\" 20\nframes 1");
		Assert.Equal(1, Time.timeScale);
		Play.Run("collide \"Part9 5, 3\" Ground 1\nframes 1");
		Assert.Equal("dead cockpit", Play.Get<SpriteRenderer>("Part9 5, 3").sprite.name);
		Assert.True(Play.Get<Jet>("Part5 4, 3").dead);
		Assert.Equal("PLAYER 2 WINS", Play.Get<Text>("Victory Text").text);
		Assert.Equal(0, Time.timeScale);
		// A broken joint kills too, but the first victory stands.
		Play.Run("break \"Part9 4, 3\"\nframes 1");
		Assert.Equal("dead cockpit", Play.Get<SpriteRenderer>("Part9 4, 3").sprite.name);
		Assert.Equal("PLAYER 2 WINS", Play.Get<Text>("Victory Text").text);
	}

	[Fact]
	public void PartsAnswerTheirPlayersButtonsUntilDead()
	{
		// Player 1 gets one part of each kind under test, and player 2 gets a wheel at [6, 3] for
		// the grabber to hold.
		Play.Fight(Play.Cockpit + "4,3,1 4,2,2 3,3,5 2,3,3 7,3,11 1,6,1 2,6,12 4,6,1 5,6,13 7,6,27 8,6,10 9,6,16 0,6,15", Play.Cockpit2 + "6,3,1");
		Play.Run("down \"P1 Right\"\ndown \"P1 Jets\"\ndown \"P1 Special\"\ndown \"P1 Up-special\"\nframes 3");
		WheelJoint2D wheel = Play.Get<WheelJoint2D>("Part1 4, 3");
		Assert.True(wheel.useMotor);
		// Compared to 3 decimal places because the motor speed is a float computed from inputs.
		Assert.Equal(-60, wheel.motor.motorSpeed, 3);
		Assert.Equal(150, Play.Get<Rigidbody2D>("Part5 3, 3").totalForce.x, 3);
		Assert.Equal(10, Play.Find("Part5 3, 3").transform.GetChild(0).GetComponent<ParticleSystem>().emission.rate);
		Assert.Equal(150, Play.Get<Rigidbody2D>("Part3 2, 3").totalTorque);
		Assert.Equal(-10, Play.Get<SliderJoint2D>("Part9 5, 3").motor.motorSpeed);
		Assert.Equal(-300, Play.Get<Rothinge>("Part1 1, 6").hinge.motor.motorSpeed);
		Assert.Equal(0.85f, Play.Get<SpringJoint2D>("Part1 4, 6").distance, 3);
		Assert.Equal(10, Play.Get<SurfaceEffector2D>("Part27 7, 6").speed);
		Assert.Equal(9, Play.Find("Part10 8, 6").layer);
		Assert.Equal("phase", Play.Get<SpriteRenderer>("Part10 8, 6").sprite.name);

		// The grabber holds what it touches while Special is held.
		Play.Run("collide \"Part15 0, 6\" \"Part1 6, 3\" 1");
		Assert.Equal(Play.Get<Rigidbody2D>("Part1 6, 3"), Play.Get<FixedJoint2D>("Part15 0, 6").connectedBody);
		Play.Run("up \"P1 Special\"\nframes 1");
		Assert.Null(Play.Get<FixedJoint2D>("Part15 0, 6"));
		Assert.Equal(0, Play.Get<SurfaceEffector2D>("Part27 7, 6").speed);

		// The bomb part at [9, 6] is gone once Bombs is pressed and released.
		Play.Run("down \"P1 Bombs\"\nframes 1\nup \"P1 Bombs\"\nframes 1");
		Assert.Null(Play.Find("Part16 9, 6"));

		// Dead parts ignore their buttons.
		Play.Run("collide \"Part9 5, 3\" Ground 1");
		Vector2 force = Play.Get<Rigidbody2D>("Part5 3, 3").totalForce;
		float torque = Play.Get<Rigidbody2D>("Part3 2, 3").totalTorque;
		// The cockpit kill above stops time, as in the victory test, so the clock is restarted.
		// The unchanged force and torque then show the dead parts ignoring input rather than a
		// paused game.
		Time.timeScale = 1;
		Play.Frames(2);
		Assert.Equal(force, Play.Get<Rigidbody2D>("Part5 3, 3").totalForce);
		Assert.Equal(torque, Play.Get<Rigidbody2D>("Part3 2, 3").totalTorque);
	}

	/// <summary>
	/// Builds a vehicle with spikes, wheels and a body, then checks each part's setup without any
	/// input.
	/// </summary>
	[Fact]
	public void PartsSetThemselvesUp()
	{
		Play.Fight(Play.Cockpit + "2,6,1 3,6,26 8,6,26,180 9,6,1 4,3,1 4,2,2", Play.Cockpit2);
		// A joint to or from a spike is three times as strong.
		Assert.Equal(6000, Play.Get<FixedJoint2D>("Part1 2, 6").breakForce);
		Assert.Equal(6000, Play.Get<FixedJoint2D>("Part26 8, 6").breakForce);
		// The spike at [3, 6] is shown at three times its normal width.
		Assert.Equal(3, Play.Find("Part26 3, 6").transform.localScale.x);
		GameObject wheel = Play.Find("Part2 4, 2");
		Assert.Equal(9, wheel.layer);
		Assert.Equal("Tyre", wheel.transform.GetChild(0).name);
		Assert.Equal("Wheelwheel", wheel.transform.GetChild(0).GetChild(0).name);
		GameObject body = Play.Find("Body");
		Assert.False(body.GetComponent<HingeJoint2D>().enableCollision);
		// Breaking the body's hinge detaches the body from its parent.
		Play.Run("break Body\nframes 1");
		Assert.Null(body.transform.parent);
	}

	/// <summary>
	/// The framing check runs one frame after the size is set to 3, so the top-right corner must
	/// reach (11.99, 7). After Go the camera sits at x −1.5, midway between −9 and 6, the points
	/// that keys 1 and 2 jump to. Key 3 returns it to the midpoint with size 7.5.
	/// </summary>
	[Fact]
	public void TheCameraFramesTheBuildAreaThenFollowsThePlayers()
	{
		Play.Level(2, Play.Grid(Play.Cockpit), Play.Grid(Play.Cockpit2));
		Camera.main.orthographicSize = 3;
		Play.Frames(1);
		Vector3 corner = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
		Assert.True(corner.x >= 11.99f && corner.y >= 7f);

		Play.Run("click Go\nframes 2");
		Assert.Equal(new Vector2(-1.5f, 4).ToString(), ((Vector2)Camera.main.transform.position).ToString());
		Play.Press("Alpha1");
		Play.Frames(1);
		Assert.Equal(new Vector2(-9, 4).ToString(), ((Vector2)Camera.main.transform.position).ToString());
		Assert.Equal(10, Camera.main.orthographicSize);
		Play.Press("Alpha2");
		Play.Frames(1);
		Assert.Equal(6, Camera.main.transform.position.x);
		Play.Press("Alpha3");
		Play.Frames(1);
		Assert.Equal(-1.5f, Camera.main.transform.position.x);
		Assert.Equal(7.5f, Camera.main.orthographicSize);
	}

	/// <summary>
	/// Holding Tab and LeftShift while pressing Return loads the saved vehicle named tester into
	/// player 1's grid, with its cockpit and one part.
	/// </summary>
	[Fact]
	public void TheTesterShortcutOpensTheTesterVehicleForPlayer1()
	{
		Play.Start();
		Play.Save("tester", Play.Cockpit + "4,3,1");
		GM gm = Play.Enter(2);
		Play.Run("down Tab\ndown LeftShift\ndown Return\nframes 1\nup Return\nup LeftShift\nup Tab");
		Assert.Equal(1, gm.vehicleP1.elements[4, 3]);
		Assert.True(gm.vehicleP1.hasCentre);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("cloneP1").Length);
	}
}
