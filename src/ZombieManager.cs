/*
 * Applies hits to zombies and pushes zombie ragdolls, finding each by object name. One static
 * instance is found or created on demand. A hit lowers the zombie's ZombieProps health. The first
 * hit that leaves it at or below zero sets its zombieNav state to dead and, on the attacker's
 * client, adds one to the saved zombie-kill count.
 */
using UnityEngine;

/// <summary>
/// Damage to zombies and pushes to zombie ragdolls.
/// </summary>
public class ZombieManager : MonoBehaviour {
	private static ZombieManager s_Instance = null;
	public static ZombieManager instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(ZombieManager)) as ZombieManager;
			}
			if(s_Instance == null) {
				GameObject obj = new GameObject("ZombieManager");
				s_Instance = obj.AddComponent(typeof(ZombieManager)) as ZombieManager;
				Debug.Log("Could not locate an ZombieManager object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	public void registerHit(string weaponType,string weaponModel,int power,int ownerID,string ownerType,string zombieName,float mag) {
		GameObject zombie=GameObject.Find(zombieName);
		ZombieProps props=zombie.GetComponent<ZombieProps>();
		zombieNav nav=zombie.GetComponent<zombieNav>();
		props.health-=power;
		dd("zombie "+zombieName+" hit by "+weaponModel+", health="+props.health);
		// Checking the state keeps later hits on a dead zombie from counting again.
		if(props.health<=0 && nav.state!="dead") {
			nav.state="dead";
			if(ownerID==PhotonNetwork.player.ID) {
				aa.instance.ppzkills++;
				aa.instance.savePlayerPrefs();
			}
		}
	}

	// Every part of the ragdoll is pushed away from the hit, harder for more power.
	public void hitRagDoll(string weaponType,string weaponModel,int power,Vector3 pos,string ragdollName) {
		GameObject ragdoll=GameObject.Find(ragdollName);
		foreach(Rigidbody rb in ragdoll.GetComponentsInChildren<Rigidbody>()) {
			// The force is the unit direction from the hit to each body, times power: from a hit
			// at (5, 0, 10), the head at (5, 1.5, 10) gets (0, power, 0).
			rb.AddForce((rb.transform.position-pos).normalized*power);
		}
	}

	void dd(string msg) {
		Debug.Log(msg);
	}
}
