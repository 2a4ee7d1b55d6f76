/*
 * Drives the game's main menu scene: it waits for the shared `aa` settings object to finish
 * booting, then shows menu groups and sub-panels chosen by button names routed through
 * `tapUIbutton`. In the background it keeps connecting to Photon. The room list becomes join
 * buttons, and starting any mode writes the intent into `photonVars` and disconnects.
 * `OnDisconnectedFromPhoton` then may show an interstitial ad before loading the game level. Shop
 * items are bought through `OpenIABManager`, whose `successPurchase_*`/`failPurchase_*` callbacks
 * grant rewards into `aa.instance` and release the `showingPurchase` lock. Coupons are checked
 * over HTTP, and every reward is persisted with `savePlayerPrefs`.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Menu controller for the scene, reachable through the lazy static `instance` property at the end
/// of the class; almost all persistent player data it changes lives on `aa.instance`, not here.
/// </summary>
public class menu : Photon.MonoBehaviour
{
	// dependencies
	public Transform activeGamesContainer;
	/// <summary>
	/// Prefab cloned once per Photon room by `createGameButton`; its children named "txtGameName"
	/// and "txtPlayerCount" receive the room name and player count.
	/// </summary>
	public GameObject btnActiveGame;
	public GameObject hintText;
	public GameObject blackScreen;
	public GameObject menuplayer;
	public GameObject menuUI;

	// state
	private bool showingAd=false;
	private bool showingVideo=false;
	/// <summary>
	/// Lock for the shop: set when a purchase starts and cleared by `endPurchase`, which every
	/// purchase callback, a "no" in the confirmation dialog and every menu-group switch call; while
	/// set, `shopPurchase` ignores further buy taps.
	/// </summary>
	private bool showingPurchase=false;
	/// <summary>
	/// True while a coupon request is in flight, so repeated taps on redeem start only one
	/// `checkCoupon` coroutine.
	/// </summary>
	private bool checkingCoupon=false;
	/// <summary>
	/// Set by the first `loadLevel` call so that later calls, for example from an ad callback
	/// arriving after a direct load, do nothing.
	/// </summary>
	private bool loading=false;

	public Camera cameraHud;
	private RaycastHit hit;
	private float tapposx =0;
	private Collider2D hitCol2D;
	private Ray touchRay;
	private RaycastHit touchHit ;
	private Vector2 touchPos;

	/// <summary>
	/// Coins earned from reward videos during this menu visit only, shown in the earned panel; the
	/// stored balance is `aa.instance.ppzcoins`.
	/// </summary>
	private int zcoinsEarned;

	/// <summary>
	/// One mark per shop item, indexed like the `shopPurchase` argument: 0 and 1 coin packs, 2 ad
	/// removal, 3 to 7 specials 1 to 5. An active mark makes `shopPurchase` refuse that item, and
	/// `Start` clears them all.
	/// </summary>
	public GameObject[] shopCheckMarks;

	// photon
	public float tryConnectTime = 3.0f;
	private bool connected = false;
	//gui
	public GameObject loadingScreen,panelFrontPage;
	public GameObject panelMulti,panelSolo,panelShop,panelReward,panelFree,panelSettings,panelDialog,txtDialog;
	public GameObject panelActiveGames,panelCreateGame,panelJoinRandom,panelEarnedZcoins,panelFreeZcoins;
	public GameObject panelShopItems,panelShopCoupon,panelSettingsQuality,panelSettingsSens,panelSettingsNoclip;
	public GameObject chkCouponVerified;
	public Text    txtCouponMessage,txtActiveGamesTitle,txtZcoinBalance,txtCouponCode,txtzkills,txtpkills;
	public GameObject txtEarnedZcoins;
	/// <summary>
	/// Room cache filled by `getRooms`: each row holds the room name, its current player count as
	/// text and the fixed maximum "8". Rows at or above `numrooms` hold stale or placeholder data.
	/// </summary>
	private string[,] arooms;
	/// <summary>
	/// Number of valid rows in `arooms`; `buildGameButtons` creates exactly this many buttons.
	/// </summary>
	private int numrooms=0;
	/// <summary>
	/// Rooms with fewer than 8 players; decides whether the multiplayer group opens on the join
	/// list or on room creation, and whether `joinRandom` does anything.
	/// </summary>
	private int numroomsavailable=0;
	private float   tryConnectTimeCount =0;
	private bool  clickedFreePrize =false;
	private bool  showFreeStuff =false;
	public GameObject btnMenuFree,btnMenuMulti;
	public GameObject networkSpinner;
	public Text txtNews;
	public Text txtThanks;
	public Text txtNewGameName,txtPlayerName;
	
	
	string currentPurchaseType=string.Empty;
    /// <summary>
    /// Scene name passed to `Application.LoadLevel` once a game mode has been chosen.
    /// </summary>
    public string loadLev = string.Empty;
	string platform = "windows";
	/// <summary>
	/// Menu phase: "boot" until `bootComplete`, then "menu" while buttons are accepted, "loadlevel"
	/// after a mode is chosen, "exit" once quitting has begun; `tapUIbutton` only acts in "menu".
	/// </summary>
	string state = "boot";
	/// <summary>
	/// Selected top-level group, read by `showMenu`; `currentPanel` picks the sub-panel inside it
	/// for `showPanel`.
	/// </summary>
	string currentMenuGroup=string.Empty;
	string currentPanel=string.Empty;
	string currentNewGameName = string.Empty;
	string currentGameName = string.Empty;
	/// <summary>
	/// Which confirmation the shared dialog is asking for, so `clickDialog` knows which purchase
	/// the yes/no answer belongs to.
	/// </summary>
	string currentDialog=string.Empty;
	public string PHPgetNewsURL = "http://www.studio-site.example/getNews.php";
	public string PHPcheckCouponURL = "http://www.studio-site.example/checkcoupon.php";
	string newGameName = "Zombie Island";

	/// <summary>
	/// One flag per special bundle so a success callback delivers that bundle at most once for this
	/// menu instance.
	/// </summary>
	private bool gotspec1=false;
	private bool gotspec2=false;
	private bool gotspec3=false;
	private bool gotspec4=false;
	private bool gotspec5=false;
	
	/// <summary>
	/// Resets input and coroutines, covers the scene with the black screen and clears shop and
	/// coupon UI before starting the boot poll.
	/// </summary>
	private void Start()
	{
		print(">>>------------------------------ menu.start");
		Input.ResetInputAxes ();
		this.StopAllCoroutines();
		showingAd = false;
		blackScreen.SetActive (true);

		// Room table has room for 100 rows; the first row gets placeholder values that `getRooms`
		// overwrites as soon as the room list is read.
		arooms = new string[100,3];
		arooms[0,0] = "room1";
		arooms[0,1] = "10";
		arooms[0,2] = "10";

		foreach(GameObject cm in shopCheckMarks)
		{
			cm.SetActive(false);
		}
		panelEarnedZcoins.SetActive (false);
		panelFreeZcoins.SetActive (false);
		chkCouponVerified.SetActive (false);
		txtCouponMessage.text = string.Empty;
		txtCouponCode.text = "Enter coupon code here...";


		// Started by name so it can be restarted by name inside `boot`.
		this.StartCoroutine ("boot");




	}

	/// <summary>
	/// Polls once per frame (a zero-second wait resumes next frame) by starting a fresh copy of
	/// itself until `aa.instance.bootsequence` reaches 1, then hands over to `bootComplete`.
	/// </summary>
	IEnumerator boot()
	{
		if (aa.instance.bootsequence!=1) {
			yield return new WaitForSeconds (0.0f);
			dd("booting...");
			this.StartCoroutine ("boot");		
		} else {
			bootComplete();
		}
		
	}

	/// <summary>
	/// Runs once after boot: fades out the black screen, updates session counters, restores UI from
	/// saved prefs and shows the front page. The connection loop is started last, after `state`
	/// becomes "menu", so the lobby callback finds the UI ready.
	/// </summary>
	void bootComplete()
	{
		dd(">>menu.bootcomplete");
		print ("menu.bootComplete");
		// Stops the boot polling chain so no further `boot` copy runs.
		StopAllCoroutines ();
		LeanTween.alpha (blackScreen, 0, 2.0f);

		aa.instance.ppsessions++;
		// Prize counter cycles 0,1,2,3,4,0: a session starting at 0 sets `showFreeStuff` and moves
		// to 1, later sessions add one, and a session starting above 3 wraps to 0, so the flag is
		// set every fifth session.
		if (aa.instance.ppprizecounter == 0) {
			showFreeStuff = true;
			aa.instance.ppprizecounter+=1;
		} else {
			if(aa.instance.ppprizecounter>3)
			{
				aa.instance.ppprizecounter = 0;
			}else
			{
				aa.instance.ppprizecounter+=1;
			}
		}
		aa.instance.savePlayerPrefs ();
		showPlayerClothing ();
		txtPlayerName.GetComponent<InputField> ().text = aa.instance.ppplayerName;
		btnMenuFree.SetActive (false);
		updateZcoins ();
		PHPgetNews ();
		AdManager.instance.setupAds ();
		// The ad-removal check mark mirrors the saved no-ads flag so the shop blocks buying it
		// twice.
		if (aa.instance.ppnoads == 1) {
			shopCheckMarks[2].SetActive (true);
		} else {
			shopCheckMarks[2].SetActive (false);
		}

		initSettings ();
		// From here taps are accepted by `tapUIbutton`.
		state = "menu";
		currentMenuGroup = "frontpage";
		showMenu ();
		StartCoroutine ("connectToPhoton");
	}


	/// <summary>
	/// Escape is polled every frame while held; `exit` guards on `state` so the exit sequence runs
	/// only once.
	/// </summary>
	void Update () {
		if (Input.GetKey (KeyCode.Escape))
			exit ();
	}
	
	/// <summary>
	/// Saves prefs, swaps the menu for the loading screen with a random hint and loads `loadLev`;
	/// the `loading` flag makes it run at most once.
	/// </summary>
	private void loadLevel () {
		if(!loading) {
			print(">>>menu.loadlevel()");	
			aa.instance.savePlayerPrefs();
			menuUI.SetActive(false);
			menuplayer.SetActive(false);
			loadingScreen.SetActive(true);
            hintText.SetActive (true);
            hintText.GetComponent<Text> ().text = getHint ();
			StartCoroutine (pauseSec (15.0f));
			loading=true;
			dd("loading game...");
			Application.LoadLevel (loadLev);
		}
	}

	private void dd(String msg) {
	}
	
	/// <summary>
	/// Single entry point for all menu buttons, which pass their name. Group buttons set
	/// `currentMenuGroup` and call `showMenu`; panel buttons set `currentPanel` and call
	/// `showPanel`; the rest start games, purchases, ads or change saved settings. Unknown names
	/// only play the click sound.
	/// </summary>
	public void tapUIbutton( string btnName ){
		// Ignores taps during boot, level loading and exit so no second action starts while one is
		// in progress.
		if(state != "menu") {
			dd("still booting...");
			return;
		}
		print("menu.tapUIbutton="+btnName);
		dd ("click "+ btnName);
		SoundManager.instance.playSound("buttonClick",Vector3.zero, 1, 1);
		switch(btnName){
			case "btnMenuFrontPage":
				currentMenuGroup="frontpage";
				showMenu();
				break;
			case "btnMenuMulti":
				currentMenuGroup="multi";
				showMenu();				
				break;
			case "btnMenuSolo":
				currentMenuGroup="solo";
				showMenu();				
				break;
			case "btnMenuSettings":
				currentMenuGroup="settings";
				showMenu();				
				break;
			case "btnMenuShop":
				currentMenuGroup="shop";
				showMenu();
				break;			
			case "btnMenuShopItems":
				currentPanel="shopitems";
				showPanel();				
				break;
			case "btnMenuShopCoupon":
				currentPanel="shopcoupon";
				showPanel();				
				break;

			case "btnMenuReward":
				currentMenuGroup="reward";
				showMenu();
				break;
			case "btnMenuFree":
				currentMenuGroup="free";
				showMenu();
				break;

			case "btnMenuActiveGames":
				currentPanel="activegames";
				showPanel();				
				addButton();
				break;			
			case "btnMenuCreateGame":
				currentPanel="creategame";
				showPanel();					
				break;
			case "btnMenuJoinRandom":
				currentPanel="joinrandom";
				showPanel();					
				break;
			case "btnSolo":
				startGameSolo();
				break;
			case "btnCreateGame":
				createNewGame();
				break;
			case "btnJoinRandom":
				joinRandom();
				break;
			case "btnWatchReward":
				showRewardVideo();
				break;
			case "btnSaveName":
				savePlayerName();
				break;
			case "btnRedeemCoupon":
				redeemCoupon();
				break;
			case "showinterad":
				AdManager.instance.showInterAd ("menu", "ChartBoost");
				break;
			case "showbanner":
				AdManager.instance.showBannerAd ();
				break;
			case "btnRewards":
				AdManager.instance.showRewardedVideo ("menu");
				break;
			// Shop buttons map to indices 0 to 7, which `shopPurchase` uses both for the product
			// and for its check mark.
			case "btnShopBuy1000":
				shopPurchase(0);
				break;
			case "btnShopBuy5000":
				shopPurchase(1);
				break;
			case "btnShopNoAds":
				shopPurchase(2);
				break;
			case "btnShopSpecial1":
				shopPurchase(3);
				break;
			case "btnShopSpecial2":
				shopPurchase(4);
				break;
			case "btnShopSpecial3":
				shopPurchase(5);
				break;
			case "btnShopSpecial4":
				shopPurchase(6);
				break;
			case "btnShopSpecial5":
				shopPurchase(7);
				break;

			case "btnQuality1":
				aa.instance.setQuality(1);
				break;
			case "btnQuality2":
				aa.instance.setQuality(2);
				break;
			case "btnQuality3":
				aa.instance.setQuality(3);
				break;

			case "btnSens1":
				aa.instance.ppsens = 1;
				aa.instance.savePlayerPrefs ();
				break;
			case "btnSens2":
				aa.instance.ppsens = 2;
				aa.instance.savePlayerPrefs ();
				break;
			case "btnSens3":
				aa.instance.ppsens = 3;
				aa.instance.savePlayerPrefs ();
				break;

			case "btnNoclipOff":
				aa.instance.ppnoclip = 0;
				aa.instance.savePlayerPrefs ();				
				break;
			case "btnNoclipOn":
				aa.instance.ppnoclip = 1;
				aa.instance.savePlayerPrefs ();				
				break;

			case "exit":
				Application.Quit ();
				break;

		}
	}



	/// <summary>
	/// Hides all groups, then shows the one in `currentMenuGroup` and, for multiplayer and shop,
	/// its default sub-panel. Any value not listed leaves every group hidden.
	/// </summary>
	private void showMenu() {
		dd ("showmenu="+currentMenuGroup);
		aa.instance.gaScreen (currentMenuGroup);

		switch(currentMenuGroup) {
			case "frontpage":
				hideMenuPanels();
				currentPanel=string.Empty;
				panelFrontPage.SetActive(true);
				break;				
			case "multi":
				hideMenuPanels();
				// The room list is re-read and buttons rebuilt each time the multiplayer group
				// opens, so counts match Photon's current lobby list.
				getRooms();
				buildGameButtons();				
				// Example: rooms with 8, 8 and 3 players give one available room, so the join list
				// opens; with all rooms full the create-game panel opens instead.
				if(numroomsavailable > 0){
					currentPanel="activegames";
					showPanel();
				}else{
					currentPanel="creategame";
					showPanel();
				}			
				panelMulti.SetActive(true);
				break;
			case "solo":
				hideMenuPanels();
				currentPanel=string.Empty;
				panelSolo.SetActive(true);				
				break;
			case "shop":
				hideMenuPanels();
				currentPanel="shopitems";
				showPanel();
				panelShop.SetActive(true);
				break;
			case "reward":
				hideMenuPanels();
				currentPanel=string.Empty;
				panelReward.SetActive(true);
				break;
			case "settings":
				hideMenuPanels();
				currentPanel=string.Empty;
				panelSettings.SetActive(true);
				break;
			case "free":
				hideMenuPanels();
				currentPanel=string.Empty;
				panelFree.SetActive(true);
				break;
		}
	}


	/// <summary>
	/// Also closes the dialog.
	/// </summary>
	private void hideMenuPanels() {
		// Switching groups releases the purchase lock and refreshes the coin balance, which lets
		// the user buy again after leaving a pending confirmation.
		endPurchase ();
		panelMulti.SetActive (false);
		panelSolo.SetActive (false);
		panelShop.SetActive (false);
		panelReward.SetActive (false);
		panelSettings.SetActive (false);
		panelFree.SetActive (false);
		panelFrontPage.SetActive (false);
		panelDialog.SetActive (false);
	}

	/// <summary>
	/// Hides all five sub-panels, then activates the one named by `currentPanel`; an empty or
	/// unknown name leaves them all hidden.
	/// </summary>
	private void showPanel() {
		panelActiveGames.SetActive (false);
		panelCreateGame.SetActive (false);
		panelJoinRandom.SetActive (false);
		panelShopItems.SetActive (false);
		panelShopCoupon.SetActive (false);

		switch (currentPanel) {
		case "activegames":
			if(numroomsavailable>0){
				txtActiveGamesTitle.text ="Choose the game you want to join:";
			}else{
				txtActiveGamesTitle.text ="No available games. Try creating a new one...";		
			}
			panelActiveGames.SetActive(true);
			break;
		case "creategame":
			// Each visit to the create panel proposes a new random name, replacing whatever was
			// typed earlier.
			newGameName = aa.instance.getRandomGameName();
			txtNewGameName.GetComponent <InputField>().text=newGameName;
			panelCreateGame.SetActive(true);
			break;			
		case "joinrandom":
			panelJoinRandom.SetActive(true);
			break;			
		case "shopitems":
			panelShopItems.SetActive(true);
			break;
		case "shopcoupon":
			panelShopCoupon.SetActive(true);
			break;

		}

	}


	
	//watch video to gain zcoins
	public void OnCompletedRewardVideo() {
		 // Reward video finished: adds 10 coins to the saved balance and to this visit's counter.
		 // Example: after two videos the panel reads "20 Z coins earned".
		 dd("menu - success video");
		 showingVideo = false;
		 panelEarnedZcoins.SetActive (true);
			
		 aa.instance.ppzcoins+= 10;
		 aa.instance.savePlayerPrefs ();
		 zcoinsEarned += 10;
		 txtEarnedZcoins.GetComponent<Text>().text= zcoinsEarned +" Z coins earned";
		 updateZcoins ();
		 SoundManager.instance.playSound("purchaseSuccess",Vector3.zero, 1, 1);
		
			
	}
	
	/// <summary>
	/// Failure and close only release the `showingVideo` guard; no coins are given.
	/// </summary>
	public void OnFailedRewardVideo() {
		 dd("menu - failed video");
		 showingVideo = false;
		  SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
	}
	
	public void OnClosedRewardVideo() {
		 dd("menu - closed video");		 
		  showingVideo = false;
	}

	/// <summary>
	/// Guard prevents a second reward video request while one is showing; the guard is cleared by
	/// any of the three video callbacks above.
	/// </summary>
	private void showRewardVideo(){		
			if (!showingVideo) {
				dd ("showing video");
				showingVideo = true;				
				AdManager.instance.showRewardedVideo ("menuRewardVideo");
			} else {
				dd ("already showing video");
			}

	}

	/// <summary>
	/// Saves prefs, then quits at once for ad-free players or schedules a final interstitial
	/// otherwise.
	/// </summary>
	private void exit() {
		// Setting `state` first also blocks `tapUIbutton` while the exit ad is shown.
		if (state != "exit") {
			dd ("XXX Exit - Saving prefs, showing final ad...");
			state = "exit";
			aa.instance.savePlayerPrefs ();
			if (aa.instance.ppnoads == 1) { 
				OnAdComplete_menuExit ();
			} else {
				StartCoroutine ("finalAd");
			}
		}
	
	}
	
	/// <summary>
	/// Ends the application; `exit` calls it directly when ads are off.
	/// </summary>
	public void OnAdComplete_menuExit() {
		 dd("XXXXXXXXXXXXXX Exit application");
		 Application.Quit ();
	}
	
	/// <summary>
	/// Short delay before the exit ad.
	/// </summary>
	IEnumerator finalAd() {
		yield return new WaitForSeconds(0.2f);
		showFinalAd();	
	}
	
	/// <summary>
	/// Clears input and all coroutines, then picks one of two ad networks: `Random.Range(0,100)`
	/// with ints gives 0 to 99, so values 51 to 99 (49 of 100) pick the first network.
	/// </summary>
	void showFinalAd() {
		Input.ResetInputAxes ();
		this.StopAllCoroutines();
		if(UnityEngine.Random.Range(0,100)>50) {
		       AdManager.instance.showInterAd ("menuExit", "AdBuddiz");
		}else{
		       AdManager.instance.showInterAd ("menuExit", "ChartBoost");
		
		}
	}
	
	
		
	// --------------------------- photon network -----------------------------
	IEnumerator connectToPhoton() {
	    dd ("menu.connectToPhoton...");
	    // Retries every 2 seconds by restarting itself until Photon reports a connection;
	    // `OnJoinedLobby` also stops the loop by name. The app id string is `gameName` and
	    // `gameVersion` joined by "-".
	    if (!PhotonNetwork.connected) {
			PhotonNetwork.ConnectUsingSettings( aa.instance.gameName+"-"+aa.instance.gameVersion);
			yield return new WaitForSeconds(2.0f);
			StartCoroutine ("connectToPhoton");
    	}
	}
	
	/// <summary>
	/// Photon lobby callback: only now is the multiplayer button made usable and the room list
	/// first read.
	/// </summary>
	void OnJoinedLobby() {
		dd ("aa.OnJoinedLobby...");
		StopCoroutine ("connectToPhoton");
		networkSpinner.SetActive (false);
		btnMenuMulti.GetComponent<Button> ().interactable = true;
		getRooms ();
	}




	// ------------------------------ photon rooms ---------

	void PHPgetNews(){	
		// Fire-and-forget request; the result only updates the two news texts.
		StartCoroutine (getNews ());					
	}
	
	/// <summary>
	/// Expects a reply of the form "news|thanksxxx": text before the first "|" is the news, text
	/// between it and the next "xxx" is the thanks line. Example: "Hi|Cheersxxx" gives "Hi" and
	/// "Cheers". On a request error the texts keep their current values.
	/// </summary>
	IEnumerator getNews ()                          // gets news from PHP
	{
		dd("loading news scores");
		WWW hs_get = new WWW(PHPgetNewsURL);
		yield return hs_get;
			
		if (hs_get.error != null)
		{
		}
		else
		{
			string ret = hs_get.text;
			// Both `index` and `start` come from the same search, so `start` is just past the
			// separator.
			int index = ret.IndexOf("|");
			int start = ret.IndexOf("|")+1;
			int end = ret.IndexOf("xxx",start);
		
			string theNews = ret.Substring(0,index);
			string theThanks = ret.Substring(start,end-start);
			txtNews.text = theNews;
			txtThanks.text = theThanks;
		}
	}
	
	/// <summary>
	/// Rebuilds the join list from `arooms`: first destroys every object under the container except
	/// one named "activeGamesList", then adds one button per cached room.
	/// </summary>
	void buildGameButtons() {
		GameObject[] agame = GameObject.FindGameObjectsWithTag("activegame");
		Transform[] children = activeGamesContainer.transform.GetComponentsInChildren<Transform>(true);
		foreach(Transform ocld in children) {
		        // The search includes inactive children; keeping the object named
		        // "activeGamesList" preserves the container itself if it has that name.
		        if(ocld.gameObject.name != "activeGamesList") {
					GameObject.Destroy(ocld.gameObject);
			}
		}

		for(int i=0; i<(numrooms); i++) {
			int n = int.Parse(arooms[i,1]);
			// Rooms holding 8 or more players get a disabled button; others are clickable.
			if(n>=8){
				createGameButton(arooms[i,0],n,i,false);
			}else{
				createGameButton(arooms[i,0],n,i,true);
			}
			
		}
	}
	
	/// <summary>
	/// Clones the button prefab, fills its name and "n/8 players" texts from direct children, and
	/// wires the click to `clickActiveGame` with this room's row index.
	/// </summary>
	void createGameButton(string gameName, int numPlayers,int gameNumber,bool isactive){
		GameObject gameButton = GameObject.Instantiate(btnActiveGame)as GameObject;
		foreach (Transform child in gameButton.transform) { 	
			if (child.gameObject.name == "txtGameName") {
				child.GetComponent<Text> ().text = gameName;
			} 
			if (child.gameObject.name == "txtPlayerCount") {
				child.GetComponent<Text> ().text = numPlayers+"/8 players";
			} 	
		}
		if (isactive) {		
			// The lambda captures this call's `gameNumber`, so each button passes its own row.
			gameButton.GetComponent<Button> ().onClick.AddListener (() => {clickActiveGame(gameNumber);});
			}else{
			gameButton.GetComponent<Button> ().interactable=false;
		}

		gameButton.transform.SetParent(activeGamesContainer,false);         //The panel that all room buttons are children of is in scene and assigned at the inspector. Child order is same as room list. 

	}
	
	void addButton(){
	}
	
	/// <summary>
	/// Copies Photon's current room list into `arooms` and counts rooms below 8 players. Example:
	/// rooms with 2, 8 and 5 players give `numrooms` 3 and `numroomsavailable` 2. The shown code
	/// does not resize `arooms`, so the list must stay within its 100 rows.
	/// </summary>
	void getRooms() { 
		int i=0;
		numroomsavailable=0;
		foreach(RoomInfo game in PhotonNetwork.GetRoomList()) {
			arooms[i,0] = game.name;
			arooms[i,1] = game.playerCount.ToString();
			arooms[i,2] = "8";
			i++;
			if(game.playerCount<8){
				numroomsavailable++;
			}
		}
		numrooms = i;
	}
		    
	/// <summary>
	/// Each start method writes the game intent into `photonVars`, sets `state` to "loadlevel" and
	/// disconnects. The level itself loads from `OnDisconnectedFromPhoton`, so `state` must be set
	/// before the disconnect.
	/// </summary>
	void startGameSolo() {					
		dd("startGameSolo");
		photonVars.instance.gameMode = "SinglePlayer";
		photonVars.instance.photonIntent = "solo";
		photonVars.instance.photonRoomName = "Solo Explore";
		state = "loadlevel";
		// Leaves any current room before disconnecting.
		if(PhotonNetwork.inRoom){
			PhotonNetwork.LeaveRoom();
		}
		PhotonNetwork.Disconnect ();
	}
	
	/// <summary>
	/// Room name is taken from the input field at tap time, so edits to the proposed random name
	/// are used.
	/// </summary>
	void createNewGame() {
		newGameName = txtNewGameName.GetComponent <InputField>().text;
		photonVars.instance.gameMode = "MultiPlayer";
		photonVars.instance.photonIntent = "new game";
		photonVars.instance.photonRoomName = newGameName;
		state = "loadlevel";
		PhotonNetwork.Disconnect ();
	}
	
	/// <summary>
	/// Called from room buttons; the name is read from `arooms` at click time using the row index
	/// captured when the button was built.
	/// </summary>
	public void clickActiveGame( int gameNumber)     // event from button click 
	{
		photonVars.instance.gameMode = "MultiPlayer";
		photonVars.instance.photonIntent = "join game";
		photonVars.instance.photonRoomName = arooms[gameNumber,0];
		state = "loadlevel";
		PhotonNetwork.Disconnect ();
	}

	/// <summary>
	/// Join-random intent sets no room name.
	/// </summary>
	public void joinRandom()
	{
		// Does nothing when every room is full or none exist.
		if (numroomsavailable <= 0) {
			return;		
		}
		photonVars.instance.gameMode = "MultiPlayer";
		photonVars.instance.photonIntent = "join random";
		state = "loadlevel";
		PhotonNetwork.Disconnect ();
	}


//	---------------------------------

	private void savePlayerName(){
		dd ("name="+txtPlayerName.GetComponent <InputField>().text);
		aa.instance.ppplayerName = txtPlayerName.GetComponent <InputField>().text;
		aa.instance.savePlayerPrefs ();
	}

	/// <summary>
	/// Shows the saved balance; called after every change to `ppzcoins`.
	/// </summary>
	private void updateZcoins(){
		txtZcoinBalance.text = "You have "+aa.instance.ppzcoins+" z coins";
	}


	private void doShopPurchase (){
		
		
	}
	
	//purchase Test 1
	private void purchase_1000zcoins() {	
		// Buys the coin pack after taking the purchase lock through `startPurchase`; skipped while
		// another purchase holds it.
		dd ("menu.purchaseTest()");	
		if (!showingPurchase) {
			startPurchase ();				
			OpenIABManager.instance.purchase("zcoins1000", "menu");
		}
	}

	//purchase Test 2
	private void purchase_5000zcoins() {	
		dd ("menu.purchaseTest()");	

		if (!showingPurchase) {
			startPurchase();	
			OpenIABManager.instance.purchase("zcoins5000", "menu");
		}

	}
	
		
	private void showAlertMessage(string msg,string ccolor,float timefade){
	}

	/// <summary>
	/// Starts buying item `theptype` (0 to 7, as listed for `shopCheckMarks`) unless a purchase is
	/// pending or the item's check mark is on.
	/// </summary>
	private void shopPurchase(int theptype){
		dd ("process purchase button "+theptype);
		if (showingPurchase) {
			dd ("already proccessing purchase button "+theptype);
			return;
		}
		// Coin packs also get a check mark on success, so within one menu visit each of them can
		// be bought only once.
		if (shopCheckMarks [theptype].active) {
			dd ("already have purchase  "+theptype);
			return;
		}
		int numitems = 0;
		// Lock is taken before the switch, so even the dialog path below stays locked until a
		// callback or `clickDialog` releases it.
		showingPurchase = true;
		switch (theptype) {
		case 0:
			OpenIABManager.instance.purchase("zcoins1000", "menu");
			break;
		case 1:
			OpenIABManager.instance.purchase("zcoins5000", "menu");
			break;
		case 2:
			OpenIABManager.instance.purchase("adfree", "menu");
			break;
		case 3:			
			OpenIABManager.instance.purchase("special1", "menu");
			break;
		case 4:			
			dd ("click  special2");
			// Specials 2, 3 and 5 overwrite the backpack, so with any items present the user must
			// confirm first; with an empty backpack the purchase starts directly.
			numitems = haveBackPackItems();
			if(numitems>0){
				getDialog("You already have "+numitems+" item(s) in your backpack. Is OK to fill your backpack with 16 random items?","confirmspecial2");			
			}else{
				OnConfirmSpecial2();
			}
			break;
		case 5:
			numitems = haveBackPackItems();
			if(numitems>0){
				getDialog("You already have "+numitems+" item(s) in your backpack. Is OK to fill your backpack with 16 random items?","confirmspecial3");
			}else{
				OnConfirmSpecial3();
			}
			break;
		case 6:			
			OpenIABManager.instance.purchase("special4", "menu");
			break;
		case 7:
			numitems = haveBackPackItems();
			if(numitems>0){
				getDialog("You already have "+numitems+" item(s) in your backpack. Is OK to fill your backpack with 16 random items?","confirmspecial5");
			}else{
				OnConfirmSpecial5();
			}
			break;
		}

	}
	
	/// <summary>
	/// `startPurchase` and `endPurchase` set and clear the shared purchase lock; `endPurchase` also
	/// refreshes the balance text.
	/// </summary>
	void startPurchase() {
		showingPurchase = true;
	}
	
	void endPurchase() {
		showingPurchase = false;
		updateZcoins ();
	}
	
	/// <summary>
	/// Success callback: grants 1000 coins, saves, marks the item as owned for this visit and
	/// releases the lock. Failure callbacks only play a sound and release the lock.
	/// </summary>
	public void successPurchase_1000zcoins(String msg) {
		 dd("menu.successPurchase_1000zcoins..msg="+msg);
		 
		 aa.instance.ppzcoins+= 1000;
		 aa.instance.savePlayerPrefs ();
		 shopCheckMarks[0].SetActive(true);				
		 SoundManager.instance.playSound("purchaseSuccess",Vector3.zero, 1, 1);
		
		 showAlertMessage ("Purchase successful." , "green" ,-1);
		 endPurchase();
	}

	public void failPurchase_1000zcoins(String msg) {
		 dd("menu.failPurchase_1000zcoins..msg="+msg);
		 SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
		 showAlertMessage ("Purchase not completed." , "red" ,-1);
		 endPurchase();
	}

	public void successPurchase_5000zcoins(String msg) {
		 dd("menu.successPurchase_5000zcoins..msg="+msg);
		 
		 aa.instance.ppzcoins+= 5000;
		 aa.instance.savePlayerPrefs ();
		 shopCheckMarks[1].SetActive(true);				
		 SoundManager.instance.playSound("purchaseSuccess",Vector3.zero, 1, 1);
		 
		 showAlertMessage ("Purchase successful." , "green" ,-1);
		 endPurchase();
	}
	
	public void failPurchase_5000zcoins(String msg) {
		 dd("Menu failPurchase_5000zcoins..msg="+msg);
		 SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
		 endPurchase();
	}

	/// <summary>
	/// Sets the no-ads flag before saving, so it persists.
	/// </summary>
	public void successPurchase_adfree(String msg) {
		 dd("menu.successPurchase_adfree..msg="+msg);
		 makeAdFree();
		 aa.instance.savePlayerPrefs ();
		 shopCheckMarks[2].SetActive(true);				
		 SoundManager.instance.playSound("purchaseSuccess",Vector3.zero, 1, 1);
		 
		 showAlertMessage ("Purchase successful." , "green" ,-1);
		 endPurchase();
	}
	
	public void failPurchase_adfree(String msg) {
		 dd("Menu failPurchase_adfree..msg="+msg);
		 SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
		 endPurchase();
	}
	
	public void successPurchase_special1(String msg) {
		 dd("menu.successPurchase_special..msg="+msg);
		 // The special success callbacks follow one pattern: the first call delivers the bundle,
		 // saves, sets check mark index N+2 for special N and releases the lock; later calls for
		 // the same special do nothing.
		 if(!gotspec1)
		 {
		 	gotspec1=true;
			deliverSpecial(1);
			aa.instance.savePlayerPrefs ();
			shopCheckMarks [3].SetActive (true);				
			SoundManager.instance.playSound ("purchaseSuccess", Vector3.zero, 1, 1);
			
			showAlertMessage ("Purchase successful.", "green", -1);
			endPurchase ();
		 }
	}
	
	public void failPurchase_special1(String msg) {
		 dd("Menu failPurchase_special..msg="+msg);
		 SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
		 endPurchase();
	}


	public void successPurchase_special2(String msg) {
		 dd("menu.successPurchase_special..msg="+msg);
		 if(!gotspec2)
		 {
		 	gotspec2=true;
			deliverSpecial(2);
			aa.instance.savePlayerPrefs ();
			shopCheckMarks [4].SetActive (true);				
			SoundManager.instance.playSound ("purchaseSuccess", Vector3.zero, 1, 1);
			
			showAlertMessage ("Purchase successful.", "green", -1);
			endPurchase ();
		 }
	}
	
	public void failPurchase_special2(String msg) {
		 dd("Menu failPurchase_special..msg="+msg);
		 SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
		 endPurchase();
	}

	public void successPurchase_special3(String msg) {
		 dd("menu.successPurchase_special..msg="+msg);
		 if(!gotspec3)
		 {
		 	gotspec3=true;
			deliverSpecial(3);
			aa.instance.savePlayerPrefs ();
			shopCheckMarks [5].SetActive (true);				
			SoundManager.instance.playSound ("purchaseSuccess", Vector3.zero, 1, 1);
			
			showAlertMessage ("Purchase successful.", "green", -1);
			endPurchase ();
		 }
	}
	
	public void failPurchase_special3(String msg) {
		 dd("Menu failPurchase_special..msg="+msg);
		 SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
		 endPurchase();
	}

	public void successPurchase_special4(String msg) {
		 dd("menu.successPurchase_special..msg="+msg);
		 if(!gotspec4)
		 {
		 	gotspec4=true;
			deliverSpecial(4);
			aa.instance.savePlayerPrefs ();
			shopCheckMarks [6].SetActive (true);				
			SoundManager.instance.playSound ("purchaseSuccess", Vector3.zero, 1, 1);
			
			showAlertMessage ("Purchase successful.", "green", -1);
			endPurchase ();
		 }
	}
	
	public void failPurchase_special4(String msg) {
		 dd("Menu failPurchase_special..msg="+msg);
		 SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
		 endPurchase();
	}

	public void successPurchase_special5(String msg) {
		 dd("menu.successPurchase_special..msg="+msg);
		 if(!gotspec5)
		 {
		 	gotspec5=true;
			deliverSpecial(5);
			aa.instance.savePlayerPrefs ();
			shopCheckMarks [7].SetActive (true);				
			SoundManager.instance.playSound ("purchaseSuccess", Vector3.zero, 1, 1);
			
			showAlertMessage ("Purchase successful.", "green", -1);
			endPurchase ();
		 }
	}
	
	public void failPurchase_special5(String msg) {
		 dd("Menu failPurchase_special..msg="+msg);
		 SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
		 endPurchase();
	}

	/// <summary>
	/// Grants the contents of special bundle 1 to 5 into `aa.instance`; the caller saves. Bundles 2
	/// and 5 replace the backpack via `fillBackPack`, and bundle 3 adds guns via `getAllGuns`.
	/// </summary>
	void deliverSpecial(int specialno) {
		switch (specialno) {
		case 1:
			makeAdFree();
			aa.instance.ppzcoins+=5000;
			aa.instance.ppammo+=200;
			aa.instance.ppfuel+=200;					
			break;
		case 2:		
			aa.instance.ppzcoins+=4000;
			fillBackPack();
			break;
		case 3:
			makeAdFree();
			aa.instance.ppzcoins+=3000;
			aa.instance.ppammo+=1000;
			getAllGuns();
			break;
		case 4:	
			makeAdFree();
			aa.instance.ppzcoins+=4000;
			aa.instance.ppfuel+=1000;	
			break;
		case 5:		
			makeAdFree();
			aa.instance.ppzcoins+=10000;
			aa.instance.ppfuel+=3000;
			aa.instance.ppammo+=3000;
			fillBackPack();
			break;
		}

	}
	
	/// <summary>
	/// Starts one coupon check and shows a waiting message; taps while `checkingCoupon` is set are
	/// ignored.
	/// </summary>
	private void redeemCoupon() {
		if (!checkingCoupon) {
			chkCouponVerified.SetActive(false);
			txtCouponMessage.text = "Checking your coupon...";
			checkingCoupon = true;
			StartCoroutine (checkCoupon ());
		}
	}
	
	/// <summary>
	/// Sends the typed code, URL-escaped, and parses a reply whose first character is the status
	/// and second the coupon type.
	/// </summary>
	IEnumerator checkCoupon () {                          // redeem coupon
		chkCouponVerified.SetActive(false);
		string phpcall = PHPcheckCouponURL+"?ccode="+WWW.EscapeURL(txtCouponCode.GetComponent<InputField>().text);
		// Appending the current time makes each request URL differ.
		phpcall = phpcall +"&dummy="+Time.time;
		dd("checking coupon "+phpcall);
		WWW hs_get = new WWW(phpcall);
		yield return hs_get;
		
		if (hs_get.error != null)
		{
			chkCouponVerified.SetActive(false);
			txtCouponMessage.text = "Sorry, not able to redeem coupon now.";
			checkingCoupon = false;
		}
		else
		{
			dd(hs_get.text);
			string ret = hs_get.text;
			// Only text before "xxx" is used (all of it if absent) and it is padded to at least 2
			// characters, so the two `Substring(…,1)` reads never run past the end. Example:
			// "13xxx" gives status "1", type "3"; an empty reply becomes "  " and is treated as
			// invalid.
			int index = ret.IndexOf("xxx");
			if(index<0) index=ret.Length;
			ret = ret.Substring(0,index).PadRight(2);
			string successfail = ret.Substring(0,1);
			string ctype = ret.Substring(1,1);
			print("ret="+ret+" successfail="+successfail+" ctype="+ctype);
			txtCouponMessage.text = ret;
			checkingCoupon = false;
			// Status "0" means already redeemed, "1" means valid and grants the type's reward,
			// anything else means an invalid code.
			if(successfail=="0"){
				txtCouponMessage.text = "Redeemed already!";
			}else if(successfail=="1"){
				chkCouponVerified.SetActive(true);
				txtCouponMessage.text = "Redeeming...";
				processCoupon(ctype);
			}else{
				txtCouponMessage.text = "Coupon code not valid :(";

			}
			
		}
	}


	/// <summary>
	/// Picks a loading-screen hint at random.
	/// </summary>
	private string getHint(){
		// With int arguments the upper bound is exclusive, so `rnum` is 1 to 19.
		int rnum = UnityEngine.Random.Range (1, 20);
		switch (rnum) {
		case 1:
			return "Hint: Get comfortable with the controls and check your settings in the menu.";
		case 2:
			return "Hint: Game running slow? Check your graphics level in settings.";
		case 3:
			return "Hint: It's best to be in first person mode when using guns!";
		case 4:
			return "Hint: If you run out of ammo, a fast way to get more, is the store!";
		case 5:
			return "Hint: Team up with friends to survive longer.";
		case 6:
			return "Hint: Check our Twitter and Google+ Pages for free coupons and more.";
		case 7:
			return "Hint: Watch Reward Videos for free Z coins!";
		case 8:
			return "Hint: Master the controls to survive the longest!";
		case 9:
			return "Hint: This game is still alpha! Expect glitches and bugs and crashes";
		case 10:
			return "Hint: Follow our social media, for upcoming features and updates.";
		case 11:
			return "Hint: Watch Reward videos for free Z coins";
		case 12:
			return "Hint: Eat and drink to stay healthy.";
		case 13:
			return "Hint: Use bandages and vitamins for a health boost.";
		case 14:
			return "Hint: If using an older device, avoid games with many players.";
		case 15:
			return "Hint: You can have passengers when driving!";
		case 16:
			return "Hint: Find special gun camos in the shop!";
		case 17:
			return "Hint: Please email any bugs and we will try to fix them.";
		case 18:
			return "Hint: We will respond to your emails! support@studio-site.example";
		case 19:
			return "Hint: We are always happy to hear your suggestions, post on our social media or email us!";
		case 20:
			return "Hint: Follow our social media, and find exclusive contests and coupons.";
		default:			
			return "Hint: Tap the vehicle button when close to a car to drive.";
		}
	}

	/// <summary>
	/// Turns ads off for the current session in `AdManager` and sets the saved flag; callers save
	/// prefs afterwards.
	/// </summary>
	private void makeAdFree() {
		aa.instance.ppnoads = 1;
		AdManager.instance.showAds = false;

	}
	
	/// <summary>
	/// Shows only the equipped clothing on the menu model: clothing children are found by name
	/// prefix or existing tag, equipped item groups are joined into a comma list, and each clothing
	/// child's renderer is enabled only when its name appears in that list.
	/// </summary>
	private void showPlayerClothing() {
		String bodyitems = string.Empty;
		List<GameObject> clothesChildren = new List<GameObject>();
		Transform[] allchildren = menuplayer.transform.GetComponentsInChildren<Transform>();
		foreach(Transform child in allchildren)
		{
			// Tagging by prefix means children with these name prefixes count as clothing even
			// when not tagged in the scene.
			if(child.gameObject.name.StartsWith("face"))
				child.gameObject.tag ="clothes";
			if(child.gameObject.name.StartsWith("feet"))
				child.gameObject.tag ="clothes";
			if(child.gameObject.name.StartsWith("head"))
				child.gameObject.tag ="clothes";
			if(child.gameObject.name.StartsWith("legs"))
				child.gameObject.tag ="clothes";
			if(child.gameObject.name.StartsWith("tops"))
				child.gameObject.tag ="clothes";
			if(child.gameObject.tag=="clothes")
			{
				clothesChildren.Add(child.gameObject);		
				dd("defining player child "+child.name);	
			}
		}
		// Example: head "hat2:AB12" and other slots empty give "hat2,,,,,," so only a child whose
		// name appears inside this text is shown. The test is a substring match on the whole list.
		bodyitems = bodyitems + getGroup (aa.instance.ppinvHead)+",";
		bodyitems = bodyitems + getGroup (aa.instance.ppinvFace)+",";
		bodyitems = bodyitems + getGroup (aa.instance.ppinvTops)+",";
		bodyitems = bodyitems + getGroup (aa.instance.ppinvLegs)+",";
		bodyitems = bodyitems + getGroup (aa.instance.ppinvFeet)+",";
		bodyitems = bodyitems + getGroup (aa.instance.ppinvHand)+",";
		dd ("iiiiiiiiiii showbodyitems="+bodyitems);
		foreach (GameObject child in clothesChildren) {
						if (bodyitems.Contains (child.name)) {	
								child.GetComponent<Renderer> ().enabled = true;
				dd (" player bodyitems "+bodyitems+" contains "+child.name);
						} else {
								child.GetComponent<Renderer> ().enabled = false;
				dd ("player bodyitems "+bodyitems+" not contains "+child.name);
						}
				}
		// The hand slot is also passed to the model to hold, but only when something is equipped.
		string aitem = getGroup(aa.instance.ppinvHand);
		if( aitem!= string.Empty)
		{
			menuplayer.GetComponent<hudPlayer>().setHoldItem(aitem);
		}
	}
	
	/// <summary>
	/// Strips the suffix after the first ":" from a stored item; example "gun1:AB12" gives "gun1".
	/// Empty input gives empty, and names without ":" are returned unchanged.
	/// </summary>
	string getGroup(String itemName) {
		if (itemName == string.Empty) {
			return string.Empty;
		} else {
			if (itemName.Contains (":")) {
				return itemName.Substring (0, itemName.IndexOf (":"));
			} else {
				return itemName;
			}
		}
	}

	
	/// <summary>
	/// Only waits `ttime` seconds; it changes no state.
	/// </summary>
	IEnumerator  pauseSec (float ttime) {
	    yield return new WaitForSeconds (ttime);
	}

	/// <summary>
	/// Sets the settings radio groups from saved prefs. Quality and sensitivity outside 1 to 3
	/// leave their group unchanged, while noclip shows "On" for any value other than 0.
	/// </summary>
	private void initSettings(){
		if (aa.instance.ppgraphicsQuality == 1) {
			panelSettingsQuality.GetComponent<RadioButtons> ().defaultValue="btnQuality1";
			panelSettingsQuality.GetComponent<RadioButtons> ().ForceToValue ("btnQuality1");	
		} else if (aa.instance.ppgraphicsQuality == 2) {
			panelSettingsQuality.GetComponent<RadioButtons> ().defaultValue="btnQuality2";
			panelSettingsQuality.GetComponent<RadioButtons> ().ForceToValue ("btnQuality2");
		} else if (aa.instance.ppgraphicsQuality == 3) {
			panelSettingsQuality.GetComponent<RadioButtons> ().defaultValue="btnQuality3";
			panelSettingsQuality.GetComponent<RadioButtons> ().ForceToValue ("btnQuality3");
		}

		if (aa.instance.ppsens == 1) {
			panelSettingsSens.GetComponent<RadioButtons> ().ForceToValue ("btnSens1");			
		} else if (aa.instance.ppsens == 2) {
			panelSettingsSens.GetComponent<RadioButtons> ().ForceToValue ("btnSens2");			
		} else if (aa.instance.ppsens == 3) {
			panelSettingsSens.GetComponent<RadioButtons> ().ForceToValue ("btnSens3");			
		}

		// Kill counters are shown in input fields as text.
		if (aa.instance.ppnoclip == 0) {
						panelSettingsNoclip.GetComponent<RadioButtons> ().ForceToValue ("btnNoclipOff");			
				} else {
						panelSettingsNoclip.GetComponent<RadioButtons> ().ForceToValue ("btnNoclipOn");			
				}
		txtzkills.GetComponent<InputField>().text= aa.instance.ppzkills.ToString();
		txtpkills.GetComponent<InputField>().text= aa.instance.pppkills.ToString();

	}


	private void hideDialog() {
		panelDialog.SetActive (false);
	}
	
	/// <summary>
	/// Remembers which confirmation is open in `currentDialog` and shows the message.
	/// </summary>
	private void getDialog(String msg,string dialog) {
		currentDialog = dialog;
		txtDialog.GetComponent <Text>().text=msg;
		panelDialog.SetActive (true);
	}
	
	/// <summary>
	/// Handles the yes/no answer for the pending confirmation: "yes" starts that special's
	/// purchase, any other choice plays the fail sound and releases the purchase lock. An unknown
	/// `currentDialog` leaves the dialog open and changes nothing.
	/// </summary>
	public void clickDialog(string choice) {
		switch(currentDialog){
			case "confirmspecial2" :
				panelDialog.SetActive (false);
				if(choice=="yes"){
					OnConfirmSpecial2 ();
				}else{
					SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
					endPurchase();
				}
				break;
		case "confirmspecial3" :
			panelDialog.SetActive (false);
			if(choice=="yes"){
				OnConfirmSpecial3 ();
			}else{
				SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
				endPurchase();
			}
			break;
		case "confirmspecial5" :
			panelDialog.SetActive (false);
			if(choice=="yes"){
				OnConfirmSpecial5 ();
			}else{
				SoundManager.instance.playSound("purchaseFail",Vector3.zero, 1, 1);
				endPurchase();
			}
			break;
		}
		
	}
	
	void OnConfirmSpecial2() {
		OpenIABManager.instance.purchase("special2", "menu");
	}

	void OnConfirmSpecial3() {
		OpenIABManager.instance.purchase("special3", "menu");
	}

	void OnConfirmSpecial5() {
		OpenIABManager.instance.purchase("special5", "menu");
	}
	
	/// <summary>
	/// Counts non-empty entries among the first 16 backpack slots of `ppinvs`; used to decide
	/// whether to ask before overwriting.
	/// </summary>
	private int haveBackPackItems() {
		dd ("haveBackPackItems()...");
		int cnt = 0;
		for (int i=0; i<16; i++) {
			if (aa.instance.ppinvs[i]!=string.Empty) {		
				cnt++;
			}
		}
		return cnt;
	}



	/// <summary>
	/// Grants the reward for coupon type "1" to "5", then saves, refreshes the balance and plays
	/// the success sound. An unlisted type still saves and plays the sound but grants nothing.
	/// </summary>
	private void processCoupon(String ctype){
		print ("process coupon="+ctype);
		switch (ctype) {
		case "1" :
			aa.instance.ppzcoins+=500;
			aa.instance.ppammo+=100;
			aa.instance.ppfuel+=100;
			txtCouponMessage.text = "You got 500 Z coins, 100 ammo and 100 fuel";
			break;
		case "2" :
			aa.instance.ppzcoins+=1000;
			aa.instance.ppammo+=500;
			aa.instance.ppfuel+=500;
			txtCouponMessage.text = "You got 1000 Z coins, 500 ammo and 500 fuel";
			break;
		case "3" :
			aa.instance.ppzcoins+=5000;
			aa.instance.ppammo+=2000;
			aa.instance.ppfuel+=2000;
			txtCouponMessage.text = "You got 5000 Z coins, 2000 ammo and 2000 fuel";
			break;
		case "4" :
			aa.instance.ppzcoins+=10000;
			aa.instance.ppammo+=5000;
			aa.instance.ppfuel+=5000;
			txtCouponMessage.text = "You got 15000 Z coins, 5000 ammo and 5000 fuel";
			break;
		case "5" :
			makeAdFree();
			txtCouponMessage.text = "Ads removed.";
			break;
		}
		// Saving after the grant keeps coupon rewards across restarts.
		aa.instance.savePlayerPrefs();
		updateZcoins ();
		SoundManager.instance.playSound("purchaseSuccess",Vector3.zero, 1, 1);		
	}
	
	
	/// <summary>
	/// Overwrites all 16 slots with distinct random items, each stored as item name plus ":" plus a
	/// 4-character random suffix, then saves.
	/// </summary>
	private void fillBackPack(){
		int cnt = 0;		
		string usedItems = string.Empty;
		string rnd=string.Empty;
		while (cnt<16) {
		rnd = aa.instance.getRandomInvItem ();
			// A drawn item already in the comma list is drawn again without advancing `cnt`, so
			// the loop ends only after 16 distinct items.
			if(usedItems.Contains(rnd+",")){
			}else{
				usedItems+=rnd+",";
				switch (cnt) {
					case 0 :
						// Each slot is written both to its named field `ppinvN` and to
						// `ppinvs[N-1]`, keeping the two copies equal.
						aa.instance.ppinv1 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [0] = aa.instance.ppinv1;
						break;
					case 1 :
						aa.instance.ppinv2 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [1] = aa.instance.ppinv2;
						break;
					case 2 :
						aa.instance.ppinv3 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [2] = aa.instance.ppinv3;
						break;
					case 3 :
						aa.instance.ppinv4 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [3] = aa.instance.ppinv4;
						break;
					case 4 :
						aa.instance.ppinv5 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [4] = aa.instance.ppinv5;
						break;
					case 5 :
						aa.instance.ppinv6 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [5] = aa.instance.ppinv6;
						break;
					case 6 :
						aa.instance.ppinv7 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [6] = aa.instance.ppinv7;
						break;
					case 7 :
						aa.instance.ppinv8 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [7] = aa.instance.ppinv8;
						break;
					case 8 :
						aa.instance.ppinv9 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [8] = aa.instance.ppinv9;
						break;
					case 9 :
						aa.instance.ppinv10 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [9] = aa.instance.ppinv10;
						break;
					case 10 :
						aa.instance.ppinv11 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [10] = aa.instance.ppinv11;
						break;
					case 11 :
						aa.instance.ppinv12 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [11] = aa.instance.ppinv12;
						break;
					case 12 :
						aa.instance.ppinv13 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [12] = aa.instance.ppinv13;
						break;
					case 13 :
						aa.instance.ppinv14 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [13] = aa.instance.ppinv14;
						break;
					case 14 :
						aa.instance.ppinv15 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [14] = aa.instance.ppinv15;
						break;
					case 15 :
						aa.instance.ppinv16 = rnd+":"+aa.instance.randString(4);
						aa.instance.ppinvs [15] = aa.instance.ppinv16;
						break;
				}
				cnt++;
			}
		}
		aa.instance.savePlayerPrefs ();
	}

	/// <summary>
	/// Gives the seven guns listed here: first into empty backpack slots, then, for any left over,
	/// by replacing slots holding clothing items. Slot writes mirror `ppinvN` and `ppinvs` as in
	/// `fillBackPack`.
	/// </summary>
	private void getAllGuns(){
		int numgunstogive=0;
		string[] needguns = new string[7];
		needguns [0] = "hand-guncarbine";
		needguns [1] = "hand-gunm24";
		needguns [2] = "hand-gunm24electrovibe";
		needguns [3] = "hand-gunm24nskull";
		needguns [4] = "hand-gunm24sweetleaf";
		needguns [5] = "hand-guncarbinemg";
		needguns [6] = "hand-gunautosniper";

		// Each gun takes the first empty slot and stops; `numgunstogive` counts how many were
		// placed. Example: 4 empty slots place guns 0 to 3, leaving guns 4 to 6.
		for (int d = 0; d<7; d++) {
			string needgun = needguns[d];
			for (int s=0; s<16; s++) {
				if(aa.instance.ppinvs[s] == string.Empty){
					numgunstogive++;
					switch (s) {
					case 0 :
						aa.instance.ppinv1 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv1;
						break;
					case 1 :
						aa.instance.ppinv2 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv2;
						break;
					case 2 :
						aa.instance.ppinv3 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv3;
						break;
					case 3 :
						aa.instance.ppinv4 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv4;
						break;
					case 4 :
						aa.instance.ppinv5 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv5;
						break;
					case 5 :
						aa.instance.ppinv6 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv6;
						break;
					case 6 :
						aa.instance.ppinv7 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv7;
						break;
					case 7 :
						aa.instance.ppinv8 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv8;
						break;
					case 8 :
						aa.instance.ppinv9 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv9;
						break;
					case 9 :
						aa.instance.ppinv10 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv10;
						break;
					case 10 :
						aa.instance.ppinv11 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv11;
						break;
					case 11 :
						aa.instance.ppinv12 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv12;
						break;
					case 12 :
						aa.instance.ppinv13 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv13;
						break;
					case 13 :
						aa.instance.ppinv14 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv14;
						break;
					case 14 :
						aa.instance.ppinv15 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv15;
						break;
					case 15 :
						aa.instance.ppinv16 = needgun+":"+aa.instance.randString(4);
						aa.instance.ppinvs [s] = aa.instance.ppinv16;
						break;
					}
				
					break;
				}
			}
		}

		// Guns from index `numgunsgiven` on are still missing and go to the second pass.
		int numgunsgiven = numgunstogive;
		numgunstogive = 0;
		if (numgunsgiven < 7) {	
			for (int d = numgunsgiven; d<7; d++) {
				string needgun = needguns[d];
				for (int s=0; s<16; s++) {
					// A replaced slot now holds a gun name without these words, so the next gun
					// takes the next clothing slot. If no clothing slots remain, the remaining
					// guns are not given.
					if(aa.instance.ppinvs[s].Contains("tops") || aa.instance.ppinvs[s].Contains("legs") || aa.instance.ppinvs[s].Contains("feet") || aa.instance.ppinvs[s].Contains("face") || aa.instance.ppinvs[s].Contains("head") ){
						numgunstogive++;
						switch (s) {
						case 0 :
							aa.instance.ppinv1 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv1;
							break;
						case 1 :
							aa.instance.ppinv2 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv2;
							break;
						case 2 :
							aa.instance.ppinv3 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv3;
							break;
						case 3 :
							aa.instance.ppinv4 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv4;
							break;
						case 4 :
							aa.instance.ppinv5 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv5;
							break;
						case 5 :
							aa.instance.ppinv6 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv6;
							break;
						case 6 :
							aa.instance.ppinv7 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv7;
							break;
						case 7 :
							aa.instance.ppinv8 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv8;
							break;
						case 8 :
							aa.instance.ppinv9 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv9;
							break;
						case 9 :
							aa.instance.ppinv10 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv10;
							break;
						case 10 :
							aa.instance.ppinv11 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv11;
							break;
						case 11 :
							aa.instance.ppinv12 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv12;
							break;
						case 12 :
							aa.instance.ppinv13 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv13;
							break;
						case 13 :
							aa.instance.ppinv14 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv14;
							break;
						case 14 :
							aa.instance.ppinv15 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv15;
							break;
						case 15 :
							aa.instance.ppinv16 = needgun+":"+aa.instance.randString(4);
							aa.instance.ppinvs [s] = aa.instance.ppinv16;
							break;
						}
			
						break;
					}
				}
			}
		}
		aa.instance.savePlayerPrefs();
	}


	
	/// <summary>
	/// Photon callback. It acts only after a mode was chosen (`state` "loadlevel"), logs the intent
	/// and either loads the level at once or shows an ad first.
	/// </summary>
	private void OnDisconnectedFromPhoton() {
		print ("menu.OnDisconnectedFromPhoton");
		if (state == "loadlevel") {
			print("=============== main menu final intent ===========");
			print("photonVars.instance.gameVersion="+photonVars.instance.gameName);
			print("photonVars.instance.gameVersion="+photonVars.instance.gameVersion);
			print("photonVars.instance.gameMode="+photonVars.instance.gameMode);
			print("photonVars.instance.photonIntent="+photonVars.instance.photonIntent);
			print("photonVars.instance.photonRoomName="+photonVars.instance.photonRoomName);
			print("==================================================");
			// Ad-free players load immediately.
			if(aa.instance.ppnoads !=0 ){
				loadLevel();
			}else{				
				// Range(0,100) yields 0 to 99, so values 2 to 99 (98 of 100) show the level ad and
				// only 0 or 1 skip it.
				if(UnityEngine.Random.Range(0,100)>1){
					StartCoroutine (levelAd ());
				}else{
					loadLevel();
				}
			}
		}
	}
	
	/// <summary>
	/// Ad completion loads the level only if a mode was chosen; `loadLevel` ignores repeated calls.
	/// </summary>
	public void OnAdComplete_menu() {
		 dd("OnAdComplete_menu Ad complete...loading level");
		 print ("menu.OnAdComplete_menu");
		 if(state == "loadlevel") {
		 	loadLevel ();
		 }
	}
	
	/// <summary>
	/// Short delay before the level ad.
	/// </summary>
	IEnumerator levelAd() {
		dd("level ad");
		yield return new WaitForSeconds(0.1f);
		showLevelAd();	
	}
	
	/// <summary>
	/// Clears input and all coroutines, then picks one of two ad networks with the same 49-in-100
	/// split as `showFinalAd`.
	/// </summary>
	void showLevelAd() {
		dd ("show level ad");
		 print ("menu.showLevelAd");
		Input.ResetInputAxes ();
		this.StopAllCoroutines();
		if(UnityEngine.Random.Range(0,100)>50) {
		    AdManager.instance.showInterAd ("menu", "AdBuddiz");
		} else {
		    AdManager.instance.showInterAd ("menu", "ChartBoost");
		}
	}

	/// <summary>
	/// Cached instance for the static `instance` property.
	/// </summary>
	private static menu s_Instance = null;
	
	/// <summary>
	/// Returns the cached menu, else the first one found in the scene, else creates a new
	/// GameObject with a menu component; later calls reuse whichever was cached.
	/// </summary>
	public static menu instance
	{
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType (typeof(menu)) as menu;
			}
			if (s_Instance == null) {
				GameObject newObj = new GameObject ("menu");
				s_Instance = newObj.AddComponent (typeof(menu)) as menu;
				UnityEngine.Debug.Log ("Could not locate an AdManager object.  AManager was Generated Automaticly.");
			}			
			return s_Instance;
		}
	}
}
