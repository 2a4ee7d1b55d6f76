/*
 * Holds the game's global settings and the player's saved values in one object kept across level
 * loads. Start records the platform, then loads every public field starting with pp, except
 * ppinvs, from PlayerPrefs under that field's name, with a default of 0 or empty. It copies ppinv1
 * to ppinv16 into ppinvs and then sets bootsequence to 1. savePlayerPrefs writes the same fields
 * back, so a new pp field is saved without other changes. It also makes random names and items.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// The game's global state and the player's saved data, kept across levels. Every field named pp...
/// is loaded from PlayerPrefs under its own name in Start and written back by savePlayerPrefs.
/// </summary>
public class aa : MonoBehaviour {
	public int bootsequence=0;
	public string gameName="zombieisland";
	public string gameVersion="1.0";
	public string gameLevel=string.Empty;
	public string platform=string.Empty;
	public GUISkin customSkin;
	public int selectedMap;
	public int selectedModel;
	public string gameMode=string.Empty;
	public string photonIntent=string.Empty;
	public string photonRoomName=string.Empty;

	//saved data
	public int ppsessions,ppprizecounter,ppnoads,ppsens,ppnoclip,ppgraphicsQuality,ppzcoins,ppammo,ppfuel,ppzkills,pppkills;
	public string ppplayerName=string.Empty;
	public string ppinvHead=string.Empty,ppinvFace=string.Empty,ppinvTops=string.Empty,ppinvLegs=string.Empty,ppinvFeet=string.Empty,ppinvHand=string.Empty;
	public string ppinv1=string.Empty,ppinv2=string.Empty,ppinv3=string.Empty,ppinv4=string.Empty,ppinv5=string.Empty,ppinv6=string.Empty,ppinv7=string.Empty,ppinv8=string.Empty;
	public string ppinv9=string.Empty,ppinv10=string.Empty,ppinv11=string.Empty,ppinv12=string.Empty,ppinv13=string.Empty,ppinv14=string.Empty,ppinv15=string.Empty,ppinv16=string.Empty;
	/// <summary>
	/// Filled from ppinv1 to ppinv16 at load. It is not saved, because saving reads only the single
	/// fields.
	/// </summary>
	public string[] ppinvs=new string[16];

	//every item of the game: guns, melee weapons and clothing
	string[] items={"hand-guncarbine","hand-gunm24","hand-gunm24electrovibe","hand-gunm24nskull","hand-gunm24sweetleaf","hand-guncarbinemg","hand-gunautosniper",
		"hand-machete","hand-rollingpin","head-cap","head-helmet","face-mask","face-glasses","tops-jacket","tops-shirt","legs-jeans","legs-shorts","feet-boots","feet-sneakers"};

	private static aa s_Instance = null;
	public static aa instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(aa)) as aa;
			}
			if(s_Instance == null) {
				GameObject obj = new GameObject("aa");
				s_Instance = obj.AddComponent(typeof(aa)) as aa;
				Debug.Log("Could not locate an aa object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	void Awake() {
		// Keeps this object when a new level loads; Scenes.keptAa then finds it and does not
		// create a second one.
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		if(Application.platform==RuntimePlatform.Android) {
			platform="android";
		} else {
			platform=Application.platform.ToString();
		}
		// bootsequence becomes 1 only after the saved values are loaded.
		loadPlayerPrefs();
		bootsequence=1;
	}

	void loadPlayerPrefs() {
		foreach(FieldInfo f in prefFields()) {
			if(f.FieldType==typeof(int)) {
				f.SetValue(this,PlayerPrefs.GetInt(f.Name,0));
			} else {
				f.SetValue(this,PlayerPrefs.GetString(f.Name,string.Empty));
			}
		}
		for(int i=0;i<16;i++) {
			// The field is looked up by name, so index 0 gets ppinv1 and index 15 gets ppinv16.
			ppinvs[i]=(string)GetType().GetField("ppinv"+(i+1)).GetValue(this);
		}
		dd("aa.loadPlayerPrefs sessions="+ppsessions);
	}

	public void savePlayerPrefs() {
		foreach(FieldInfo f in prefFields()) {
			if(f.FieldType==typeof(int)) {
				PlayerPrefs.SetInt(f.Name,(int)f.GetValue(this));
			} else {
				PlayerPrefs.SetString(f.Name,(string)f.GetValue(this));
			}
		}
		PlayerPrefs.Save();
	}

	FieldInfo[] prefFields() {
		// Uses public fields whose names start with pp, leaving out the string array ppinvs. The
		// load and save loops treat int fields as ints and all others as strings.
		return System.Array.FindAll(GetType().GetFields(),f => f.Name.StartsWith("pp") && f.FieldType!=typeof(string[]));
	}

	public string randString(int n) {
		string chars="abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		string s=string.Empty;
		for(int i=0;i<n;i++) {
			// Random.Range with ints excludes the upper bound, so any of the 62 indices from 0 to
			// 61 can come up. getRandomGameName, for example, gives "Game-" plus 4 such
			// characters.
			s+=chars[Random.Range(0,chars.Length)];
		}
		return s;
	}

	public string getRandomGameName() {
		return "Game-"+randString(4);
	}

	public string getRandomInvItem() {
		// Any of the 19 items can be chosen, since the upper bound is excluded.
		return items[Random.Range(0,items.Length)];
	}

	public void setQuality(int q) {
		// Saves at once, so the chosen quality level is loaded again at the next start.
		ppgraphicsQuality=q;
		QualitySettings.SetQualityLevel(q);
		savePlayerPrefs();
	}

	public void gaScreen(string screenName) {
		dd("gaScreen "+screenName);
	}

	void dd(string msg) {
		Debug.Log(msg);
	}
}
