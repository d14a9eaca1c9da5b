using UnityEngine;
using Xunit;
using static play;
using static scenes;

public class menuTests {
	static string menuText { get { return GameObject.Find("missionText").guiText.text; } }

	static void openMissionMenu () {
		tap(new Vector2(512, 384));
		tap("clikcHereToPlay");
		frames(2);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android)]
	[InlineData(RuntimePlatform.LinuxPlayer)]
	public void titleColourAndPlay (RuntimePlatform platform) {
		start(0, platform);
		menu m = GameObject.Find("menu").GetComponent<menu>();
		tap(new Vector2(100, 100));
		Assert.Equal("colorMenu", m.menuType);
		Assert.Null(GameObject.Find("title"));
		tap(new Vector2(100, 100));
		tap("colour3");
		Assert.Same(m.atvTextures[3], m.atvModel.renderer.material.mainTexture);
		Assert.Equal(3, PlayerPrefs.GetInt("col"));
		tap("clikcHereToPlay");
		frames(1);
		Assert.Equal("missionMenu", m.menuType);
		Assert.NotNull(GameObject.Find("missionText"));
		Assert.Null(GameObject.Find("colorMenu"));
	}

	[Fact]
	public void stepAndStartAMission () {
		start(0);
		openMissionMenu();
		tap("rightMainMenu");
		tap("rightMainMenu");
		tap("leftMainMenu");
		frames(1);
		Assert.Equal("MISSION 2 : \n\nFLIP        1\n", menuText);
		int asked = AdmobAd.Instance().interstitialsAsked;
		tap("clikcHereToPlayMission");
		Assert.Equal("Mission 2 / Start", Analytics.gua.hits[Analytics.gua.hits.Count - 1]);
		Assert.Equal(asked + 1, AdmobAd.Instance().interstitialsAsked);
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("player"));
	}

	[Theory]
	[InlineData(RuntimePlatform.Android)]
	[InlineData(RuntimePlatform.LinuxPlayer)]
	public void missionChoiceStaysWithinOneToThirty (RuntimePlatform platform) {
		start(0, platform);
		openMissionMenu();
		tap("leftMainMenu");
		Assert.Equal(1, game.currentMission);
		for (int i = 0; i < 31; i++) tap("rightMainMenu");
		Assert.Equal(30, game.currentMission);
		frames(1);
		Assert.StartsWith("MISSION 30 : \n\nPOINTS      4000\nDO NOT CRASH! \n", menuText);
		Assert.EndsWith("SECONDS     300\n", menuText);
		tap("leftMainMenu");
		Assert.Equal(29, game.currentMission);
	}

	[Fact]
	public void aTapBesideTheButtonsChangesNothing () {
		start(0);
		openMissionMenu();
		tap(new Vector2(5, 760));
		Assert.Equal(1, game.currentMission);
		Assert.Equal(0, Application.loadedLevel);
		start(0);
		tap(new Vector2(512, 384));
		tap(new Vector2(5, 760));
		Assert.Equal(0, PlayerPrefs.GetInt("col"));
		Assert.Equal("colorMenu", GameObject.Find("menu").GetComponent<menu>().menuType);
	}

	[Fact]
	public void theChosenColourIsWornInPlay () {
		start(0);
		tap(new Vector2(512, 384));
		tap("colour4");
		Application.LoadLevel(1);
		frames(2);
		Assert.Same(atv.GetComponent<CarColorSelector>().atvtextures[4], atv.renderer.material.mainTexture);
		PlayerPrefs.DeleteAll();
		Application.LoadLevel(1);
		frames(2);
		Assert.Same(atv.GetComponent<CarColorSelector>().atvtextures[0], atv.renderer.material.mainTexture);
	}

	[Fact]
	public void houseAdShowsTheBannerAndOpensOnlyWebLinks () {
		start(0);
		frames(3);
		GameObject banner = GameObject.Find("housead/Camera/Anchor/Panel/banner");
		Assert.Equal(1, banner.GetComponent<UITexture>().material.mainTexture.width);
		Application.openedURL = null;
		try {
			foreach (string answer in new[] { "not a link", "ftp://ads.example/file", "/relative/page" }) {
				adServer.link = answer;
				banner.SendMessage("OnClick");
				frames(2);
				Assert.Null(Application.openedURL);
			}
		} finally {
			adServer.link = "https://ads.example/page";
		}
		banner.SendMessage("OnClick");
		frames(2);
		Assert.Equal("https://ads.example/page", Application.openedURL);
	}

	[Fact]
	public void theMenuAsksForAnInterstitial () {
		int asked = AdmobAd.Instance().interstitialsAsked;
		start(0);
		frames(1);
		Assert.Equal(asked + 1, AdmobAd.Instance().interstitialsAsked);
		Assert.Equal("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", AdmobAd.Instance().unitId);
	}

	[Fact]
	public void theStudioButtonOpensItsPage () {
		start(0);
		GameObject.Find("studioPage").SendMessage("on_fb_link");
		Assert.Equal("https://www.facebook.com/examplestudio", Application.openedURL);
	}
}
