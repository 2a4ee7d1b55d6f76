/*
 * Drives the pre-game menu as a state machine keyed by strings. Start waits for
 * aa.instance.bootsequence to reach 1, then sets up ads, starts a Photon connect retry loop and
 * shows the main menu. OnGUI draws whichever screen the state field names. Button handlers write
 * the player's choices (game mode, Photon intent, room name, map, model) into aa.instance before
 * switching state. Choosing a model shows an interstitial ad; its completion callback disconnects
 * from Photon, polls until the disconnect finishes or 50 tries pass, then loads the "main" scene.
 * Purchase, ad and application pause/focus callbacks share state, laststate and the showing flags
 * to decide what to draw and when to ignore a focus loss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mainMenu : MonoBehaviour {
	
	/// <summary>
	/// Cached singleton, filled lazily by the instance getter.
	/// </summary>
	private static mainMenu s_Instance  = null;  
	/// <summary>
	/// Returns the cached component if there is one. Otherwise it searches the scene, and if that
	/// also finds nothing it creates a GameObject named mainMenu with this component added. Callers
	/// therefore get a component even when none was placed in the scene.
	/// </summary>
	public static mainMenu instance  
    {  
        get  
        {  
            if( s_Instance == null )
            {
                s_Instance = FindObjectOfType( typeof(mainMenu) ) as mainMenu;
            }
			
			
			if (s_Instance == null) {
			 	GameObject go = new GameObject ("mainMenu");
			  	s_Instance = go.AddComponent(typeof(mainMenu)) as mainMenu;
			  	Debug.Log( "Could not locate an mainMenu object.  AManager was Generated Automaticly.");
			}
			
			
            return s_Instance;  
        }  
    }  
	
	/// <summary>
	/// Name of the current screen; OnGUI switches on it. Update, connectToPhoton and getRooms do
	/// nothing while it is "loading level", "exit" or "paused". It starts as "init", so a focus
	/// loss before boot completes is ignored.
	/// </summary>
	string state = "init";
	/// <summary>
	/// Screen to return to after the pause screen; OnApplicationPause writes it and
	/// continueFromPause reads it.
	/// </summary>
	string laststate = string.Empty;
	
	private int connectTrys = 0;
	/// <summary>
	/// Number of polls disconnectFromPhoton has made while waiting for the disconnect; reset to 0
	/// when it finishes.
	/// </summary>
	private int disconnectTrys = 0;	
	/// <summary>
	/// Room name typed on the create screen or picked from the room list. It is seeded as "Game-"
	/// plus four characters from aa.instance.randString.
	/// </summary>
	string roomName = string.Empty;
	
	
	
	/// <summary>
	/// Height of each menu button and also the step between rows. Each screen starts buttony at 0
	/// and adds this before drawing a button, so rows sit at y=60, 120, 180 and so on.
	/// </summary>
	float buttonHeight = 60f;
	Vector2 scrollPosition; // the state of the scroll view
	/// <summary>
	/// numroomsavailable counts listed rooms with fewer than 10 players. numrooms counts all listed
	/// rooms and bounds the loop and scroll height in showguiViewGames.
	/// </summary>
	int numroomsavailable;
	int numrooms;
	
	//admob stuff
	private bool paused = false;
	/// <summary>
	/// True while an interstitial is showing, so OnApplicationFocus does not treat that focus loss
	/// as a pause.
	/// </summary>
	private bool showingAd = false;
	/// <summary>
	/// Blocks a second purchase request while one is open and, like showingAd, stops a focus loss
	/// from pausing the menu.
	/// </summary>
	private bool showingPurchase = false;
	private bool showingGoogle = false;
	
	
	//room name, player count and max players per room
	string[,] arooms;
	
	//dictionary
	private static Dictionary<string, int> jm;
	
	
	// Use this for initialization
	void Start () {
		dd (">>>>> mainmenu.start");
		bootUp();
	}
	
	/// <summary>
	/// Sets state to "boot", which OnApplicationFocus ignores, and starts polling for boot
	/// completion.
	/// </summary>
	void bootUp(){
		dd ("mainmenu.bootUp...");
		state = "boot";
		
		StartCoroutine("waitForBoot");
	}
	/// <summary>
	/// Checks once per run. If boot is not done it yields WaitForSeconds(0), which resumes next
	/// frame, then starts a fresh copy of itself by name. The check therefore repeats every frame
	/// until bootsequence equals 1.
	/// </summary>
	IEnumerator waitForBoot(){
		dd ("mainmenu.waitforBoot...");
		if(aa.instance.bootsequence == 1){
			bootUpComplete();
		}else{
			yield return new WaitForSeconds(0f);
        	StartCoroutine("waitForBoot");
		}
	}
	
	/// <summary>
	/// Setting gameLevel to "menu" here is what lets OnApplicationPause and OnApplicationFocus act
	/// from now on.
	/// </summary>
	void bootUpComplete(){
		dd("mainmenu.bootUpComplete...");
		aa.instance.gameLevel = "menu";
		state = "init";
		
		initGeneralSettings();
		StartCoroutine("tryConnectToPhoton");
		showMainMenu();
	}
	void initGeneralSettings(){
		dd("mainmenu.initGeneralSettings...");
		// Fixed capacity of 100 rows by 3 columns: name, player count and max players; getRooms
		// writes one row per listed room. Row 0 gets placeholder text, which getRooms overwrites
		// once at least one room is listed.
		arooms = new string[100,3];
		arooms[0,0] = "room1";
		arooms[0,1] = "2 players";
		roomName = "Game-"+aa.instance.randString(4);
		
		AdManager.instance.setupAds();
		AdManager.instance.showBannerAd();
	}
	
	/// <summary>
	/// While not connected it calls connectToPhoton, waits 3 seconds and starts a new copy of
	/// itself by name; loadLevel and exitGame end the loop with StopCoroutine. Once connected it
	/// fills the room list and stops.
	/// </summary>
	IEnumerator tryConnectToPhoton(){
		dd ("mainmenu.tryConnectToPhoton...");
		if(!PhotonNetwork.connected){
			connectToPhoton();
			yield return new WaitForSeconds(3f);
        	StartCoroutine("tryConnectToPhoton");
		}else{
			dd("tryConnectToPhoton, connected = true");
			getRooms();
		}
		
	}
	
	void connectToPhoton(){
		// Same guard as Update: no new connect attempt while a level is loading, the game is
		// exiting or the menu is paused.
		if(state == "loading level" || state == "exit" || state == "paused")return;
		connectTrys ++;
		if(!PhotonNetwork.connected){
			dd ("connectToPhoton. trying to connect to photon...");
			dd("================== PHOTON CONNECT TRY =========");	
			// Photon receives gameName and gameVersion joined by a hyphen; gameName "x" with
			// gameVersion "2" gives "x-2".
			PhotonNetwork.ConnectUsingSettings(aa.instance.gameName+"-"+aa.instance.gameVersion);
		}
	}
	
	void showMainMenu(){
		dd("mainmenu.showmainmenu");
		state = "main menu";
	}
	
	
	// Update is called once per frame
	void Update () {
		//if isload, return
		if(state == "loading level" || state == "exit" || state == "paused")return;
		
		if(Input.GetKeyUp(KeyCode.Escape)) { pressEscape(); }  
	}
	
	/// <summary>
	/// Runs for every GUI event. The skin is set even when state is "none". "select mission" and
	/// any state not listed draw nothing.
	/// </summary>
	void OnGUI() {
		GUI.skin = aa.instance.customSkin; 
		if(state == "none")return;
		
		switch(state) {
			case "main menu":
				showguiStartMenu();
				break;
			
			case "select game":
				showguiSelectGame();
				break;
			
			case "select mission":
				break;
			
			case "select map":
				showguiSelectMap();
				break;
			
			case "select model":
				showguiselectModel();
				break;
				
			case "connecting":
				showguiConnecting();
				break;
			
			case "multiplayer options":
				showguiMultiplayerOptions();
				break;
			
			case "view games":
				showguiViewGames();
				break;
			case "create game":
				showguiCreateNewGame();
				break;
			
			case "loading level":
				showguiLoadingLevel();
				break;
			case "exit":
				showguiExit();
				break;
			case "paused":
				showguiPause();
				break;
			case "shop":
				showguiShop();
				break;
			case "purchasing":
				showguiPurchasing();
				break;
		}
		
		
	}//end oongui
	
	//-------------------------- MAIN MENU
	void showguiStartMenu() {
		// The Multi Player row appears only while connected, so Shop and the sign-in button move
		// up a row when offline. Shop sits at y=120 instead of 180.
		GUI.Box (new Rect (10, 10, 200, 120), "Main Menu");
		float buttony = 0f;
			
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Single Player")) {
			selectSinglePlayer();
		}
		
		if(PhotonNetwork.connected) {
			buttony += buttonHeight;		
			if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Multi Player")) {
				state = "multiplayer options";
			}
		}
		
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Shop")) {
			state = "shop";
		}
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Google Sign In")) {
			showingGoogle = true;
			GoogleManager.instance.authenticate();
		}
		
	}//END showguiStartMenu
	
	
	
	void showguiShop(){
		GUI.Box (new Rect (10, 10, 200, 120), "Shop Menu");
		
		float buttony = 0f;	
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Purchase Test Consumable")) {
			// State changes to "purchasing" before the request so the next GUI pass shows the wait
			// screen. The success and fail callbacks set it back to "shop".
			state = "purchasing";
			purchase_test1000zcoins();
		}
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Inventory?")) {
			OpenIABManager.instance.queryInventory();
		}
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "<< Back")) {
			state = "main menu";
		}
		
	}//end function
	void showguiPurchasing(){
		GUI.Box (new Rect (10, 10, 200, 120), "Main Menu");
		GUI.Label (new Rect (10, 30, 100, buttonHeight), "Purchasing...");
		
	}
	
	
	//-------------------------- LOADING LEVEL
	void showguiLoadingLevel() {
		GUI.Box (new Rect (10, 10, 200, 120), "Main Menu");
		GUI.Label (new Rect (10, 30, 100, buttonHeight), "Loading Level "+aa.instance.selectedMap);
		
	}//END showguiLoadingLevel
	
	//-------------------------- EXIT
	void showguiExit() {
		GUI.Box (new Rect (10, 10, 200, 120), "Main Menu");
		GUI.Label (new Rect (10, 30, 100, buttonHeight), "Exit game...");
		
	}//END showguiExit
	
	
	//-------------------------- PAUSE
	//shows when app goes into the background
	void showguiPause() {
		// Continue restores the saved screen; Exit Game goes through an interstitial before
		// quitting.
		float buttony = 0f;
		buttony += buttonHeight;	
		GUI.Box (new Rect (10, 10, 200, 120), "PAUSE");
		if(GUI.Button(new Rect(20,buttony,180,buttonHeight),"Continue")){
			continueFromPause();
		}
		
		buttony += buttonHeight;	
		if(GUI.Button(new Rect(20,buttony,180,buttonHeight),"Exit Game")){
			exitGame();
		}
		
	}//END showguiPause
	
	/// <summary>
	/// Logs a snapshot of Photon connection flags.
	/// </summary>
	void checknetwork(){
		print ("======== network ==============");
		dd("offlineMode="+PhotonNetwork.offlineMode);
		dd("connectedandready="+PhotonNetwork.connectedAndReady);
		dd("inRoom="+PhotonNetwork.inRoom);
		dd("isMasterClient="+PhotonNetwork.isMasterClient);
		dd("isMessageQueueRunning"+PhotonNetwork.isMessageQueueRunning);
		dd("countOfPlayers"+PhotonNetwork.countOfPlayers);
	}
	//-------------------------- MULTIPLAYER OPTIONS
	void showguiMultiplayerOptions() {
		float buttony = 0f;
		
		buttony += buttonHeight;	
		GUI.Box (new Rect (10, 10, 200, 120), "Multiplayer Options");	
		// Refreshes the room list before switching so the list shows current player counts.
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "View active games")) {
			getRooms();
			state = "view games";
		}
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Join random game")) {
			// Only records the intent and moves to map selection; this method makes no Photon
			// call.
			joinRandomGame();
		}
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Create new game")) {
			state = "create game";
		}
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "<< Back")) {
			state = "main menu";
		}
		
	}
	
	
	
	void showguiConnecting() {
		GUI.Box (new Rect (10, 10, 200, 120), "Connecting...");
	}
	
	void showguiViewGames(){
		
		GUI.Box (new Rect (10, 10, 400, 400), "Select a game");
		
		// The content height is numrooms times 200, one 200-pixel button per room. For example, 3
		// rooms give 600 pixels inside a 300-pixel viewport, so the list scrolls. Passing
		// GUIStyle.none for both scrollbars means no bar is drawn.
		scrollPosition = GUI.BeginScrollView (new Rect (20,20,300,300), scrollPosition, new Rect (25, 25, 300, numrooms * 200f),GUIStyle.none, GUIStyle.none);
		int i = 0;
		int rw = 300;	//button width
		float rh = 200f;	//button height
		
		for(i = 0; i < numrooms;i++){
			// Column 1 holds the player count as text written by getRooms. A room with 10 or more
			// players gets a FULL button whose click is ignored.
			int numplayers = int.Parse(arooms[i,1]);
			GUI.color = Color.white;
			if(numplayers < 10){
				if (GUI.Button (new Rect (0, 20 + (i * rh),rw,rh), arooms[i,0]+"\n"+arooms[i,1]+"/10 players")){
					//connect to the room
					joinActiveGame(arooms[i,0]);
				}
			}else{
				GUI.Button (new Rect (0, 20 + (i * rh),rw,rh), arooms[i,0]+" 10/10 FULL!");
			}
			
		}
		GUI.EndScrollView();
				
		if (GUI.Button (new Rect (20, 300, 180, buttonHeight), "<< Back")) {
			state = "multiplayer options";
		}
		
	}//END showguiViewGames
	
	
	
	/// <summary>
	/// Copies Photon's current room list into arooms from row 0. Rows past the new count keep their
	/// old text, but numrooms hides them. Column 2 is always set to "10".
	/// </summary>
	void getRooms(){
		dd("mainmenu.getRooms...");
		if(state == "loading level" || state == "exit" || state == "paused")return;
		
		int currentRoom = 0;
		numroomsavailable = 0;
		
		foreach(RoomInfo game in PhotonNetwork.GetRoomList()){
			dd("room="+game.name);
			arooms[currentRoom,0] = game.name;
			arooms[currentRoom,1] = game.playerCount.ToString();
			arooms[currentRoom,2] = "10";
			currentRoom++;
			// A room counts as available below 10 players, the same limit showguiViewGames uses.
			if(game.playerCount<10){
				numroomsavailable ++;
			}
		}//end foreach
		numrooms = currentRoom;
		if(numroomsavailable>0){
			dd("Found "+numroomsavailable+" rooms available...");
		}else{
			dd("No active rooms...");
		}
				
	}//END getRooms
	
	
	
	
	
	
	//-------------------------- SELECT MAP
	void showguiSelectMap() {
		float buttony = 0f;
		GUI.Box (new Rect (10, 10, 200, 120), "Select Map");
		
		// Unlike the other screens, the map and model buttons start at y=0. Each passes a numeric
		// id: 1 for the first button and 2 for the second.
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Siberia")) {
			selectMap(1);
		}
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Afghanistan")) {
			selectMap(2);
		}
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "<< Back")) {
			state = "main menu";
		}
		
		
	}//END showguiSelectMap
	
	
	
	void showguiselectModel() {
		float buttony = 0f;
		GUI.Box (new Rect (10, 10, 200, 120), "Select Model");
		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Challenger 2")) {
			selectModel(1);
		}
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "Type 99")) {
			selectModel(2);
		}
		
		buttony += buttonHeight;		
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "<< Back")) {
			state = "select map";
		}
		
		
	}//END showguiselectModel
	
	//-------------------------- CREATE GAME
	void showguiCreateNewGame(){
		float buttony = 0f;
		GUI.Box (new Rect (10, 10, 200, 120), "Create a new game");
		// The TextField caps the name at 50 characters; OK copies it into
		// aa.instance.photonRoomName through createNewGame.
		roomName = GUI.TextField(new Rect(20, 20, 300, buttonHeight), roomName, 50);
		if (GUI.Button(new Rect(320, 20, 40, buttonHeight), "OK")) {
			createNewGame();
		}
		// Back sits 80 pixels down, clear of the 60-high text field at y=20.
		buttony+= buttonHeight+20;
		if (GUI.Button (new Rect (20, buttony, 180, buttonHeight), "<< Back")) {
			state = "multiplayer options";
		}
		
	}
	
	/// <summary>
	/// Single player still goes through map and then model selection before loading.
	/// </summary>
	void selectSinglePlayer(){
		dd("selectSinglePlayer");
		aa.instance.gameMode = "SinglePlayer";
		aa.instance.photonIntent = "offline";	//turns off calling for photon connections to check, saving loads of reqs for api
		
		state = "select map";
		
	}//end function
	
	
	void selectMultiPlayer(){
		dd("selectSinglePlayer");
		aa.instance.gameMode = "MultiPlayer";
		state = "multiplayer options";
		
	}
	/// <summary>
	/// Each multiplayer choice sets gameMode, photonIntent and, where needed, photonRoomName, then
	/// enters the same map-then-model flow.
	/// </summary>
	void joinRandomGame(){
		aa.instance.gameMode = "MultiPlayer";
		aa.instance.photonIntent = "join random";
		
		state = "select map";
	}
	void createNewGame(){
		aa.instance.gameMode = "MultiPlayer";
		aa.instance.photonRoomName = roomName;
		aa.instance.photonIntent = "create room";
		state = "select map";
	}//END createNewGame
	
	
	void joinActiveGame(string thegame){
		dd("mainMenu.joinactivegame="+thegame);
		roomName = thegame;
		aa.instance.gameMode = "MultiPlayer";
		aa.instance.photonRoomName = roomName;
		aa.instance.photonIntent = "join room";
		
		state = "select map";
	}
	void selectMap( int theMap ){
		dd("mainmenu menu selectMap()");
		aa.instance.selectedMap = theMap;
		state = "select model";
	}
	void showguiSelectGame(){
		dd("mainmenu menu showguiSelectGame()");
		state = "select map";
	}
	/// <summary>
	/// The model is the last choice, so storing its id immediately starts loadLevel.
	/// </summary>
	void selectModel( int theModel ){
		dd("mainmenu menu selectTModel = "+theModel);
		aa.instance.selectedModel = theModel;
		loadLevel();
	}
	
	
	//---------PURCHASE STUFF
	void purchase_test1000zcoins(){
		dd("mainMenu.purchaseTest()");
		
		// The "mainmenu" argument goes to OpenIABManager along with the product id. The flag stays
		// set until a success or fail callback clears it.
		if(!showingPurchase){
			showingPurchase = true;
			OpenIABManager.instance.purchase("test1000zcoins", "mainmenu");
		}
	}
	public void successPurchase_test1000zcoins(string msg){
		dd("mainMenu.successPurchase_test1000zcoins..msg="+msg);
		showingPurchase = false;	
		state = "shop";	
	}
	public void failPurchase_test1000zcoins(string msg){
		dd("mainMenu.failPurchase_test1000zcoins..msg="+msg);	
		showingPurchase = false;
		state = "shop";
	}
	void purchase_testpinkhat(){
		dd("mainMenu.purchasetestpinkhat()");
		
		if(!showingPurchase){
			showingPurchase = true;
			OpenIABManager.instance.purchase("testpinkhat", "mainmenu");
		}
	}
	public void successPurchase_testpinkhat(string msg){
		dd("mainMenu.successPurchase_testpinkhat..msg="+msg);
		showingPurchase = false;	
		state = "shop";	
	}
	public void failPurchase_testpinkhat(string msg){
		dd("mainMenu.failPurchase_testpinkhat..msg="+msg);	
		showingPurchase = false;
		state = "shop";
	}
	
	
	/// <summary>
	/// Refreshes the room list when the lobby is joined.
	/// </summary>
	void OnJoinedLobby() {
		dd("mainmenu OnJoinedLobby() Server="+PhotonNetwork.ServerAddress);
		print(PhotonNetwork.NetworkStatisticsToString());
		getRooms();
	}
	
	
	
	/// <summary>
	/// Setting "loading level" first makes Update, connectToPhoton, getRooms and
	/// OnDisconnectedFromPhoton stand down. The connect loop is then stopped, and loading continues
	/// in OnAdComplete_mainmenuLoadLevel once the interstitial ends.
	/// </summary>
	void loadLevel(){
		state = "loading level";
		StopCoroutine("tryConnectToPhoton");
		
		showingAd = true;
		AdManager.instance.showInterAd("mainmenuLoadLevel", "ChartBoost");
	}//END LOAD LEVEL
	
	/// <summary>
	/// When connected, the scene change waits for disconnectFromPhoton to see the disconnect; when
	/// not connected it loads at once.
	/// </summary>
	public void OnAdComplete_mainmenuLoadLevel () {
		dd ("mainmenu. OnAdComplete_mainmenuLoadLevel");
		showingAd = false;
		if(PhotonNetwork.connected){
			PhotonNetwork.Disconnect();		
			StartCoroutine("disconnectFromPhoton");
		}else{
			loadLevelFinal();
		}
	}//end function
	
	/// <summary>
	/// Polls roughly every 0.01 s. If the 51st consecutive poll still finds a connection, it loads
	/// anyway. Each wait lasts at least one frame, so at 60 fps that is near a second.
	/// </summary>
	IEnumerator disconnectFromPhoton(){
		dd ("Coroutine.disconnectFromPhoton..."+disconnectTrys);
		
		
		if(!PhotonNetwork.connected){
			disconnectTrys = 0;
			photonDisconnected();
		}else{
			disconnectTrys ++;
			if(disconnectTrys>50){
				photonDisconnected();
			}else{
				yield return new WaitForSeconds(0.01f);
        		StartCoroutine("disconnectFromPhoton");
			}		
		}	
	}//END disconnectFromPhoton
	
	/// <summary>
	/// Resets the counter and stops any queued poll by name, so no later poll calls loadLevelFinal
	/// again.
	/// </summary>
	void photonDisconnected(){
		dd("photonDisconnected()...");
		disconnectTrys = 0;
		StopCoroutine("disconnectFromPhoton");
		loadLevelFinal();
	}//end function
	
	/// <summary>
	/// Reconnects only for a multiplayer session still in the menu; a disconnect during "loading
	/// level" comes from OnAdComplete_mainmenuLoadLevel and is left alone.
	/// </summary>
	void OnDisconnectedFromPhoton() {
		dd("mainMenu.OnDisconnectedFromPhoton()...");
		
		
		
		//if loading level, return
		if(state == "loading level"){
			//do nothing
		}else{
			if(aa.instance.gameMode == "MultiPlayer"){
				state = "main menu";
				StartCoroutine("tryConnectToPhoton");
			}
			
		}
		
	}//END OnDisconnectedFromPhoton
	
	void loadLevelFinal(){
		
		dd("============ End Main Menu, selection:");
		dd("photonRoomName.."+aa.instance.gameName+"-"+aa.instance.gameVersion);
		dd("gameMode........"+aa.instance.gameMode);
		dd("photonIntent...."+aa.instance.photonIntent);
		dd("Room Name......."+aa.instance.photonRoomName);
		dd("map............."+aa.instance.selectedMap);
		dd("model..........."+aa.instance.selectedModel);
		dd("============ End Main Menu --->LOAD GAME");
		// Loads the scene named "main"; the choices reach it through the aa.instance fields logged
		// above.
		Application.LoadLevel("main");
	}//end function
	
	/// <summary>
	/// Escape only logs here.
	/// </summary>
	void pressEscape(){
		dd("mainmenu ESCAPE");
		
		
	}//end function
	
	/// <summary>
	/// Works like loadLevel: state "exit" stops Update and further connects, then
	/// OnAdComplete_mainmenuExit quits after the interstitial.
	/// </summary>
	void exitGame(){
		dd("mainmenu ESCAPE");
		state = "exit";		
		
		
		StopCoroutine("tryConnectToPhoton");
		showingAd = true;
		AdManager.instance.showInterAd("mainmenuExit", "ChartBoost");
	}//end function
	
	public void OnAdComplete_mainmenuExit () {
		showingAd = false;
		dd ("mainmenu. OnAdComplete_mainmenuExit");
		quit();
	}
	void quit(){
		dd("");
		
		Application.Quit();
		
	}//end function
	/// <summary>
	/// If the saved screen was itself "paused", it falls back to the main menu so Continue cannot
	/// land back on the pause screen.
	/// </summary>
	void continueFromPause(){
		dd("continueAfterPause(), lastState="+laststate);
		
		paused = false;
		if(laststate == "paused"){
			state = "main menu";
		}else{
			state = laststate;
		}
		
		
	}//end function
	
	//triggered from ad manager bacause pausing doesnt work with admob ads showing
	public void OnApplicationPause(bool pauseStatus){
		// Acts only while aa.instance.gameLevel is "menu". The paused flag stops a second pause
		// from overwriting laststate with "paused". On resume it only clears the flag, and the
		// pause screen stays until Continue is pressed.
		if(aa.instance.gameLevel != "menu")return;
		
		dd("mainMenu.OnApplicationPause="+pauseStatus);

			if(pauseStatus) {
				//if no game started, do nothing
				
				if(!paused){
					paused = true;
					laststate = state;
					state = "paused";	
				}
				
			}else{
				//if no game started, show game options
				
				paused = false;
			}
	}
	
	/// <summary>
	/// A focus loss in the menu becomes a pause unless the on-screen keyboard, an ad or a purchase
	/// is showing, or boot has not finished. Regaining focus does nothing here.
	/// </summary>
	public void OnApplicationFocus(bool focused){
		
		
		if(aa.instance.gameLevel != "menu"){
			dd("APPLICATION FOCUS ="+focused+" from gameLevel="+aa.instance.gameLevel);
			return;
		}
		
		
			//not in game level, web auth, net connect, checkfocus
			
			
		dd("mainMenu.OnApplicationFocus="+focused);
			
			if(!focused){//PAUSED
				
				//keyboard is displayed, do nothing
				if(TouchScreenKeyboard.visible){
					return;
				}
				
				if(showingAd){
					return;
				}
				
				if(showingPurchase){
					return;
				}
				
				if(state=="init"){
					return;
				}
				if(state=="boot"){
					return;
				}
								
								
				//is in menu, auth from web
				if(!paused){
					OnApplicationPause(true);
				}
			}
				
	}//END OnApplicationFocus
	public void successSignInGoogle(){
		dd ("mainMenu.successSignInGoogle");
		
	}
	public void failSignInGoogle(string msg){
		dd ("mainMenu.failSignInGoogle ="+msg);
	}
	/// <summary>
	/// Every log in this class goes through here.
	/// </summary>
	void dd(string msg){
		Debug.Log(msg);
	}


}//END CLASS
