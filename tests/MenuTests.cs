using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
	// Hears what the ad, store and sign-in stand-ins answer to the whole scene.
	class Answers : MonoBehaviour
	{
		/// <summary>
		/// Filled in arrival order, so tests compare it with exact sequences; both exit handlers
		/// log the same "exit ad".
		/// </summary>
		public List<string> got = new List<string>();
		void OnAdComplete_menu() { got.Add("menu ad"); }
		void OnAdComplete_menuExit() { got.Add("exit ad"); }
		void OnAdComplete_mainmenuLoadLevel() { got.Add("level ad"); }
		void OnAdComplete_mainmenuExit() { got.Add("exit ad"); }
		void failPurchase_test1000zcoins(string msg) { got.Add(msg); }
		void failSignInGoogle(string msg) { got.Add(msg); }
	}

	/// <summary>
	/// Replaced by each boot; tests that call Scenes.build directly leave it unset.
	/// </summary>
	Answers answers;

	// Builds the scene, with an ear for the stand-ins' answers, and runs it past boot and the lobby.
	void boot(string scene = "menu") {
		Scenes.build(scene);
		answers = Scenes.make("answers", null, typeof(Answers)).GetComponent<Answers>();
		run(0.1f);
	}

	static GameObject find(string name) { return GameObject.Find(name); }
	/// <summary>
	/// Goes through the menu's own tapUIbutton by name, so disabled buttons are not checked here.
	/// </summary>
	static void tap(params string[] buttons) { foreach (string b in buttons) menu.instance.tapUIbutton(b); }
	/// <summary>
	/// Unlike tap, fails the test when the button is not interactable, then fires its onClick
	/// directly.
	/// </summary>
	static void press(string name) { Button b = find(name).GetComponent<Button>(); Assert.True(b.interactable, name + " is off"); b.onClick.Invoke(); }
	static string text(string name) { return find(name).GetComponent<Text>().text; }
	static string field(string name) { return find(name).GetComponent<InputField>().text; }
	static void type(string name, string s) { find(name).GetComponent<InputField>().text = s; }
	static bool on(string name) { return find(name).GetComponent<Button>().interactable; }

	// mainMenu: whether the last OnGUI pass drew a control with that text.
	static bool shows(string text) { return GUI.controls.Exists(c => c.EndsWith(") " + text)); }

	// mainMenu: the screen rect (x, y, width, height) of the button with that text.
	static float[] button(string text) {
		string c = GUI.controls.Find(s => s.StartsWith("Button ") && s.EndsWith(") " + text));
		Assert.True(c != null, "no button " + text + " in " + string.Join(" | ", GUI.controls));
		// The first parenthesised group is split on commas and parsed with the invariant culture;
		// a control such as "Button (10,20,100,40) Shop" yields [10, 20, 100, 40].
		return Regex.Match(c, @"\(([^)]*)\)").Groups[1].Value.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
	}

	// mainMenu: clicks the centre of the button with that text, then lets the next screen draw.
	static void clickGui(string text) {
		float[] r = button(text);
		// With that rect the click lands at (60, 40), the button's centre.
		Input.clickAt(r[0] + r[2] / 2, r[1] + r[3] / 2);
		Engine.frame();
		Engine.frame();
	}

	/// <summary>
	/// Booting adds one session (5 becomes 6, also saved), and the prize counter is expected to
	/// step from 0 to 1 and wrap from 4 to 0.
	/// </summary>
	[Theory]
	[InlineData(0, 1)]
	[InlineData(4, 0)]
	public void menuBootsToTheFrontPage(int prize, int prizeAfter) {
		PlayerPrefs.SetInt("ppsessions", 5);
		PlayerPrefs.SetInt("ppprizecounter", prize);
		PlayerPrefs.SetInt("ppzcoins", 250);
		PlayerPrefs.SetString("ppplayerName", "Zed");
		Scenes.build("menu");
		// After 0.02s the front page is up but multiplayer is still off; by the later 0.1s run the
		// news and thanks texts have arrived and it is enabled.
		run(0.02f);
		Assert.False(on("btnMenuMulti"));
		Assert.Equal(6, aa.instance.ppsessions);
		Assert.Equal(prizeAfter, aa.instance.ppprizecounter);
		Assert.Equal(6, PlayerPrefs.GetInt("ppsessions"));
		Assert.NotNull(find("panelFrontPage"));
		Assert.Equal("You have 250 z coins", text("txtZcoinBalance"));
		Assert.Equal("Zed", field("txtPlayerName"));
		run(0.1f);
		Assert.StartsWith("New this week", text("txtNews"));
		Assert.StartsWith("Thanks to all", text("txtThanks"));
		Assert.True(on("btnMenuMulti"));
	}

	[Fact]
	public void multiBuildsGameButtonsAndJoinsThroughTheAd() {
		// Each game button shows "n/8 players", so the 8-player room is expected disabled and the
		// 3-player one enabled.
		PhotonNetwork.rooms.Add(new RoomInfo { name = "Full", playerCount = 8 });
		PhotonNetwork.rooms.Add(new RoomInfo { name = "Open", playerCount = 3 });
		boot();
		press("btnMenuMulti");
		Assert.Equal("Choose the game you want to join:", text("txtActiveGamesTitle"));
		Button[] games = find("activeGamesList").GetComponentsInChildren<Button>();
		Assert.Equal(2, games.Length);
		Assert.Equal(new[] { "Full", "Open" }, games.Select(g => g.GetComponentsInChildren<Text>()[0].text));
		Assert.Equal("3/8 players", games[1].GetComponentsInChildren<Text>()[1].text);
		Assert.False(games[0].interactable);
		Assert.True(games[1].interactable);
		Random.InitState(7); // the ad comes when Random.Range(0,100)>1
		// Joining sets the game mode, intent and room name at once; the ad and the level load need
		// the 0.5s that follows.
		games[1].onClick.Invoke();
		Assert.Equal("MultiPlayer", photonVars.instance.gameMode);
		Assert.Equal("join game", photonVars.instance.photonIntent);
		Assert.Equal("Open", photonVars.instance.photonRoomName);
		run(0.5f);
		Assert.Equal(new[] { "menu ad" }, answers.got);
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void soloLoadsTheLevel() {
		boot();
		tap("btnMenuSolo", "btnSolo");
		run(0.5f);
		Assert.Equal("SinglePlayer", photonVars.instance.gameMode);
		Assert.Equal("solo", photonVars.instance.photonIntent);
		Assert.Equal("Solo Explore", photonVars.instance.photonRoomName);
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void createGameTakesItsNameAndJoinRandomNeedsARoom() {
		boot();
		// With no rooms listed, join random sets no intent and loads nothing, so both stay empty.
		tap("btnMenuMulti", "btnMenuJoinRandom", "btnJoinRandom");
		run(0.5f);
		Assert.Equal("", photonVars.instance.photonIntent);
		Assert.Equal("", Application.loadedLevelName);
		tap("btnMenuCreateGame");
		// A new game name starts with "Game-" until the player types over it.
		Assert.StartsWith("Game-", field("txtNewGameName"));
		type("txtNewGameName", "Night Raid");
		tap("btnCreateGame");
		run(0.5f);
		Assert.Equal("MultiPlayer", photonVars.instance.gameMode);
		Assert.Equal("new game", photonVars.instance.photonIntent);
		Assert.Equal("Night Raid", photonVars.instance.photonRoomName);
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void settingsAreSavedAndShownByANewMenu() {
		PlayerPrefs.SetInt("ppzkills", 42);
		PlayerPrefs.SetInt("pppkills", 7);
		boot();
		tap("btnMenuSettings");
		// Choosing an option disables its own button and enables the others, which the checks
		// after the reload expect.
		press("btnQuality3");
		press("btnSens1");
		press("btnNoclipOn");
		Assert.Equal(3, PlayerPrefs.GetInt("ppgraphicsQuality"));
		Assert.Equal(1, PlayerPrefs.GetInt("ppsens"));
		Assert.Equal(1, PlayerPrefs.GetInt("ppnoclip"));
		// Loading "menu" again makes the new screen read the saved prefs back.
		Application.LoadLevel("menu");
		run(0.1f);
		tap("btnMenuSettings");
		run(0.02f);
		Assert.Equal(new[] { true, true, false }, new[] { "btnQuality1", "btnQuality2", "btnQuality3" }.Select(on));
		Assert.Equal(new[] { false, true, true }, new[] { "btnSens1", "btnSens2", "btnSens3" }.Select(on));
		Assert.Equal(new[] { true, false }, new[] { "btnNoclipOff", "btnNoclipOn" }.Select(on));
		Assert.Equal("42", field("txtzkills"));
		Assert.Equal("7", field("txtpkills"));
	}

	[Fact]
	public void shopPurchases() {
		PlayerPrefs.SetInt("ppzcoins", 100);
		PlayerPrefs.SetString("ppinv1", "hand-machete:abcd");
		boot();
		// Without paidForTest the purchase leaves the 100 coins and shows no check mark; once paid
		// it adds 1000.
		tap("btnMenuShop", "btnShopBuy1000");
		Assert.Equal(100, aa.instance.ppzcoins);
		Assert.Null(find("chkShop1"));
		OpenIABManager.instance.paidForTest = true;
		tap("btnShopBuy1000");
		Assert.Equal(1100, aa.instance.ppzcoins);
		Assert.NotNull(find("chkShop1"));

		// Owning items makes this pack ask first; "no" closes the dialog and changes nothing.
		tap("btnShopSpecial2");
		Assert.StartsWith("You already have 1 item(s)", text("txtDialog"));
		menu.instance.clickDialog("no");
		Assert.Null(find("panelDialog"));
		Assert.Equal(1100, aa.instance.ppzcoins);
		Assert.Equal(1, aa.instance.ppinvs.Count(i => i != ""));
		tap("btnShopSpecial3");
		menu.instance.clickDialog("yes");
		string[] guns = { "hand-guncarbine", "hand-gunm24", "hand-gunm24electrovibe", "hand-gunm24nskull", "hand-gunm24sweetleaf", "hand-guncarbinemg", "hand-gunautosniper" };
		// The seven guns fill the slots right after the machete, indexes 1 to 7.
		Assert.Equal(guns, aa.instance.ppinvs.Skip(1).Take(7).Select(i => i.Split(':')[0]));
		Assert.NotNull(find("chkShop6"));
		tap("btnShopSpecial2");
		Assert.StartsWith("You already have 8 item(s)", text("txtDialog"));
		menu.instance.clickDialog("yes");
		// The second pack adds 7000 coins (1100 to 8100) and eight items, so the 16 slots hold 1 +
		// 7 + 8 distinct names.
		Assert.Equal(8100, aa.instance.ppzcoins);
		Assert.NotNull(find("chkShop5"));
		Assert.Equal(16, aa.instance.ppinvs.Select(i => i.Split(':')[0]).Distinct().Count(i => i != ""));
		// Slot index 15 is saved under the one-based key ppinv16.
		Assert.Equal(aa.instance.ppinvs[15], PlayerPrefs.GetString("ppinv16"));
	}

	// Redeems the code typed in the coupon field and gives the menu's message.
	static string redeem(string code) {
		type("txtCouponCode", code);
		tap("btnRedeemCoupon");
		run(0.1f);
		return text("txtCouponMessage");
	}

	[Fact]
	public void couponRedeemsOnce() {
		boot();
		tap("btnMenuShop", "btnMenuShopCoupon");
		Assert.Equal("You got 1000 Z coins, 500 ammo and 500 fuel", redeem("ZOMBIE1000"));
		Assert.Equal(new[] { 1000, 500, 500 }, new[] { aa.instance.ppzcoins, aa.instance.ppammo, aa.instance.ppfuel });
		Assert.NotNull(find("chkCouponVerified"));
		Assert.Equal(1000, PlayerPrefs.GetInt("ppzcoins"));
		// A second redemption of the same code is refused, and the invalid and empty codes that
		// follow clear the verified check mark.
		Assert.Equal("Redeemed already!", redeem("ZOMBIE1000"));
		Assert.Equal("Coupon code not valid :(", redeem("NOSUCHCODE"));
		Assert.Equal("Coupon code not valid :(", redeem(""));
		Assert.Null(find("chkCouponVerified"));
		// Pointing the check at port 1 on the local host makes the request fail, so the menu gives
		// its "not able" message and the coins stay at 1000.
		menu.instance.PHPcheckCouponURL = "http://127.0.0.1:1/checkcoupon.php";
		Assert.Equal("Sorry, not able to redeem coupon now.", redeem("BIGZ"));
		Assert.Equal(1000, aa.instance.ppzcoins);
	}

	[Fact]
	public void rewardVideoEarnsTenCoins() {
		boot();
		// The reward is paid without any run, at the tap itself.
		tap("btnMenuReward", "btnWatchReward");
		Assert.Equal(10, aa.instance.ppzcoins);
		Assert.Equal("10 Z coins earned", text("txtEarnedZcoins"));
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void escapeQuits(int noads, bool atOnce) {
		// With ppnoads at 1 the game quits within 0.02s and logs no ad; at 0 it plays the exit ad
		// and has quit by 0.5s.
		PlayerPrefs.SetInt("ppnoads", noads);
		boot();
		Input.pressKey(KeyCode.Escape);
		run(0.02f);
		Assert.Equal(atOnce, Application.quitting);
		run(0.5f);
		Assert.True(Application.quitting);
		Assert.Equal(atOnce ? new string[0] : new[] { "exit ad" }, answers.got);
	}

	[Fact]
	public void playerNameIsSaved() {
		boot();
		type("txtPlayerName", "Zed");
		tap("btnSaveName");
		Assert.Equal("Zed", PlayerPrefs.GetString("ppplayerName"));
	}

	[Fact]
	public void mainMenuSinglePlayerLoadsTheLevel() {
		// The chosen map and model are expected as indexes 1 and 2, with no connection made for
		// single player.
		boot("mainmenu");
		clickGui("Single Player");
		clickGui("Siberia");
		clickGui("Type 99");
		run(0.1f);
		Assert.Equal(new[] { "level ad" }, answers.got);
		Assert.False(PhotonNetwork.connected);
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Equal("SinglePlayer", aa.instance.gameMode);
		Assert.Equal("offline", aa.instance.photonIntent);
		Assert.Equal(1, aa.instance.selectedMap);
		Assert.Equal(2, aa.instance.selectedModel);
	}

	[Fact]
	public void mainMenuMultiplayerChoosesTheGame() {
		PhotonNetwork.rooms.Add(new RoomInfo { name = "Open", playerCount = 3 });
		PhotonNetwork.rooms.Add(new RoomInfo { name = "Full", playerCount = 10 });
		boot("mainmenu");
		clickGui("Multi Player");
		clickGui("View active games");
		float[] open = button("Open 3/10 players"), full = button("Full 10/10 FULL!");
		// Room buttons are stacked 200 units apart vertically, with the same x; a full room gets
		// "FULL!" instead of "players".
		Assert.Equal((open[0], open[1] + 200), (full[0], full[1]));
		clickGui("Open 3/10 players");
		Assert.Equal(new[] { "MultiPlayer", "join room", "Open" }, new[] { aa.instance.gameMode, aa.instance.photonIntent, aa.instance.photonRoomName });
		// Each multiplayer choice sets the intent and moves on to the map screen, where Back
		// returns to the main menu.
		Assert.True(shows("Siberia"));
		clickGui("<< Back");
		clickGui("Multi Player");
		clickGui("Join random game");
		Assert.Equal("join random", aa.instance.photonIntent);
		Assert.True(shows("Siberia"));
		clickGui("<< Back");
		clickGui("Multi Player");
		clickGui("Create new game");
		// The OK click takes GUI.typed as the text entered in the name field.
		GUI.typed = "Night Raid";
		clickGui("OK");
		Assert.Equal(new[] { "create room", "Night Raid" }, new[] { aa.instance.photonIntent, aa.instance.photonRoomName });
		Assert.True(shows("Siberia"));
		// Losing the connection drops the screen back to the main menu.
		PhotonNetwork.Disconnect();
		run(0.02f);
		Assert.True(shows("Main Menu"));
	}

	[Fact]
	public void mainMenuShopAndGoogleSignIn() {
		boot("mainmenu");
		clickGui("Shop");
		clickGui("Purchase Test Consumable");
		// The failed purchase and sign-in messages reach the answers object while the menu stays
		// on its current screen.
		Assert.Equal(new[] { "not paid test1000zcoins" }, answers.got);
		Assert.True(shows("Shop Menu"));
		clickGui("<< Back");
		clickGui("Google Sign In");
		Assert.Equal("not signed in", answers.got.Last());
		Assert.True(shows("Main Menu"));
	}

	[Fact]
	public void mainMenuPause() {
		boot("mainmenu");
		clickGui("Shop");
		// Pausing overlays the current screen; Continue returns to the shop, and Exit Game quits
		// only after the exit ad.
		Engine.broadcast("OnApplicationPause", true);
		run(0.02f);
		Assert.True(shows("PAUSE"));
		clickGui("Continue");
		Assert.True(shows("Shop Menu"));
		Engine.broadcast("OnApplicationPause", true);
		run(0.02f);
		clickGui("Exit Game");
		Assert.True(Application.quitting);
		Assert.Equal(new[] { "exit ad" }, answers.got);
	}
}
