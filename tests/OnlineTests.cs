/*
 * Runs Play sessions with the server reachable, except one offline case, covering the player name
 * fetched on save, the paged shared-builds tab reached through TabSelect 2, loading a shared build
 * into slot -2 and banner clicks. Play.Editor sessions are driven from SaveButton straight away.
 */
using System.Linq;
using Xunit;

/// <summary>Jobs 9, 10 and 23 with the web stand-in up: shared builds, banners and uploads.</summary>
public class OnlineTests
{
	[Fact]
	public void SavingWithTheServerUpFetchesAPlayerNameAndUploadsTheBuild()
	{
		using var p = Play.Editor();
		// Online, the link pref holds a local server address instead of NULL.
		Assert.Contains("LinkToConnect = http://127.0.0.1:", p.Do("prefs LinkToConnect"));
		// Six seconds lets the name fetch and the upload finish before checking.
		p.Do("tap SaveButton\nwait 6");
		Assert.Equal("Player1", p.Field("uName", "Text.text"));
		Assert.Contains("PlayerName = Player1", p.Do("prefs PlayerName"));
		p.Do("tap MenuButton\nwait 5\nsend TabBar TabSelect 2\nwait 2");
		Assert.Equal("1", p.Field("MenuGlobal", "ManageWebSavesMenu.entryCount"));
	}

	[Fact]
	public void SharedBuildsArePagedShowTheirPlayerAndOpenInTheEditor()
	{
		using var p = Play.Editor();
		// Seven saves, the last under a comma-decimal locale, fill more than one page of six.
		p.Do(string.Concat(Enumerable.Repeat("tap SaveButton\nwait 6\n", 6)) + "locale de-DE\ntap SaveButton\nwait 6\ntap MenuButton\nwait 5\nsend TabBar TabSelect 2\nwait 2");
		Assert.Equal("1/2", p.Field("WebPageCounter", "Text.text"));
		Assert.Equal("Player1", p.Field("UserNames/1", "Text.text"));
		// One loaded flag is kept per tile on the first page.
		Assert.Equal("1, 1, 1, 1, 1, 1", p.Field("MenuGlobal", "ManageWebSavesMenu.spriteLoadList"));
		p.Do("send MenuGlobal ManageWebSavesMenu.UpdateSlotLoc 1\nwait 2");
		Assert.Equal("2/2", p.Field("WebPageCounter", "Text.text"));
		// Page 2 holds only the seventh build, so tile 8 is absent.
		Assert.DoesNotContain("WebSlots/8", p.Do("dump WebSlots/8"));
		Assert.Equal("Player1", p.Field("UserNames/7", "Text.text"));
		p.Do("send TabBar TabSelect 1\nwait 2");
		Assert.Equal("True", p.Field("MenuGlobal", "ManageWebSavesMenu.isRated"));
		Assert.Equal("Player1", p.Field("UserNames/1", "Text.text"));
		var prefs = p.Do("tap WebSlots/1\nwait 2\nprefs -2");
		Assert.Contains("-2 Cube Count = 3", prefs);
		Assert.Contains("-2 Colors = [\"Red\",\"Blue\",\"Yellow\"]", prefs);
		// The stickers load with dots even though that build was saved under the comma locale.
		Assert.Contains("-2 Stickers = 16.16,16.16,16.16;", prefs);
		Assert.Equal(3, p.Cubes().Length);
		Assert.Contains("-2 Stickers = 16.16,16.16,16.16;", p.Do("tap MenuButton\nwait 5\nsend TabBar TabSelect 2\nwait 2\ntap WebSlots/1\nwait 2\nprefs -2 Stickers"));
	}

	[Fact]
	public void WithoutTheServerTheOnlineTabShowsTheErrorSign()
	{
		using var p = new Play(null, "--offline");
		// Seven seconds lets the failed fetch show its sign.
		Assert.Contains("ErrorSign", p.Do("wait 5\nsend TabBar TabSelect 2\nwait 7\ndump ErrorSign"));
		Assert.DoesNotContain("Error:", p.Do("send TabBar TabSelect 0\nwait 1\ndump MenuSlots/1"));
	}

	[Fact]
	public void BannersOpenTheirLinkButNotWhileTwoFingersAreDown()
	{
		using var p = new Play();
		p.Do("wait 5");
		Assert.Equal("https://example.org/landscape", p.Field("Banner/BannerItem(Clone)", "CallUrl.lo"));
		Assert.Contains("OpenURL https://example.org/landscape", p.Do("send Banner/BannerItem(Clone) pointerClick"));
		// With two touches down, a banner click opens no link.
		Assert.DoesNotContain("OpenURL", p.Do("touch began 0.2,0.2 0.4,0.4\nsend Banner/BannerItem(Clone) pointerClick"));
	}
}
