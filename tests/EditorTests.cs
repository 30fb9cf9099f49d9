/*
 * Drives the editor scene through the Play helper. Each test opens a run and feeds it
 * newline-separated command scripts through Do: taps, clicks, drags, touches, waits in seconds or
 * frames, screen sizes and messages. It then asserts on the text that dump, prefs and Field
 * return. Screen fractions in the commands are shares of a 1600 by 900 screen.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Jobs 14 to 27: the editor scene.</summary>
public class EditorTests
{
	/// <summary>
	/// The tile picks the menu slot to open. As the counts below show, tile 1 holds one cube, tile
	/// 2 three and tile 3 four.
	/// </summary>
	static Play Open(int tile = 2) => Play.Editor(tile, "--offline");

	/// <summary>
	/// Reads the numbers after a label, so "pos (0.00, -0.50, 0.00)" gives [0, -0.5, 0].
	/// </summary>
	static float[] Numbers(string dump, string after) => Play.Numbers(dump, after);

	[Fact]
	public void OpeningASlotRebuildsItsCubesZoomAndStickersAndAnEmptySlotGivesOneRedCube()
	{
		using (var p = Open(3))
		{
			var cubes = p.Cubes();
			Assert.Equal(4, cubes.Length);
			Assert.Contains(cubes, c => c.Contains("pos (0.00, 1.50, 0.00)"));
			Assert.Equal("CUBES: 4", p.Field("CubeCount", "Text.text"));
			Assert.Equal("6", p.Field("Main Camera", "Camera.orthographicSize"));
			Assert.Equal("24", p.Field("GlobalVariables", "GlobalVariables.maxCamSize"));
			var saved = p.Do("tap SaveButton\nwait 6\nprefs 8 ");
			Assert.Contains("8 Colors = [\"Green\",\"Green\",\"Lime\",\"Brown\"]", saved);
			Assert.Contains("16.16,16.16,5.16", saved);
		}
		// With no saved data the run goes through the tutorial. skipButton ends it, leaving the
		// single red starting cube.
		using var empty = new Play(null, "--offline");
		empty.Do("wait 7\nsend AutoSave MouseUp\nwait 1\ntap skipButton\nwait 2");
		Assert.Single(empty.Cubes());
		Assert.Equal("Red", empty.Field("Cube", "ColorUVMap.color"));
	}

	[Fact]
	public void TutorialAddsAndRemovesACubeThenShowsTheControlsAndSkipEndsItEarly()
	{
		using (var p = new Play(null, "--offline"))
		{
			// Early in the tutorial the menu button and the red swatch are hidden and skip is
			// shown. Three seconds on there are two cubes, and ten more bring a third cube and the
			// controls, and remove the finger.
			var start = p.Do("wait 5\ntap MenuSlots/2\nwait 1\ndump MenuButton\ndump skipButton\ndump 6_Red");
			Assert.DoesNotContain("MenuButton", start);
			Assert.Contains("skipButton", start);
			Assert.DoesNotContain("6_Red", start);
			p.Do("wait 3");
			Assert.Equal(2, p.Cubes().Length);
			var end = p.Do("wait 10\ndump MenuButton\ndump skipButton\ndump 6_Red\ndump Finger(Clone)");
			Assert.Contains("MenuButton", end);
			Assert.DoesNotContain("skipButton", end);
			Assert.Contains("6_Red", end);
			Assert.DoesNotContain("Finger", end);
			Assert.Equal(3, p.Cubes().Length);
		}
		using var skip = new Play(null, "--offline");
		var skipped = skip.Do("wait 5\ntap MenuSlots/2\nwait 1\ntap skipButton\nwait 1\ndump MenuButton\ndump Finger(Clone)");
		Assert.Contains("MenuButton", skipped);
		Assert.DoesNotContain("Finger", skipped);
		Assert.Equal("True", skip.Field("GlobalVariables", "GlobalVariables.finishedTutorial"));
	}

	[Fact]
	public void TappingAFaceAddsACubeOfTheCurrentColourThereAndRecentresTheBuild()
	{
		using var p = Open();
		// Tapping the cube with Blue selected shows an Add_Glow for a moment. Half a second later
		// the glow is gone and a fourth cube sits at (0, -0.5, -1). Two seconds after that the
		// Build has moved to y -0.5.
		Assert.Contains("Add_Glow", p.Do("tap 11_Blue\nframes 2\ntap Cube\nframes 2\ndump tag:Glow"));
		p.Do("wait 0.5");
		var cubes = p.Cubes();
		Assert.Equal(4, cubes.Length);
		Assert.Contains(cubes, c => c.Contains("pos (0.00, -0.50, -1.00)"));
		Assert.DoesNotContain("Add_Glow", p.Do("dump tag:Glow"));
		Assert.Equal(new[] { 0f, -0.5f, 0f }, Numbers(p.Do("wait 2\ndump Build"), "pos"));
		Assert.Contains("8 Colors = [\"Red\",\"Blue\",\"Yellow\",\"Blue\"]", p.Do("tap SaveButton\nwait 6\nprefs 8 Colors"));
	}

	[Fact]
	public void ACubeOffScreenZoomsTheCameraOutAndATallBuildRaisesTheLight()
	{
		using var p = Open(1);
		// The camera is zoomed in to size 2 first, so that stacking cubes soon leaves the view.
		p.Do("drag 0.9 0.5 0.9 0.95 right\ntouch began 0.9,0.9\ntouch moved 0.9,0.25\nframes 1");
		Assert.Equal("2", p.Field("Main Camera", "Camera.orthographicSize"));
		// Each pass clicks the screen centre of the highest cube. Dividing by 1600 and 900 turns
		// pixels into fractions, so a centre at (800, 450) is clicked as 0.5 0.5.
		for (int i = 0; i < 21; i++)
		{
			var top = p.Cubes().OrderBy(c => Numbers(c, "pos")[1]).Last();
			var centre = Play.ScreenCentre(top);
			p.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}\nwait 1.5", centre.x / 1600, centre.y / 900));
		}
		Assert.True(Numbers(p.Do("dump Light"), "pos")[1] > 25);
		Assert.True(float.Parse(p.Field("Main Camera", "Camera.orthographicSize"), CultureInfo.InvariantCulture) > 2);
		Assert.True(float.Parse(p.Field("GlobalVariables", "GlobalVariables.maxCamSize"), CultureInfo.InvariantCulture) > 20);
	}

	[Fact]
	public void ASecondTapWithinATenthOfASecondDeletesTheCubeButNeverTheLastOne()
	{
		using (var p = Open())
		{
			// Two taps one frame apart delete one of tile 2's three cubes and play the explosion
			// once.
			p.Do("tap Cube\nframes 1\ntap Cube\nwait 1");
			Assert.Equal(2, p.Cubes().Length);
			Assert.Equal("1", p.Field("Explosion", "ParticleSystem.playCount"));
			Assert.Equal("CUBES: 2", p.Field("CubeCount", "Text.text"));
		}
		using var last = Open(1);
		// On a lone cube the double tap only flashes a glow, which is gone a second later. No
		// explosion plays.
		Assert.Contains("Glow", last.Do("tap Cube\nframes 1\ntap Cube\nframes 3\ndump tag:Glow"));
		Assert.DoesNotContain("Glow", last.Do("wait 1\ndump tag:Glow"));
		Assert.Single(last.Cubes());
		Assert.Equal("0", last.Field("Explosion", "ParticleSystem.playCount"));
	}

	[Fact]
	public void AStickerOnAFaceIsSavedAndKeptWhenTheSlotIsOpenedAgain()
	{
		string data;
		using (var p = Open())
		{
			p.Do("tap 2_Sticker\nframes 2");
			Assert.Equal("s2", p.Field("GlobalVariables", "GlobalVariables.currentColor"));
			// With a sticker selected, a tap adds no cube, so the count stays at three.
			p.Do("tap Cube\nwait 1");
			Assert.Equal(3, p.Cubes().Length);
			Assert.Contains("8 Stickers = 16.16,16.16,2.16;", p.Do("tap SaveButton\nwait 6\nprefs 8 Stickers"));
			data = p.Data;
		}
		// A new run on the same Data folder reopens slot 8 and saves the sticker unchanged.
		using var again = new Play(data, "--offline");
		again.Do("wait 5\nsend MenuGlobal ManageUiMenu.UpdateSlotLoc 1\nwait 1\ntap MenuSlots/8\nwait 2");
		Assert.Contains("8 Stickers = 16.16,16.16,2.16;", again.Do("tap SaveButton\nwait 6\nprefs 8 Stickers"));
	}

	[Fact]
	public void OnlyRedBlueAndTheStickerShowUntilColoursAreBoughtAndATapSelectsASwatch()
	{
		using var p = Open();
		var swatches = p.Do("dump tag:ColorButton");
		// Only visible swatches carry a screen position in the dump: 3 before the purchase, 17
		// after.
		Assert.Equal(3, swatches.Split('\n').Count(l => l.Contains("screen")));
		Assert.Equal(0.06f, Numbers(p.Do("dump 6_Red"), "pos")[1], 3);
		p.Do("tap 11_Blue\nframes 2\ntap 5_Pink\nframes 2");
		Assert.Equal("Blue", p.Field("GlobalVariables", "GlobalVariables.currentColor"));
		// The marker follows Blue. Tapping the hidden Pink swatch leaves currentColor as Blue.
		Assert.Equal(Numbers(p.Do("dump 11_Blue"), "pos")[0], Numbers(p.Do("dump SwatchSelection"), "pos")[0]);
		Assert.Equal("True", p.Field("LockOverlay", "GUITexture.m_Enabled"));
		// The pref is written from the test. Two frames later the game shows every swatch, drops
		// the lock overlay and moves the red swatch from y 0.06 to 0.04.
		PlayerPrefsX.SetBool("ColourBought", true);
		Assert.Equal(17, p.Do("frames 2\ndump tag:ColorButton").Split('\n').Count(l => l.Contains("screen")));
		Assert.Equal("False", p.Field("LockOverlay", "GUITexture.m_Enabled"));
		Assert.Equal(0.04f, Numbers(p.Do("dump 6_Red"), "pos")[1], 3);
	}

	[Fact]
	public void UnlockAsksTheParentAndLeavesTheColoursLocked()
	{
		using var p = Open();
		// ConfirmDestroy at the origin means the dialog is up; parked at y -0.8 it is hidden.
		// Confirming sets parentGate to 1 but buys nothing.
		Assert.Equal(new[] { 0f, 0f, 0f }, Numbers(p.Do("tap colunl\nwait 1\ndump ConfirmDestroy"), "pos"));
		Assert.Equal("Unlock colours?", p.Field("DestroyIcon", "GUITexture.texture"));
		Assert.Equal("True", p.Field("GlobalVariables", "GlobalVariables.noWindow"));
		p.Do("tap CancelButton\nwait 1");
		Assert.Equal("False", p.Field("GlobalVariables", "GlobalVariables.noWindow"));
		Assert.Contains("parentGate = 0", p.Do("prefs parent"));
		p.Do("tap colunl\nwait 1\ntap ConfirmButton\nwait 1");
		Assert.Contains("parentGate = 1", p.Do("prefs parent"));
		Assert.Equal(-0.8f, Numbers(p.Do("dump ConfirmDestroy"), "pos")[1], 3);
		Assert.Equal("False", p.Field("GlobalVariables", "GlobalVariables.noWindow"));
		Assert.Equal("False", p.Field("GlobalVariables", "GlobalVariables.isColoursBought"));
	}

	[Fact]
	public void NewBuildSendsTheCubesFlyingAndStartsOverWithOneCube()
	{
		using var p = Open(3);
		p.Do("tap NewButton\nwait 1");
		Assert.Equal("New build?", p.Field("DestroyIcon", "GUITexture.texture"));
		p.Do("tap CancelButton\nwait 1");
		Assert.Equal(4, p.Cubes().Length);
		// Confirming scatters the cubes within nine frames. After 1.5 s one cube is left, with
		// camera size 4, maxCamSize 20 and the light at y 20.
		p.Do("tap NewButton\nwait 1\ntap ConfirmButton\nframes 9");
		Assert.DoesNotContain(p.Cubes(), c => c.Contains("pos (0.00, 1.50, 0.00)"));
		p.Do("wait 1.5");
		Assert.Equal(new[] { "pos (0.00, -0.50, 0.00)" }, p.Cubes().Select(c => Regex.Match(c, @"pos \([^)]*\)").Value));
		Assert.Equal("4", p.Field("Main Camera", "Camera.orthographicSize"));
		Assert.Equal("20", p.Field("GlobalVariables", "GlobalVariables.maxCamSize"));
		Assert.Equal(20f, Numbers(p.Do("dump Light"), "pos")[1]);
	}

	[Fact]
	public void PlaybackShowsTheCubesOneByOneWhileTheBuildSpinsUntilATap()
	{
		using var p = Open();
		// Field gives only the vector, so "rot " is prefixed for Numbers. Index 1 is the y angle.
		float Yaw() => Numbers("rot " + p.Field("Build", "Transform.m_LocalRotation"), "rot")[1];
		p.Do("drag 0.9 0.5 0.7 0.5");
		var turned = Yaw();
		// Playback keeps the yaw within 10 degrees and hides the cubes. A second later all show
		// and the build has turned.
		p.Do("tap PlaybackMode\nframes 3");
		Assert.InRange(Yaw(), turned - 10, turned + 10);
		Assert.DoesNotContain(p.Cubes(), c => c.Contains("screen"));
		p.Do("wait 1");
		Assert.All(p.Cubes(), c => Assert.Contains("screen", c));
		Assert.NotEqual("(0.00, 0.00, 0.00)", p.Field("Build", "Transform.m_LocalRotation"));
		p.Do("click 0.7 0.7\nframes 2");
		Assert.Equal("False", p.Field("PlaybackMode", "PlaybackMode.playbackOn"));
		// The button's position at 14 s differs from its position 2 s later, and a click returns
		// it to the first.
		var still = Play.ScreenCentre(p.Do("wait 14\ndump PlayButton"));
		Assert.NotEqual(still, Play.ScreenCentre(p.Do("wait 2\ndump PlayButton")));
		Assert.Equal(still, Play.ScreenCentre(p.Do("click 0.7 0.7\ndump PlayButton")));
		p.Do("tap PlaybackMode\nframes 3\nkey Escape");
		Assert.All(p.Cubes(), c => Assert.Contains("screen", c));
	}

	[Fact]
	public void SaveChoosesANewAFreeAnOverwrittenOrTheCurrentSlot()
	{
		using var p = Open();
		// 0.9 s into the save, the snapshot is left of centre and in the upper half.
		var flying = Numbers(p.Do("tap SaveButton\nwait 0.9\ndump Snapshot"), "pos");
		Assert.True(flying[0] < 0.5f && flying[1] > 0.5f);
		Assert.Contains("UsedSlots = 8", p.Do("wait 5\nprefs UsedSlots"));
		Assert.True(File.Exists(Path.Combine(p.Data, "saveSlot8.jpg")));
		Assert.NotEqual("0", p.Field("LoadingIcon", "RotatableGuiItem.angle"));
		Assert.Contains("UsedSlots = 9", p.Do("tap SaveButton\nwait 6\nprefs UsedSlots"));
		// Clearing 8SlotSaved lets the next save reuse slot 8, so UsedSlots stays 9. With MaxSlots
		// at 9 a further save only records OverShoot 9.
		PlayerPrefsX.SetBool("8SlotSaved", false);
		p.Do("tap SaveButton\nwait 6");
		Assert.Contains("UsedSlots = 9", p.Do("prefs UsedSlots"));
		Assert.Contains("8SlotSaved = 1", p.Do("prefs 8SlotSaved"));
		PlayerPrefs.SetInt("MaxSlots", 9);
		Assert.Contains("OverShoot = 9", p.Do("tap SaveButton\nwait 6\nprefs OverShoot"));
		Assert.Contains("UsedSlots = 9", p.Do("prefs UsedSlots"));
		p.Do("tap MenuButton\nwait 5\nsend MenuGlobal ManageUiMenu.UpdateSlotLoc 1\nwait 1\ntap MenuSlots/9\nwait 2\ntap Cube\nwait 2\ntap SaveButton\nwait 6");
		Assert.Contains("9 Cube Count = 4", p.Do("prefs 9 Cube"));
		Assert.Contains("UsedSlots = 9", p.Do("prefs UsedSlots"));
	}

	[Fact]
	public void MenuButtonAutosavesAndOpensTheMenu()
	{
		using var p = Open(3);
		// Going to the menu autosaves into slot -1 and sets SnapPageNum to 1.
		var prefs = p.Do("tap MenuButton\nwait 1\nprefs");
		Assert.Contains("-1 Cube Count = 4", prefs);
		Assert.Contains("-1SlotSaved = 1", prefs);
		Assert.Contains("SnapPageNum = 1", prefs);
		Assert.Contains("MenuGlobal", p.Do("dump MenuGlobal"));
	}

	[Fact]
	public void HelpBlocksTheButtonsUntilItIsDismissed()
	{
		using var p = Open();
		// While help is on, NewButton's script is disabled and its tap opens no dialog.
		// ReEnableButtons sets isOff and enables it again.
		p.Do("tap HelpButton\nframes 2");
		Assert.Equal("isOn=True", p.Field("HelpOverlay", "Animator.parameters"));
		Assert.Equal("False", p.Field("NewButton", "RestartBuild.m_Enabled"));
		Assert.Equal(-0.8f, Numbers(p.Do("tap NewButton\nwait 1\ndump ConfirmDestroy"), "pos")[1], 3);
		p.Do("send HelpButton ReEnableButtons\nwait 1.5");
		Assert.Equal("isOn=True, isOff=True", p.Field("HelpOverlay", "Animator.parameters"));
		Assert.Equal("True", p.Field("NewButton", "RestartBuild.m_Enabled"));
	}

	[Fact]
	public void CameraOrbitsPansZoomsAndResetsAndALeftDragTurnsTheBuild()
	{
		using var p = Open();
		var home = Numbers(p.Do("dump Main Camera"), "pos");
		// Orbiting keeps the camera's distance from the origin, equal to the nearest whole unit,
		// and centerize restores it.
		var orbit = Numbers(p.Do("touch began 0.7,0.7\ntouch moved 0.9,0.7\ndump Main Camera"), "pos");
		Assert.NotEqual(home, orbit);
		Assert.Equal(new Vector3(home[0], home[1], home[2]).magnitude, new Vector3(orbit[0], orbit[1], orbit[2]).magnitude, 0);
		Assert.Equal(home, Numbers(p.Do("tap centerize\ndump Main Camera"), "pos"));
		// Three fingers move the pivot. A right drag zooms to 2, and a drag at height 0.44 leaves
		// the build unturned where one at 0.8 turns it.
		p.Do("touch began 0.3,0.3 0.4,0.3 0.5,0.3\ntouch moved 0.35,0.35 0.45,0.35 0.55,0.35");
		Assert.NotEqual("(0.00, 0.00, 0.00)", p.Field("GlobalVariables", "CamNav.pivotPt"));
		p.Do("tap centerize\ntouch began 0.3,0.5 0.7,0.5\ntouch moved 0.4,0.5 0.6,0.5");
		Assert.Equal(6f, float.Parse(p.Field("Main Camera", "Camera.orthographicSize"), CultureInfo.InvariantCulture), 3);
		p.Do("drag 0.8 0.3 0.8 0.4 right");
		Assert.Equal("2", p.Field("Main Camera", "Camera.orthographicSize"));
		p.Do("drag 0.5 0.44 0.7 0.44");
		Assert.Equal("(0.00, 0.00, 0.00)", p.Field("Build", "Transform.m_LocalRotation"));
		p.Do("wait 2\ndrag 0.8 0.8 0.9 0.8");
		Assert.NotEqual("(0.00, 0.00, 0.00)", p.Field("Build", "Transform.m_LocalRotation"));
	}

	[Fact]
	public void ButtonsAndTheDialogAreLaidOutForLandscapeAndPortrait()
	{
		using var p = Open();
		// SaveButton sits at (0.04, 0.72) in landscape and (0.21, 0.94) in portrait, and the
		// dialog's scale changes with the layout.
		Assert.Equal(new[] { 0.04f, 0.72f, 0f }, Numbers(p.Do("dump SaveButton"), "pos"));
		var wide = p.Do("dump DestroyIcon");
		p.Do("screen 900 1600\nframes 2");
		Assert.Equal(new[] { 0.21f, 0.94f, 0f }, Numbers(p.Do("dump SaveButton"), "pos"));
		Assert.Equal(0.05f, Numbers(p.Do("dump 6_Red"), "pos")[1], 3);
		Assert.NotEqual(Numbers(wide, "scale"), Numbers(p.Do("dump DestroyIcon"), "scale"));
		p.Do("screen 1600 900\nframes 2");
		Assert.Equal(new[] { 0.04f, 0.72f, 0f }, Numbers(p.Do("dump SaveButton"), "pos"));
	}
}
