/*
 * Tracks each player's health by ID. A player starts at maxHealth until the first hit. registerHit
 * sends the hit by RPC to all clients, and each client subtracts the power in rpc_registerHit.
 * Only the hit that takes health from above zero to zero or below counts: the victim's own client
 * asks RDMan for a ragdoll at the victim's place, and the attacker's client, when the attacker is
 * a player, adds one to its saved player-kill count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Players' health. A hit is registered on the attacker's client and sent to every client, which takes
/// the power off that player's health; the victim's own client lets a player with no health left die.
/// </summary>
public class PlayerManager : Photon.MonoBehaviour {
	public int maxHealth=1000;
	Dictionary<int,int> health=new Dictionary<int,int>();

	private static PlayerManager s_Instance = null;
	public static PlayerManager instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(PlayerManager)) as PlayerManager;
			}
			if(s_Instance == null) {
				GameObject obj = new GameObject("PlayerManager");
				s_Instance = obj.AddComponent(typeof(PlayerManager)) as PlayerManager;
				Debug.Log("Could not locate an PlayerManager object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	public GameObject player {
		get { return GameManager.instance.player; }
	}

	public int getHealth(int playerID) {
		// A player never hit reads as maxHealth, and no entry is stored for them.
		return health.ContainsKey(playerID) ? health[playerID] : maxHealth;
	}

	public void registerHit(string weaponType,string weaponModel,int power,int ownerID,string ownerType,int victimID,string victimType) {
		// A victim ID of 0 is dropped before any RPC is sent.
		if(victimID==0) {
			return;
		}
		photonView.RPC("rpc_registerHit",PhotonTargets.All,weaponType,weaponModel,power,ownerID,ownerType,victimID,victimType);
	}
	[RPC] void rpc_registerHit(string weaponType,string weaponModel,int power,int ownerID,string ownerType,int victimID,string victimType) {
		int before=getHealth(victimID);
		health[victimID]=before-power;
		dd("PlayerManager hit playerID"+victimID+" by "+ownerType+" "+ownerID+" with "+weaponModel+", health="+health[victimID]);
		// Example: at 100 health a hit of 150 leaves -50 and goes on. A later hit starts from -50,
		// so before is at or below zero and it returns, and each death is handled once.
		if(before<=0 || health[victimID]>0) {
			return;
		}
		// A victim's client only asks for the ragdoll and does not count the kill, even when it is
		// also the attacker.
		if(victimID==PhotonNetwork.player.ID) {
			GameObject victim=GameObject.Find("playerID"+victimID);
			RDMan.instance.requestRagdoll(victimID,victim.transform.position,victim.transform.rotation);
		} else if(ownerID==PhotonNetwork.player.ID && ownerType=="player") {
			aa.instance.pppkills++;
			aa.instance.savePlayerPrefs();
		}
	}

	void dd(string msg) {
		Debug.Log(msg);
	}
}
