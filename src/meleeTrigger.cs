/*
 * Deals melee damage when this trigger touches another collider during the local player's melee
 * attack. OnTriggerEnter drops colliders under the same root and hand or vehicle parts. meleeHit
 * then fetches LocalPlayerMove from GameManager.instance.player once and checks its meleeAttack
 * flag and a half-second cooldown. If both pass, it plays a sound and calls DamageMan.instance.hit
 * with an amount picked by the target's tag and this object's name.
 */
using UnityEngine;

public class meleeTrigger : MonoBehaviour
{
	/// <summary>
	/// Filled on the first meleeHit and reused afterwards.
	/// </summary>
	LocalPlayerMove lmove;
	/// <summary>
	/// Time before which further hits are ignored; each accepted hit sets it to Time.time plus
	/// hitdelay.
	/// </summary>
	float hitdelaycount;
	float hitdelay = 0.5f;
	
	void Start(){
		print("LMOVE on "+gameObject.name+" is "+lmove);
	}
	
	void OnTriggerEnter(Collider cc){
		
		// Skips anything in the same hierarchy, such as the wielder's own colliders.
		if(cc.transform.root == transform.root)return;
		
		//do not detect the hand elements themselves
		if(cc.gameObject.name == "rightHandTrigger" || cc.gameObject.name == "leftHandTrigger" || cc.gameObject.name.StartsWith("hand") || cc.gameObject.name.StartsWith("vehicle")){
			return;
		}
		
		
		meleeHit(cc);
		
		
		
	}//END OnTriggerEnter
	
	void meleeHit(Collider cc){
		
		if(!GameManager.instance.player || GameManager.instance.player==null)return;
		
		if(!lmove){
			lmove = GameManager.instance.player.GetComponent<LocalPlayerMove>();
		}
		
		if(lmove.meleeAttack){
			// Example: a hit at t=10.0 sets 10.5, so a contact at 10.3 is dropped.
			if(Time.time > hitdelaycount){
				hitdelaycount = Time.time + hitdelay;
				print(PlayerManager.instance.player.name+" "+gameObject.name+" hit object "+cc.gameObject.name+", tag="+cc.gameObject.tag+" and is meleeattack ");
				SoundManager.instance.playSound("meleeHit", transform.position, 1, 1, false);
				
				// Players take 305 from a rollingpin, 240 from a machete and 180 otherwise;
				// zombies take 405, 340 and 250. Names are matched with Contains, so rollingpin
				// wins if a name contains both.
				if(cc.gameObject.tag == "Player"){
					if(gameObject.name.Contains("rollingpin")){
						DamageMan.instance.hit("meleeHit", gameObject.name, 305, transform.position , PhotonNetwork.player.ID ,"player", cc.gameObject, transform.position, Vector3.zero, 0);
					}else if(gameObject.name.Contains("machete")){
						DamageMan.instance.hit("meleeHit", gameObject.name, 240, transform.position , PhotonNetwork.player.ID ,"player", cc.gameObject, transform.position, Vector3.zero, 0);
						
					}else{
						DamageMan.instance.hit("meleeHit", gameObject.name, 180, transform.position , PhotonNetwork.player.ID ,"player", cc.gameObject, transform.position, Vector3.zero, 0);
					}
				
				}
				
				if(cc.gameObject.tag == "zombie"){
					if(gameObject.name.Contains("rollingpin")){
						DamageMan.instance.hit("meleeHit", gameObject.name, 405, transform.position , PhotonNetwork.player.ID ,"player", cc.gameObject, transform.position, Vector3.zero, 0);
					}else if(gameObject.name.Contains("machete")){
						DamageMan.instance.hit("meleeHit", gameObject.name, 340, transform.position , PhotonNetwork.player.ID ,"player", cc.gameObject, transform.position, Vector3.zero, 0);
					}else{
						DamageMan.instance.hit("meleeHit", gameObject.name, 250, transform.position , PhotonNetwork.player.ID ,"player", cc.gameObject, transform.position, Vector3.zero, 0);
					}
				}
				
			}
		}//
		
	}
	
}
