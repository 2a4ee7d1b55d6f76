/*
 * Turns a reported hit into effects, sounds and damage calls across the networked game. hit picks
 * a branch first by weapon type and then by the layer name of the struck object. It plays the
 * matching particle or decal effect locally, sends the same effect to every other client through a
 * Photon RPC, then hands the damage to PlayerManager or ZombieManager. Each rpc_ method reruns its
 * local counterpart on the receiving client, so a local call plus a PhotonTargets.Others RPC shows
 * an effect once on every client.
 */
using UnityEngine;

public class DamageMan : Photon.MonoBehaviour {
	/// <summary>
	/// Set in the scene; each is one shared emitter that is moved and replayed for every hit, so a
	/// new hit restarts it at the new spot.
	/// </summary>
	public ParticleSystem PSbloodSpurt;
	public ParticleSystem PSbloodSpurtZombie;
	public ParticleSystem PSterrainSpurtGrass;
	public ParticleSystem PSterrainSpurtRock;
	public ParticleSystem PSterrainSpurtRoad;
	public ParticleSystem PSbulletDebris;
	public ParticleSystem PSgunshotSmoke;
	/// <summary>
	/// Single decal objects that are moved rather than spawned, so only the latest grass mark and
	/// the latest bullet hole are visible.
	/// </summary>
	public GameObject decalTerrainGrass;
	public GameObject decalBulletHole;

	//**************************************************************************************
	public static DamageMan instance 									// INSTANCE
	{
		// Looks for a DamageMan already in the scene on first use, and only if none exists creates
		// a new object with the component; an instance created this way has none of the effect
		// fields assigned.
		get 
		{
			
			if( s_Instance == null )
			{
				s_Instance = (DamageMan)FindObjectOfType(typeof(DamageMan));
			}	
			if( s_Instance == null )
			{
				var obj = new GameObject( "DamageMan" );
				s_Instance = (DamageMan)obj.AddComponent(typeof(DamageMan));
				Debug.Log( "Could not locate an DamageMan object.  AManager was Generated Automaticly." );
			}
			return s_Instance;

		}
	}
	private static DamageMan s_Instance = null;
	
	/// <summary>
	/// weaponType is one of gun, zombie, playerpunch, meleeHit or carHit. An unmatched weapon type
	/// or layer does nothing beyond the first log line. victimGO must not be null, because its name
	/// is read immediately.
	/// </summary>
	public void hit(string weaponType,string weaponModel,int weaponPower,Vector3 pos,int ownerID,string ownerType,GameObject victimGO,Vector3 contactPoint,Vector3 hitnormal,float mag) {
		dd("DamageMan.hit from "+ownerType+" ID "+ownerID+" hit target "+victimGO.name+" with weaponType="+weaponType+" with power="+weaponPower);
		int victimID=0;	//could be a playerID or a zombie with no player...then victimID==0
		// The layer name of the struck object decides which inner case runs; for example, a bullet
		// hitting a collider on the terrain layer goes to the texture lookup.
		string lname=LayerMask.LayerToName(victimGO.layer);
		switch(weaponType) {
		case "gun":
			switch(lname) {
			case "player":
				// For a player victim, the PhotonView's ownerId is the victim's player ID that is
				// passed to registerHit.
				victimID=victimGO.GetComponent<PhotonView>().ownerId;
				dd("DamageMan.hit from "+ownerType+" ID "+ownerID+" hit player "+victimID+" with weaponType="+weaponType+" with power="+weaponPower);
				// Only the client whose own player ID equals ownerID, which is the shooter's
				// client, plays the blood, broadcasts it and registers the hit; on any other
				// client this case only logs.
				if(ownerID==PhotonNetwork.player.ID) {
					dd("DamageMan.hit - My attack (playerID"+ownerID+" just hit playerID "+victimID);
					showBloodSpurt(contactPoint);
					photonView.RPC("rpc_showBloodSpurt",PhotonTargets.Others, contactPoint);
					PlayerManager.instance.registerHit(weaponType,weaponModel,weaponPower,ownerID,ownerType,victimID,"player");
				}
				break;
			case "vehicledriver":
				dd("vehciledriver="+victimGO);
				//victim is a vehicle driver so may need to do damge to the driver...
				// The car is found by its root object's name, and the damage goes to that car's
				// driver as a "player" victim.
				int cnum=VehicleMan.instance.getCarNumber(victimGO.transform.root.gameObject.name);
				dd("carnumber="+cnum);
				// victimID becomes the ID of whoever drives car cnum, and the hit is registered
				// against that player under the same shooter-only rule as a direct player hit.
				victimID=VehicleMan.instance.getPlayerIDdriver(cnum);
				dd("pdiDriuver="+victimID);
					dd("DamageMan.hit from "+ownerType+" ID "+ownerID+" hit player "+victimID+" with weaponType="+weaponType+" with power="+weaponPower);
					if(ownerID==PhotonNetwork.player.ID) {
						dd("DamageMan.hit - My attack (playerID"+ownerID+" just hit playerID "+victimID);
						showBloodSpurt(contactPoint);
						photonView.RPC("rpc_showBloodSpurt",PhotonTargets.Others, contactPoint);
						PlayerManager.instance.registerHit(weaponType,weaponModel,weaponPower,ownerID,ownerType,victimID,"player");
					}
				break;
			case "playercarcollider":
				// This collider sits on a child object, so its parent is taken as the victim
				// because the parent carries the PhotonView.
				victimGO=victimGO.transform.parent.gameObject;
				victimID=victimGO.GetComponent<PhotonView>().ownerId;
				dd("DamageMan.hit from "+ownerType+" ID "+ownerID+" hit player "+victimID+" with weaponType="+weaponType+" with power="+weaponPower);
				if(ownerID==PhotonNetwork.player.ID) {
					dd("DamageMan.hit - My attack (playerID"+ownerID+" just hit playerID "+victimID);
					showBloodSpurt(contactPoint);
					photonView.RPC("rpc_showBloodSpurt",PhotonTargets.Others, contactPoint);
					PlayerManager.instance.registerHit(weaponType,weaponModel,weaponPower,ownerID,ownerType,victimID,"player");
				}
				break;
			case "xxx":
				dd("hit ship..");
				if(PhotonNetwork.isMasterClient) {
					dd("master hit ship..");
					if(victimGO.tag=="shipNetwork") {
						dd("tag=shipnetwork..");
					} else {
						dd("tag="+victimGO.tag);
					}
				}
				break;
			case "terrain":
				// The texture name under the contact point picks the effect: grassOp and
				// grassDarkOp give grass spray plus a decal, rocknew gives rock spray, and
				// ConcreteSand gives road spray; any other texture shows nothing.
				string tex=GetTerrainTexture.instance.textureAtPoint(contactPoint);
				dd("hit texture on terrain="+tex);
				if(tex=="grassOp"||tex=="grassDarkOp") {			//hit terrain grass 
					showTerrainSpurtGrass(contactPoint);
					photonView.RPC("rpc_showTerrainSpurtGrass",PhotonTargets.Others, contactPoint);
				} else if(tex=="rocknew") {												//hit terrain rock
					showTerrainSpurtRock(contactPoint);
					photonView.RPC("rpc_showTerrainSpurtRock",PhotonTargets.Others, contactPoint);
				} else if(tex=="ConcreteSand") {										//hit terrain road
					showTerrainSpurtRoad(contactPoint);
					photonView.RPC("rpc_showTerrainSpurtRoad",PhotonTargets.Others, contactPoint);
				}
				break;
			case "staticobjects":
				//victim is a gameobject	
				dd("bullet hit object="+victimGO.name+"="+victimGO.tag);
				// Only these tags get debris and a bullet hole; a static object with any other tag
				// shows no effect.
				if(victimGO.tag=="prop-wood"||victimGO.tag=="house-wood"||victimGO.tag=="prop-metal"||victimGO.tag=="prop-rock"||victimGO.tag=="house-brick"||victimGO.tag=="car"||victimGO.tag=="road") {
					showBulletDebris(contactPoint,hitnormal);
					photonView.RPC("rpc_showBulletDebris",PhotonTargets.Others,contactPoint,hitnormal);
				}
				break;
			case "vehicles":
				//victim is a gameobject	
				dd("bullet hit object="+victimGO.name+"="+victimGO.tag);
				// Anything on the vehicles layer gets debris whatever its tag.
				showBulletDebris(contactPoint,hitnormal);
				photonView.RPC("rpc_showBulletDebris",PhotonTargets.Others,contactPoint,hitnormal);
				break;
			case "zombie":
				//victim is a gameobject	
				dd("zombie "+victimGO.name+" go hit by playerID"+PhotonNetwork.player.ID);
				Vector3 bp=victimGO.GetComponent<ZombieProps>().bloodSplatPoint.position;
				showBloodSpurtZombie(contactPoint);
				photonView.RPC("rpc_showBloodSpurtZombie",PhotonTargets.Others,contactPoint);
				photonView.RPC("rpc_playSound",PhotonTargets.Others,"punchLeft",contactPoint);
				// For zombies the damage depends on the weapon model, not on the passed
				// weaponPower. A hand-gunautosniper sends 1005, a hand-carbine 405, and a
				// hand-gunm24 or any unknown model 505.
				switch(weaponModel) {
				case "hand-carbine":
					weaponPower=405;		//amount of damage for gun 
					break;
				case "hand-gunm24":
					weaponPower=505;		//amount of damage for gun 
					break;
				case "hand-gunautosniper":
					weaponPower=1005;		//amount of damage for gun 
					break;
				default:
					weaponPower=505;
					break;
				}
				ZombieManager.instance.registerHit(weaponType,weaponModel,weaponPower,ownerID,ownerType,victimGO.name,mag);
				break;
			case "zombieRD":
				//victim is a gameobject	
				dd("zombieRD "+victimGO.name+" go hit by playerID"+PhotonNetwork.player.ID);
				showBloodSpurtZombie(contactPoint);
				photonView.RPC("rpc_showBloodSpurtZombie",PhotonTargets.Others,contactPoint);
				photonView.RPC("rpc_playSound",PhotonTargets.Others,"punchLeft",contactPoint);
				// The ragdoll is named to ZombieManager by its root object's name, and the passed
				// weaponPower goes through unchanged.
				string ragdol=victimGO.transform.root.gameObject.name;
				ZombieManager.instance.hitRagDoll(weaponType,weaponModel,weaponPower,contactPoint,ragdol);
				break;
			}
			break;
		case "zombie":			//hit by zombie
			switch(lname) {
			case "player":
				// A zombie attack has no owner check, so whichever client runs this shows the
				// blood and registers the hit; the hit sound plays on this client only.
				victimID=victimGO.GetComponent<PhotonView>().ownerId;
				SoundManager.instance.playSound ("zombieHit",contactPoint,UnityEngine.Random.Range(0.8f,1.2f),1,false,null);
				showBloodSpurt(contactPoint);												//zombie hit player !!!
				PlayerManager.instance.registerHit(weaponType,weaponModel,weaponPower,ownerID,ownerType,victimID,"player");
				photonView.RPC("rpc_showBloodSpurt",PhotonTargets.Others, contactPoint);
				break;
			}
			break;
		case "playerpunch":
			switch(lname) {
			case "player":
				victimID=victimGO.GetComponent<PhotonView>().ownerId;
				dd("victim of player punch="+victimID+" my ID="+PhotonNetwork.player.ID);
				dd("DamageMan.hit from "+ownerType+" ID "+ownerID+" hit player "+victimID+" with weaponType="+weaponType+" with power="+weaponPower);
				showBloodSpurt(contactPoint);
				photonView.RPC("rpc_showBloodSpurt",PhotonTargets.Others, contactPoint);
				// A punch sound name is sent only for these two models, and only to the other
				// clients.
				if(weaponModel=="punchLeft") {
					photonView.RPC("rpc_playSound",PhotonTargets.Others,"punchLeft",contactPoint);
				}
				if(weaponModel=="punchRight") {
					photonView.RPC("rpc_playSound",PhotonTargets.Others,"punchRight",contactPoint);
				}
				// Any client that runs this broadcasts the blood, but only the punching player's
				// client registers the damage.
				if(ownerID==PhotonNetwork.player.ID) {											//player punched player !!!	
					PlayerManager.instance.registerHit(weaponType,weaponModel,weaponPower,ownerID,ownerType,victimID,"player");
				}
				break;
			case "zombie":	
				//victim is a zombie	
				dd("zombie "+victimGO.name+" go hit by playerID"+PhotonNetwork.player.ID);
				// Zombie blood appears at the zombie's configured splat point, not at the contact
				// point.
				Vector3 bp=victimGO.GetComponent<ZombieProps>().bloodSplatPoint.position;
				showBloodSpurtZombie(bp);
				photonView.RPC("rpc_showBloodSpurtZombie",PhotonTargets.Others,bp);
				photonView.RPC("rpc_playSound",PhotonTargets.Others,"punchLeft",contactPoint);
				ZombieManager.instance.registerHit(weaponType,weaponModel,weaponPower,ownerID,ownerType,victimGO.name,mag);
				break;
			}
			break;
		case "meleeHit":
			switch(lname) {
			case "player":
				victimID=victimGO.GetComponent<PhotonView>().ownerId;
				dd("victim of player melee hit="+victimID+" my ID="+PhotonNetwork.player.ID);
				dd("DamageMan.hit from "+ownerType+" ID "+ownerID+" hit player "+victimID+" with weaponType="+weaponType+" with power="+weaponPower);
				showBloodSpurt(contactPoint);
				photonView.RPC("rpc_showBloodSpurt",PhotonTargets.Others, contactPoint);
				photonView.RPC("rpc_playSound",PhotonTargets.Others,"meleeHit",contactPoint);
				// Unlike a punch, a melee hit on a player is registered without any owner check.
				PlayerManager.instance.registerHit(weaponType,weaponModel,weaponPower,ownerID,ownerType,victimID,"player");
				break;
			case "zombie":	
				//victim is a gameobject	
				dd("zombie "+victimGO.name+" go hit by playerID"+PhotonNetwork.player.ID);
				Vector3 bp=victimGO.GetComponent<ZombieProps>().bloodSplatPoint.position;
				showBloodSpurtZombie(bp);
				photonView.RPC("rpc_showBloodSpurtZombie",PhotonTargets.Others,bp);
				// Predicts from the zombie's current health whether this blow kills it. Health 30
				// and power 50 gives -20, so the death sound plays; health 80 gives 30, so the
				// plain melee sound plays. The RPC goes to All, so the local client hears it as
				// well.
				if((victimGO.GetComponent<ZombieProps>().health-weaponPower)<=0) {
					photonView.RPC("rpc_playSound",PhotonTargets.All,"zombiegothit",contactPoint);
				} else {
					photonView.RPC("rpc_playSound",PhotonTargets.All,"meleeHit",contactPoint);
				}
				ZombieManager.instance.registerHit(weaponType,weaponModel,weaponPower,ownerID,ownerType,victimGO.name,mag);
				break;
			}
			break;
		case "carHit":
			switch(lname) {
			case "zombie":	
				//victim is a gameobject	
				dd("zombie "+victimGO.name+" go hit by car with playerID"+PhotonNetwork.player.ID);
				Vector3 bp=victimGO.GetComponent<ZombieProps>().bloodSplatPoint.position;
				showBloodSpurtZombie(bp);
				photonView.RPC("rpc_showBloodSpurtZombie",PhotonTargets.Others,bp);
				// Played here and then sent to the others, which reaches the same clients as an
				// RPC to All.
				playSound("zombiegothit",contactPoint);
				photonView.RPC("rpc_playSound",PhotonTargets.Others,"zombiegothit",contactPoint);
				ZombieManager.instance.registerHit(weaponType,weaponModel,weaponPower,ownerID,ownerType,victimGO.name,mag);
				break;
			}
			break;
		}
		
		
	}
	
	//blood particle on player
	private void showBloodSpurt(Vector3 pos) {
		PSbloodSpurt.transform.position=pos;
		PSbloodSpurt.Play();

	}
	/// <summary>
	/// Receiving side of the blood broadcast; runs the same local effect at the sender's contact
	/// point.
	/// </summary>
	[RPC] private void rpc_showBloodSpurt(Vector3 pos) {
		this.showBloodSpurt(pos);
	}
	
	//blood particle on zombie
	private void showBloodSpurtZombie(Vector3 pos) {
		PSbloodSpurtZombie.transform.position=pos;
		PSbloodSpurtZombie.Play();
	}
	[RPC] private void rpc_showBloodSpurtZombie(Vector3 pos) {
		this.showBloodSpurtZombie(pos);
	}
	
	//terrainspurt
	private void showTerrainSpurtGrass(Vector3 pos) {
		PSterrainSpurtGrass.transform.position=pos;
		PSterrainSpurtGrass.Play();
		
		// Lifts the decal 0.06 units above the ground point and adds a random yaw of -180 to 179
		// degrees. Rotate adds to the current rotation, so the turns build up across hits.
		pos.y+=0.06f;
		this.decalTerrainGrass.transform.position=pos;	
		this.decalTerrainGrass.transform.Rotate(0, UnityEngine.Random.Range(-180, 180),0);
	}
	[RPC] private void rpc_showTerrainSpurtGrass(Vector3 pos) {
		this.showTerrainSpurtGrass(pos);
	}
	
	private void showTerrainSpurtRock(Vector3 pos) {
		PSterrainSpurtRock.transform.position=pos;
		PSterrainSpurtRock.Play();
	}
	private void showTerrainSpurtRoad(Vector3 pos) {
		PSterrainSpurtRoad.transform.position=pos;
		PSterrainSpurtRoad.Play();
	}
	private void showBulletDebris(Vector3 pos,Vector3 hitnormal) {
		PSbulletDebris.transform.position=pos;
		PSbulletDebris.Play();
		
		// Pushes the hole 0.001 units out along the surface normal so it sits just in front of the
		// surface, and turns its up axis to face along that normal.
		this.decalBulletHole.transform.position=pos+hitnormal*0.001f;		
		this.decalBulletHole.transform.rotation=Quaternion.FromToRotation(Vector3.up, hitnormal);
	}
	[RPC] private void rpc_showTerrainSpurtRock(Vector3 pos) {
		this.showTerrainSpurtRock(pos);
	}	
	[RPC] private void rpc_showTerrainSpurtRoad(Vector3 pos) {
		this.showTerrainSpurtRoad(pos);
	}	
	[RPC] private void rpc_showBulletDebris(Vector3 pos,Vector3 hitnormal) {
		this.showBulletDebris(pos,hitnormal);
	}
	
	//***SOUND
	[RPC] private void rpc_playSound(string sname,Vector3 pos) {
		this.playSound(sname,pos);
	}
	private void playSound(string sname,Vector3 pos) {
		// zombiegothit names a pair of clips. Range(0,100) returns 0 to 99, so values 51 to 99 (49
		// of 100) pick variant 1 and the rest pick variant 2. Both use a random 0.8 to 1.2 value
		// where other names use a fixed 1.
		if(sname=="zombiegothit") {
			if(UnityEngine.Random.Range(0,100)>50) {
				SoundManager.instance.playSound ("zombiegothit1",pos,UnityEngine.Random.Range(0.8f,1.2f),1,false,null);
			} else {
				SoundManager.instance.playSound ("zombiegothit2",pos,UnityEngine.Random.Range(0.8f,1.2f),1,false,null);
			}
		} else {
			SoundManager.instance.playSound (sname,pos,1,1,false,null);
		}
	}
	
	
	
	
	
	//gunshot
	public void gunSmokeAndSound(string holditemgroup,Vector3 firepoint) {
		// Shows smoke and plays the shot sound here and on every other client. The clip name is
		// gunshot- plus the item group, so a group of rifle asks SoundManager for gunshot-rifle.
		this.makeSmokeAndSound(holditemgroup,firepoint);
		photonView.RPC("rpc_gunSmokeAndSound",PhotonTargets.Others, holditemgroup,firepoint);
	}
	[RPC] private void rpc_gunSmokeAndSound(string holditemgroup,Vector3 firepoint) {
		this.makeSmokeAndSound(holditemgroup,firepoint);
	}
	
	private void makeSmokeAndSound(string holditemgroup,Vector3 firepoint) {
		this.PSgunshotSmoke.transform.position=firepoint;
		this.PSgunshotSmoke.Play();
		
		SoundManager.instance.playSound ("gunshot-"+holditemgroup,firepoint,UnityEngine.Random.Range(0.8f,1.2f),1,false,null);
		
	}
	
	
	/// <summary>
	/// All of hit's log lines go through here to Debug.Log.
	/// </summary>
	private void dd(string msg) {
		Debug.Log (msg);
	}
	
	[RPC] private void rpc_debug(string msg) {
	}

	private int getPlayerDriver(GameObject col) {
		return 0;
		
	}
}
