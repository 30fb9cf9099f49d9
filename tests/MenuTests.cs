/*
 * Drives the game through Play sessions, each started from optional saved data and command-line
 * flags, by sending newline-separated script commands to Do and asserting on the text it returns
 * or on single values read with Field. Every test owns its sessions in using blocks, so state
 * passes between sessions only through Data or Play.Saved. Most scripts begin with "wait 5"
 * because the splash test shows the menu is not up at 2.2 seconds but is by 4.2 seconds.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 1 to 8 and 11 to 13: the splash and the menu of save slots.</summary>
public class MenuTests
{
	/// <summary>
	/// Passed to every session here except the orientation test, which leaves it out because it
	/// reads the fetched banner links.
	/// </summary>
	const string Offline = "--offline";

	/// <summary>
	/// Takes the first number after "pos" in a dump, so tile positions can be compared across
	/// screen turns.
	/// </summary>
	static float X(string dump) => Play.Numbers(dump, "pos")[0];

	[Fact]
	public void SplashShowsTheSecondLogoAfterTwoSecondsThenTheMenu()
	{
		using var p = new Play(null, Offline);
		Assert.Contains("Logo1", p.Do("wait 1\ndump"));
		// One second in, only the first logo shows; after 1.2 more seconds (2.2 in all) the second
		// one is up.
		Assert.DoesNotContain("Logo2", p.Do("dump Logo2"));
		Assert.Contains("Logo2", p.Do("wait 1.2\ndump Logo2"));
		Assert.DoesNotContain("MenuGlobal", p.Do("dump MenuGlobal"));
		Assert.Contains("MenuGlobal", p.Do("wait 2\ndump MenuGlobal"));
	}

	[Fact]
	public void FirstRunWritesTheSevenBuiltInSlotsOnce()
	{
		string first, second, data;
		// Data is kept so the second session starts from exactly what the first run wrote.
		using (var p = new Play(null, Offline)) { first = p.Do("wait 5\nprefs"); data = p.Data; }
		foreach (var line in new[] { "1 Cube Count = 1", "2 Cube Count = 3", "7 Cube Count = 3", "7SlotSaved = 1", "UsedSlots = 7", "MaxSlots = 48", "PlayerName = Anon", "LinkToConnect = NULL" })
			Assert.Contains(line, first);
		using (var p = new Play(data, Offline)) second = p.Do("wait 5\nprefs");
		// Equal listings prove that the second start neither rewrote nor added slots.
		Assert.Equal(first, second);
		// Under a culture whose decimal separator is a comma, the sticker values must still be
		// written with dots.
		using (var p = new Play(null, Offline)) Assert.Contains("3 Stickers = 16.16,16.16,5.16;", p.Do("locale de-DE\nwait 5\nprefs 3"));
	}

	[Fact]
	public void LocalPageShowsSixTilesTheCounterAndSavedThumbnails()
	{
		using (var p = new Play(null, Offline))
		{
			// Seven built-in slots with six tiles per page: tile 7 belongs on page 2, so "1/2" is
			// expected.
			var tiles = p.Do("wait 5\ndump tag:MenuSlots\ndump MenuSlots/6\ndump MenuSlots/7\ndump LoadIndicator");
			Assert.Contains("\n6 [", tiles);
			Assert.DoesNotContain("\n7 [", tiles);
			Assert.DoesNotContain("LoadIndicator", tiles);
			Assert.Equal("1/2", p.Field("PageCounter", "Text.text"));
			Assert.Equal("(0.00, 0.00, 2.00)", p.Field("Spinner", "RotateIndicator.rot"));
			Assert.Equal("False", p.Field("AutoSave", "Image.m_Enabled"));
		}
		// The saved data holds an extra slot, which appears as tile 8 on page 2.
		using var saved = new Play(Play.Saved(Offline), Offline);
		saved.Do("wait 5\nsend MenuGlobal ManageUiMenu.UpdateSlotLoc 1\nwait 1");
		Assert.Equal("0", saved.Field("allTextures", "TextureDB.fillCheck"));
		Assert.Contains("screen", saved.Do("dump MenuSlots/8/saveSpr"));
		Assert.Equal("True", saved.Field("AutoSave", "Image.m_Enabled"));
	}

	[Fact]
	public void PageArrowsRenameTheTilesAndHideThosePastTheLastEntry()
	{
		using var p = new Play(null, Offline);
		var next = p.Do("wait 5\nsend MenuGlobal ManageUiMenu.UpdateSlotLoc 1\nframes 2\ndump MenuSlots/7\ndump MenuSlots/8\ndump Back\ndump Forward");
		Assert.Contains("7 [", next);
		// Page 2 has only the seventh entry, so tile 8 is hidden and only the back arrow stays.
		Assert.DoesNotContain("8 [", next);
		Assert.Contains("Back [", next);
		Assert.DoesNotContain("Forward [", next);
		Assert.Equal("2/2", p.Field("PageCounter", "Text.text"));
		var back = p.Do("send MenuGlobal ManageUiMenu.UpdateSlotLoc -1\nframes 2\ndump MenuSlots/6\ndump Back\ndump Forward");
		Assert.Contains("6 [", back);
		Assert.DoesNotContain("Back [", back);
		Assert.Contains("Forward [", back);
		Assert.Equal("1/2", p.Field("PageCounter", "Text.text"));
	}

	/// <summary>A tap opens the tile's slot; a finger held on a tile while the device turns moves the row under it, and the release opens nothing.</summary>
	[Fact]
	public void TappingATileOpensItsSlotAndTheAutosaveTileWaitsTwoSeconds()
	{
		using (var p = new Play(null, Offline))
		{
			Assert.Contains("Current Slot = 3", p.Do("wait 5\ntap MenuSlots/3\nwait 1\nprefs Current"));
			Assert.Contains("GlobalVariables", p.Do("dump GlobalVariables"));
		}
		using (var held = new Play(null, Offline))
		{
			// Button 0 is held at the tile's centre while the screen turns to portrait, then
			// released; because the row moved under the finger, no slot opens and GlobalVariables
			// never appears.
			var centre = Play.ScreenCentre(held.Do("wait 5\ndump MenuSlots/2"));
			UnityEngine.Input.SetMouse(centre, 0, true);
			held.Do("frames 1\nscreen 900 1600\nwait 0.5");
			UnityEngine.Input.SetMouse(centre, 0, false);
			Assert.DoesNotContain("GlobalVariables", held.Do("frames 1\nwait 1\ndump GlobalVariables"));
		}
		using var q = new Play(null, Offline);
		// The first MouseUp at 4.5 seconds opens nothing; the second, sent at 6.5 seconds, opens
		// the autosave slot, which is numbered -1.
		Assert.DoesNotContain("GlobalVariables", q.Do("wait 4.5\nsend AutoSave MouseUp\nwait 1\ndump GlobalVariables"));
		Assert.Contains("GlobalVariables", q.Do("wait 1\nsend AutoSave MouseUp\nwait 1\ndump GlobalVariables"));
		Assert.Contains("Current Slot = -1", q.Do("prefs Current"));
	}

	[Fact]
	public void DeletingASavedSlotAsksFirstAndCancelKeepsIt()
	{
		using var p = new Play(Play.Saved(Offline), Offline);
		p.Do("wait 5\nsend MenuGlobal ManageUiMenu.UpdateSlotLoc 1\nwait 1\ntap MenuSlots/8/sCircled_X\nwait 1");
		Assert.Contains("scale (1.00, 1.00, 0.00)", p.Do("dump DeleteBox"));
		// While the box asks, the tile is turned away from zero rotation.
		Assert.NotEqual("(0.00, 0.00, 0.00)", p.Field("MenuSlots/8", "Transform.m_LocalRotation"));
		// Cancel leaves the saved flag at 1; a second tap followed by confirm clears it to 0 and
		// scales the box back to zero.
		Assert.Contains("8SlotSaved = 1", p.Do("send CancelDelete MouseDown\nwait 1\nprefs 8Slot"));
		Assert.Contains("8SlotSaved = 0", p.Do("tap MenuSlots/8/sCircled_X\nwait 1\nsend ConfirmDelete MouseDown\nwait 1\nprefs 8Slot"));
		Assert.Contains("scale (0.00, 0.00, 0.00)", p.Do("dump DeleteBox"));
	}

	[Fact]
	public void HelpCardSlidesUpAndATapOnItSlidesItDown()
	{
		using var p = new Play(null, Offline);
		Assert.Contains("pos (0.00, 0.00, 0.00)", p.Do("wait 5\ntap menuHelp\nwait 1\ndump helpCard"));
		// While the card is up, tile colliders are off so taps cannot reach the slots under it.
		Assert.Equal("False", p.Field("MenuSlots/1", "BoxCollider.m_Enabled"));
		Assert.Contains("pos (0.00, -9.80", p.Do("tap helpCard\nwait 1\ndump helpCard"));
		Assert.Equal("True", p.Field("MenuSlots/1", "BoxCollider.m_Enabled"));
		// The help button works through a separate panel: its animator flag and the blocker image
		// follow activate and deactivate.
		p.Do("send HelpButton ActivateHelp");
		Assert.Equal("isOn=True", p.Field("HelpPanel", "Animator.parameters"));
		Assert.Equal("True", p.Field("UiBlocker", "Image.m_Enabled"));
		p.Do("send HelpButton DeactivateHelp");
		Assert.Equal("False", p.Field("UiBlocker", "Image.m_Enabled"));
	}

	[Fact]
	public void ParentalGateOpensTheLinkOnlyForATwoFingerSwipeTheRightWay()
	{
		using var p = new Play(null, Offline);
		p.Do("wait 5\ntap review\nframes 1");
		var gate = p.Field("MenuGlobal", "ParentalGateActivate.gateName");
		// Each entry lists two finger starts, then "|" and two finger ends: 0 moves down, 1 left,
		// 2 right and 3 up, so 3 minus an index gives the opposite direction.
		var swipes = new[] { "0.4,0.9 0.6,0.9|0.4,0.2 0.6,0.2", "0.9,0.4 0.9,0.6|0.2,0.4 0.2,0.6", "0.1,0.4 0.1,0.6|0.8,0.4 0.8,0.6", "0.4,0.1 0.6,0.1|0.4,0.8 0.6,0.8" };
		string Swipe(int g, string third = "") => "touch began " + swipes[g].Split('|')[0] + "\ntouch moved " + swipes[g].Split('|')[0] + third + "\ntouch ended " + swipes[g].Split('|')[1] + "\nframes 1";
		// The gate name must start with the digit of its required swipe, for example "2" for a
		// move to the right.
		int right = gate[0] - '0', wrong = 3 - right;
		Assert.Contains(gate, p.Do("dump " + gate));
		Assert.DoesNotContain("OpenURL", p.Do(Swipe(wrong)));
		// The extra point adds a third finger, so even the right direction must not open the link.
		Assert.DoesNotContain("OpenURL", p.Do(Swipe(right, " 0.5,0.5")));
		Assert.Contains("OpenURL https://example.org/parents", p.Do(Swipe(right)));
		Assert.DoesNotContain("Gates", p.Do("dump Gates"));
		Assert.Equal("True", p.Field("review", "SendToReview.isRev"));
		Assert.Equal("True", p.Field("contact", "SendToContact.isCon"));
		// After a passed gate, the help card and slot taps must still work.
		Assert.Contains("pos (0.00, 0.00, 0.00)", p.Do("tap menuHelp\nwait 1\ndump helpCard"));
		Assert.Contains("Current Slot = 3", p.Do("tap helpCard\nwait 1\ntap MenuSlots/3\nwait 1\nprefs Current"));
	}

	[Fact]
	public void CloseButtonHidesTheGateAndFreesTheMenu()
	{
		using var p = new Play(null, Offline);
		p.Do("wait 5\ntap contact\nframes 1");
		Assert.Contains("Gates", p.Do("dump Gates"));
		// Closing also turns off the collider that blocks the menu behind the gate.
		Assert.DoesNotContain("Gates", p.Do("tap CloseGate\nframes 1\ndump Gates"));
		Assert.Equal("False", p.Field("gateArmor", "BoxCollider.m_Enabled"));
		Assert.Equal("True", p.Field("contact", "SendToContact.isCon"));
	}

	[Fact]
	public void TurningTheDeviceRelaysTheMenuAndFetchesThePortraitBanner()
	{
		using var p = new Play();
		var landscape = p.Do("wait 5\ndump MenuSlots/2");
		Assert.Equal("https://example.org/landscape", p.Field("Banner/BannerItem(Clone)", "CallUrl.lo"));
		var portrait = p.Do("screen 900 1600\nwait 1\ndump MenuSlots/2");
		// Portrait moves the tile sideways, and turning back restores the same x.
		Assert.NotEqual(X(landscape), X(portrait));
		Assert.Equal("https://example.org/portrait", p.Field("Banner/BannerItem(Clone)", "CallUrl.lo"));
		Assert.Equal(X(landscape), X(p.Do("screen 1600 900\nwait 1\ndump MenuSlots/2")));
	}

	[Fact]
	public void BackKeyAutosavesTheEditorToTheMenuAndQuitsFromTheMenu()
	{
		using var p = new Play(Play.Saved(Offline), Offline);
		// This opens saved slot 8 and adds one cube in the editor.
		p.Do("wait 5\nsend MenuGlobal ManageUiMenu.UpdateSlotLoc 1\nwait 1\ntap MenuSlots/8\nwait 2\ntap Cube\nwait 2");
		var back = p.Do("key Escape 5\nwait 1\ndump MenuGlobal");
		Assert.Contains("MenuGlobal", back);
		Assert.DoesNotContain("Quit", back);
		// The back key saves the edited build to slot -1, which has one cube more, and returns to
		// the menu without quitting.
		Assert.Contains("-1 Cube Count = 4", p.Do("prefs -1"));
		// On the menu, the same key quits.
		Assert.Contains("Quit", p.Do("wait 2\nkey Escape"));
	}
}
