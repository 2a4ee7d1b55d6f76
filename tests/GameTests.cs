/*
 * Tests drive the built game level through hits, input and engine frames, then check health,
 * particle effects, sounds, ragdolls, clocks and the messages queued in PhotonView.sentToOthers.
 * The helpers find objects by name and forward hits to DamageMan.instance.hit with default power
 * 100, model hand-gunm24, owner 1 and attacker "player". Other helpers check that a named effect
 * or sound is playing at an exact point. The base class clears engine and network state and seeds
 * Random with 7 before the constructor builds the scene, so each test starts from the same level.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

// The game level as the host builds it, after one frame so that every Start has run.
public class GameTests : EngineTest
{
	public GameTests() { Scenes.build("main"); Engine.frame(); }

	static GameObject F(string n) { return GameObject.Find(n); }
	static int health(int id) { return PlayerManager.instance.getHealth(id); }
	static ZombieProps zombie() { return F("zombie1").GetComponent<ZombieProps>(); }
	static ParticleSystem ps(string n) { return F(n).GetComponent<ParticleSystem>(); }
	/// <summary>
	/// Returns the arguments of the last message with this method name that was sent to others.
	/// Last throws when there is none, so each call also checks that the message was sent.
	/// </summary>
	static object[] sent(string m) { return PhotonView.sentToOthers.Last(s => s.method == m).args; }
	static void hit(string type, GameObject victim, int power = 100, string model = "hand-gunm24", int owner = 1, string by = "player",
		Vector3 at = default, Vector3 normal = default) {
		// The hit point goes in as both the fourth and the eighth argument, and the final argument
		// is always 0.
		DamageMan.instance.hit(type, model, power, at, owner, by, victim, at, normal, 0);
	}
	static GameObject thing(string name, string tag, string layer, Transform parent, params System.Type[] types) {
		GameObject go = Scenes.make(name, parent, types);
		go.tag = tag;
		// NameToLayer gives -1 for a name that is not listed in TagManager.asset, so the layer
		// string must match that file exactly.
		go.layer = LayerMask.NameToLayer(layer);
		return go;
	}
	/// <summary>
	/// An effect counts as shown only when its particle system is playing and has been moved
	/// exactly to the point; heard applies the same check to an audio source.
	/// </summary>
	static void shown(string n, Vector3 at) {
		Assert.True(ps(n).isPlaying);
		Assert.Equal(at, ps(n).transform.position);
	}
	static void heard(string n, Vector3 at) {
		Assert.True(F(n).GetComponent<AudioSource>().isPlaying);
		Assert.Equal(at, F(n).transform.position);
	}

	[Fact]
	public void GunOnPlayersDriversAndCarsShowsBloodAndRegistersTheVictim() {
		// Car1 is given owner 3, so hits on its vehicledriver count against player 3's health.
		F("car1").GetComponent<PhotonView>().ownerId = 3;
		F("car1").GetComponent<carEffects>().activate();
		// This hit comes from owner 2 onto playerID1, and the asserts check that it shows no
		// blood, sends nothing and leaves health at 1000.
		hit("gun", F("playerID1"), owner: 2);
		Assert.False(ps("PSbloodSpurt").isPlaying);
		Assert.Empty(PhotonView.sentToOthers);
		Assert.Equal(1000, health(1));
		// Each tuple gives the victim, the player id whose health is read, and the health expected
		// after a 150 hit. The carcollider hit counts against id 2, so it takes that player from
		// 850 to 700.
		foreach (var (victim, id, left) in new[] { ("playerID2", 2, 850), ("vehicledriver", 3, 850), ("carcollider", 2, 700) }) {
			Vector3 at = new Vector3(id, 1, left);
			hit("gun", F(victim), 150, at: at);
			shown("PSbloodSpurt", at);
			Assert.Equal(new object[] { at }, sent("rpc_showBloodSpurt"));
			Assert.Equal(left, health(id));
		}
	}

	[Fact]
	public void GunOnTerrainAndStaticObjectsShowsTheSurfacesEffect() {
		// Each point falls on a different surface of the scene's terrain, so the effect's name and
		// its message both end with that surface.
		foreach (var (x, z, s) in new[] { (10f, 10f, "Grass"), (75f, 75f, "Rock"), (75f, 25f, "Road") }) {
			Vector3 at = new Vector3(x, 0, z);
			hit("gun", F("Terrain"), at: at);
			shown("PSterrainSpurt" + s, at);
			Assert.Equal(new object[] { at }, sent("rpc_showTerrainSpurt" + s));
		}
		// The grass decal sits 0.06 above the hit point.
		Assert.Equal(new Vector3(10, 0.06f, 10), F("decalTerrainGrass").transform.position);
		Vector3 p = new Vector3(1, 2, 3), n = new Vector3(1, 0, 0);
		foreach (ParticleSystem x in F("DamageMan").GetComponentsInChildren<ParticleSystem>()) x.Stop();
		PhotonView.sentToOthers.Clear();
		// After the first splat texture is renamed, the next terrain hit at (10, 0, 10) shows and
		// sends nothing. The first hit on the newly made crate likewise shows and sends nothing,
		// as the two asserts below check.
		F("Terrain").GetComponent<Terrain>().terrainData.splatPrototypes[0].texture.name = "snow";
		hit("gun", F("Terrain"), at: new Vector3(10, 0, 10));
		hit("gun", thing("crate", "Untagged", "staticobjects", null), at: p, normal: n);
		Assert.DoesNotContain(F("DamageMan").GetComponentsInChildren<ParticleSystem>(), x => x.isPlaying);
		Assert.Empty(PhotonView.sentToOthers);
		hit("gun", F("crate"), at: p, normal: n);
		shown("PSbulletDebris", p);
		Transform hole = F("decalBulletHole").transform;
		// The bullet hole sits 0.001 out along the normal, at (1.001, 2, 3), and is turned so that
		// its up is the normal.
		Assert.Equal(p + n * 0.001f, hole.position);
		Assert.Equal(n, hole.up);
		Assert.Equal(new object[] { p, n }, sent("rpc_showBulletDebris"));
	}

	[Fact]
	public void GunOnZombiesDamagesByModelAndPushesRagdolls() {
		Vector3 at = new Vector3(0, 1, 9);
		int before = 1000;
		// The hit power is 1, yet damage depends on the model, so health runs 1000, 595, 90, -915,
		// -1420 and goes below zero with no floor.
		foreach (var (model, damage) in new[] { ("hand-carbine", 405), ("hand-gunm24", 505), ("hand-gunautosniper", 1005), ("hand-gun", 505) }) {
			hit("gun", F("zombie1"), 1, model, at: at);
			Assert.Equal(before -= damage, zombie().health);
		}
		shown("PSbloodSpurtZombie", at);
		Assert.Equal(new object[] { at }, sent("rpc_showBloodSpurtZombie"));
		Assert.Equal(new object[] { "punchLeft", at }, sent("rpc_playSound"));
		at = new Vector3(5, 1, 10);
		hit("gun", F("legs"), 300, at: at);
		shown("PSbloodSpurtZombie", at);
		// The frame lets the hit on the legs move the ragdoll parts, leaving legs at height 0.38
		// and head at 1.62 above (5, 10).
		Engine.frame();
		Assert.Equal((new Vector3(5, 0.38f, 10), new Vector3(5, 1.62f, 10)), (F("legs").transform.position, F("head").transform.position));
	}

	[Fact]
	public void ZombiePunchAndMeleeHitsOnPlayers() {
		Vector3 at = new Vector3(0, 1, 0), at2 = new Vector3(10, 1, 0);
		hit("zombie", F("playerID1"), 200, "zombie", 0, "zombie", at);
		heard("zombieHit", at);
		shown("PSbloodSpurt", at);
		Assert.Equal(new object[] { at }, sent("rpc_showBloodSpurt"));
		Assert.Equal(800, health(1));
		hit("playerpunch", F("playerID2"), 50, "punchLeft", at: at2);
		shown("PSbloodSpurt", at2);
		Assert.Equal(new object[] { "punchLeft", at2 }, sent("rpc_playSound"));
		Assert.Equal(950, health(2));
		// This punch comes from owner 2. It is still shown and heard, but player 1 stays at 800.
		hit("playerpunch", F("playerID1"), 50, "punchRight", 2, at: at);
		shown("PSbloodSpurt", at);
		Assert.Equal(new object[] { "punchRight", at }, sent("rpc_playSound"));
		Assert.Equal(800, health(1));
		// Owner 2's machete hit of 240 takes player 2 from 950 to 710.
		hit("meleeHit", F("playerID2"), 240, "hand-machete", 2, at: at2);
		Assert.Equal(new object[] { "meleeHit", at2 }, sent("rpc_playSound"));
		Assert.Equal(710, health(2));
	}

	[Fact]
	public void PunchMeleeAndCarHitsOnZombies() {
		Vector3 at = new Vector3(0, 1, 9), bp = new Vector3(0, 1.5f, 10);
		hit("playerpunch", F("zombie1"), 100, "punchLeft", at: at);
		// Blood from a punch on a zombie shows at bp, not at the hit point.
		shown("PSbloodSpurtZombie", bp);
		Assert.Equal(new object[] { bp }, sent("rpc_showBloodSpurtZombie"));
		Assert.Equal(new object[] { "punchLeft", at }, sent("rpc_playSound"));
		Assert.Equal(900, zombie().health);
		hit("meleeHit", F("zombie1"), 400, "hand-machete", at: at);
		heard("meleeHit", at);
		Assert.Equal(500, zombie().health);
		Engine.frame();
		// Each seed fixes which of the numbered zombiegothit sounds plays: seed 0 gives
		// zombiegothit1 and seed 1 gives zombiegothit2.
		Random.InitState(0);
		hit("meleeHit", F("zombie1"), 500, "hand-machete", at: at);
		heard("zombiegothit1", at);
		Assert.Equal(0, zombie().health);
		Engine.frame();
		PhotonView.sentToOthers.Clear();
		Random.InitState(1);
		hit("carHit", F("zombie1"), 5550, "buggy", at: at);
		heard("zombiegothit2", at);
		Assert.Equal(new object[] { bp }, sent("rpc_showBloodSpurtZombie"));
		Assert.Equal(new object[] { "zombiegothit", at }, sent("rpc_playSound"));
		// The car hit lands on a zombie already at 0 health, so its health becomes 0 - 5550.
		Assert.Equal(-5550, zombie().health);
	}

	[Fact]
	public void GunSmokeAndSoundAtTheFirePoint() {
		Vector3 at = new Vector3(1, 2, 3);
		DamageMan.instance.gunSmokeAndSound("rifle", at);
		shown("PSgunshotSmoke", at);
		heard("gunshot-rifle", at);
		Assert.Equal(new object[] { "rifle", at }, sent("rpc_gunSmokeAndSound"));
	}

	[Fact]
	public void KilledLocalPlayerBecomesARagdollWatchedByTheCamera() {
		for (int i = 1; i <= 3; i++) Assert.Equal(Vector3.zero, F("playerXD" + i).transform.position);
		GameObject p = F("playerID1");
		Transform cam = F("Main Camera").transform, m = F("playerXD1").transform;
		p.transform.position = new Vector3(5, 0, 5);
		// A 600 hit leaves the player at 400 with no ragdoll. The 400 hit that follows brings
		// health to 0, which makes playerRD1.
		hit("zombie", p, 600, "zombie", 0, "zombie");
		Assert.Null(F("playerRD1"));
		hit("zombie", p, 400, "zombie", 0, "zombie");
		GameObject rd = F("playerRD1");
		Assert.Equal(new Vector3(5, 0.3f, 5), rd.transform.position);
		Assert.DoesNotContain(rd.GetComponentsInChildren<Rigidbody>(), r => r.isKinematic);
		// The dead player is moved 1000 below its spot, and the camera marker playerXD1 goes to
		// the ragdoll.
		Assert.Equal(new Vector3(5, -1000, 5), p.transform.position);
		Assert.Equal(new Vector3(5, 0.3f, 5), m.position);
		Assert.Equal((m.position - cam.position).normalized, cam.forward);
		hit("zombie", p, 400, "zombie", 0, "zombie");
		// A third hit on the already dead player makes no second ragdoll.
		Assert.Null(F("playerRD2"));
		Engine.frame();
		Assert.Equal(rd.GetComponent<RDscript>().zombieTarget.transform.position, m.position);
		RDMan.instance.sendRagDollPositions(1);
		var s = Assert.Single(PhotonView.sentToOthers, x => x.method == "rpc_sendRagdollPositions");
		// The message starts with the player id, the ragdoll's name and its position.
		Assert.Equal(new object[] { 1, "playerRD1", rd.transform.position }, s.args.Take(3));
	}

	[Fact]
	public void RagdollsAreTakenInTurnAndTheOldestIsReused() {
		for (int i = 1; i <= 4; i++) {
			// Four requests share three ragdolls, so the fourth takes playerRD1 again and moves it
			// to x = 4, while playerRD2 and playerRD3 stay at x = 2 and 3.
			RDMan.instance.requestRagdoll(2, new Vector3(i, 0, 0), Quaternion.identity);
			Engine.frame();
		}
		for (int i = 1; i <= 3; i++) {
			Transform rd = F("playerRD" + i).transform;
			Assert.Equal(new Vector3(i == 1 ? 4 : i, 0.3f, 0), rd.position);
			Assert.Equal(rd.GetComponent<RDscript>().zombieTarget.transform.position, F("playerXD" + i).transform.position);
		}
		// These ragdolls belong to player 2, and the camera keeps its starting direction.
		Assert.Equal(Vector3.forward, F("Main Camera").transform.forward);
		RDMan.instance.sendRagDollPositions(2);
		Assert.Equal(new object[] { "playerRD1", "playerRD2", "playerRD3" }, PhotonView.sentToOthers.Select(s => s.args[1]));
	}

	[Fact]
	public void ZombieDiesAtNoHealthAndCountsTheLocalKillOnce() {
		thing("zombie2", "zombie", "zombie", null, typeof(ZombieProps), typeof(zombieNav));
		zombieNav nav = F("zombie1").GetComponent<zombieNav>();
		ZombieManager.instance.registerHit("gun", "hand-gunm24", 600, 1, "player", "zombie1", 0);
		// 1000 - 600 leaves 400, and the zombie stays idle.
		Assert.Equal((400, "idle"), (zombie().health, nav.state));
		ZombieManager.instance.registerHit("gun", "hand-gunm24", 400, 1, "player", "zombie1", 0);
		ZombieManager.instance.registerHit("gun", "hand-gunm24", 100, 1, "player", "zombie1", 0);
		ZombieManager.instance.registerHit("gun", "hand-gunm24", 1000, 2, "player", "zombie2", 0);
		// Player 1's hits take zombie1 to 0 and then -100, and owner 2's hit kills zombie2. Only
		// one kill is counted, even with the extra hit after death and the other player's kill.
		Assert.Equal((-100, "dead", "dead"), (zombie().health, nav.state, F("zombie2").GetComponent<zombieNav>().state));
		Assert.Equal(1, aa.instance.ppzkills);
	}

	[Theory]
	[InlineData(2f, 2.0006f)]
	[InlineData(6f, 6.0001f)]
	[InlineData(18f, 18.0001f)]
	[InlineData(5.2f, 5.2002f)]
	[InlineData(23.9999f, 0f)]
	public void DayNightClockAdvancesAtThePartOfDaysRate(float from, float to) {
		DayNightMan dn = DayNightMan.instance;
		dn.tod = from;
		Engine.frame();
		// One 0.02 s frame adds 0.0006 hours at 2, 0.0001 at 6 and at 18, and 0.0002 at 5.2, all
		// checked to four decimals.
		Assert.Equal(to, dn.tod, 4);
		Assert.Equal(dn.tod, dn.m_uSkyManager.Timeline);
	}

	[Fact]
	public void DayNightMasterSyncsAndClientsTakeTheTime() {
		DayNightMan dn = DayNightMan.instance;
		while (PhotonView.sentToOthers.Count == 0 && Time.time < 61) Engine.frame();
		Assert.InRange(Time.time, 30, 60.1f);
		Assert.Equal(new object[] { dn.m_uSkyManager.Timeline }, sent("rpc_syncDayNight"));
		dn.photonView.RPC("rpc_syncDayNight", PhotonTargets.All, 20f);
		Assert.Equal((20f, 20f), (dn.tod, dn.m_uSkyManager.Timeline));
		for (int i = 0; i < 200; i++) {
			dn.setRandomTime();
			// A random time never falls between 5 and 5.5 or between 17.5 and 19.
			Assert.True(dn.tod >= 0 && dn.tod <= 5 || dn.tod >= 5.5f && dn.tod <= 17.5f || dn.tod >= 19 && dn.tod <= 24, "time " + dn.tod);
			Assert.Equal(dn.tod, dn.m_uSkyManager.Timeline);
		}
	}

	[Fact]
	public void PauseWithoutReasonPausesTheGameAndAShopPauseDoesNot() {
		GameManager.instance.setgameState("play");
		FocusMan.instance.pauseReason = "shop";
		// A pause while the reason is "shop" leaves the game playing. After the unpause broadcast,
		// a plain pause does pause it.
		Engine.broadcast("OnApplicationPause", true);
		Assert.Equal("play", GameManager.instance.gameState);
		Engine.broadcast("OnApplicationPause", false);
		Engine.broadcast("OnApplicationPause", true);
		Assert.Equal("pause", GameManager.instance.gameState);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, "pause")]
	[InlineData(RuntimePlatform.LinuxPlayer, "play")]
	public void LosingFocusPausesOnlyOnAndroid(RuntimePlatform platform, string state) {
		Application.platform = platform;
		// Adds an aa object, and the frame runs its Start before focus is lost.
		Scenes.make("aa", null, typeof(aa));
		Engine.frame();
		GameManager.instance.setgameState("play");
		Engine.broadcast("OnApplicationFocus", false);
		Assert.Equal(state, GameManager.instance.gameState);
	}

	[Theory]
	[InlineData(40f, -120f, 1f, 3f)]
	[InlineData(1f, -10.8f, 0.36f, 1f)]
	public void MovingCarTurnsWheelsSmokesAndPitchesTheMotor(float v, float wheel, float size, float pitch) {
		GameObject car = F("car1");
		carEffects ce = car.GetComponent<carEffects>();
		ce.activate();
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, v);
		Engine.frame();
		// The car starts at x = -10 and moves v × 0.02 along z in one frame, for example 0.8 at 40
		// m/s.
		Assert.Equal(new Vector3(-10, 0, v * Time.deltaTime), car.transform.position);
		foreach (Transform w in new[] { ce.wheelFrontLeft, ce.wheelFrontRight, ce.wheelBackLeft, ce.wheelBackRight })
			Assert.Equal(Quaternion.Euler(wheel, 0, 0) * Vector3.forward, w.forward);
		// Smoke emission is five times the speed: 200 at 40 and 5 at 1.
		Assert.Equal(v * 5, ce.leftSmoke.emissionRate, 3);
		Assert.Equal(size, ce.leftSmoke.startSize, 3);
		Assert.Equal(pitch, car.GetComponent<AudioSource>().pitch, 3);
	}

	[Fact]
	public void CarRunsOverOnlyLiveZombiesAboveEightMetresASecond() {
		carEffects ce = F("car1").GetComponent<carEffects>();
		ce.activate();
		// 8 m/s does no damage. 9 m/s takes 5550, giving -4550, and at 20 m/s the dead zombie
		// takes nothing more.
		foreach (var (v, left) in new[] { (8f, 1000), (9f, -4550), (20f, -4550) }) {
			ce.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, v);
			Engine.frame();
			ce.SendMessage("OnTriggerEnter", F("zombie1").GetComponent<Collider>());
			Assert.Equal(left, zombie().health);
		}
	}

	[Fact]
	public void CarFadesTheMotorOnDeactivateAndStopsTheFadeOnActivate() {
		carEffects ce = F("car1").GetComponent<carEffects>();
		AudioSource[] sounds = ce.GetComponents<AudioSource>();
		ce.activate();
		ce.setLights("on");
		Assert.True(ce.lights.activeSelf);
		ce.deactivate();
		Assert.False(ce.lights.activeSelf || ce.leftSmoke.isPlaying);
		// 1.5 s is 75 frames, after which the fading motor is at 0.1; 3 s brings it to 0.
		run(1.5f);
		Assert.Equal(0.1f, sounds[0].volume, 2);
		run(1.5f);
		Assert.Equal(0f, sounds[0].volume);
		ce.deactivate();
		run(1);
		ce.activate();
		// Activating stops the fade, and the motor is back at 0.2 with the smoke playing.
		run(3);
		Assert.Equal(0.2f, sounds[0].volume);
		Assert.True(sounds[0].isPlaying && ce.leftSmoke.isPlaying);
		ce.playNofuel();
		Assert.True(sounds[1].isPlaying);
	}

	static void swing(GameObject weapon, GameObject target) { weapon.SendMessage("OnTriggerEnter", target.GetComponent<Collider>()); }

	[Theory]
	[InlineData("hand-machete", 240, 340)]
	[InlineData("hand-rollingpin", 305, 405)]
	[InlineData("hand-bat", 180, 250)]
	public void MeleeHitsWithTheWeaponsPowerOncePerHalfSecond(string weapon, int player, int zombiePower) {
		GameObject w = F("hand-machete");
		// The machete object is renamed, so the power comes from the weapon's name.
		w.name = weapon;
		// Holding Fire1 for one frame starts the attack, and swings count only while it is active.
		Input.setButton("Fire1", true);
		Engine.frame();
		swing(w, F("playerID2"));
		Assert.Equal(1000 - player, health(2));
		heard("meleeHit", w.transform.position);
		// 0.4 s after the first swing the zombie is not hurt; at 0.52 s it is, so swings are at
		// least half a second apart.
		run(0.4f);
		swing(w, F("zombie1"));
		Assert.Equal(1000, zombie().health);
		run(0.12f);
		swing(w, F("zombie1"));
		Assert.Equal(1000 - zombiePower, zombie().health);
	}

	[Fact]
	public void MeleeIgnoresItsOwnBodyHandsAndVehiclesAndNeedsTheAttack() {
		GameObject w = F("hand-machete"), p2 = F("playerID2");
		// This swing comes before Fire1 is held and must do nothing.
		swing(w, p2);
		Input.setButton("Fire1", true);
		Engine.frame();
		swing(w, F("playerID1"));
		// Renaming the target to a hand trigger, a gun or a vehicle makes the swing ignore it.
		foreach (string n in new[] { "rightHandTrigger", "leftHandTrigger", "hand-gun", "vehicle1" }) {
			p2.name = n;
			swing(w, p2);
		}
		Assert.Equal((1000, 1000), (health(1), health(2)));
		Assert.Null(F("meleeHit"));
	}

	[Fact]
	public void EnemyHomesAtSpeedTwoTurnsAwayFromObstaclesAndHomesAgain() {
		Transform e = F("enemy").transform;
		run(3);
		Vector3 p = e.position;
		Engine.frame();
		Assert.Equal(Vector3.forward, e.forward);
		// 0.04 per 0.02 s frame is a speed of 2.
		Assert.Equal(p + Vector3.forward * 0.04f, e.position);
		run(3);
		Assert.True(e.forward.x > 0.5f, "turned right " + e.forward);
		run(6);
		// A dot product above 0.99 means the enemy is heading back toward the origin.
		Assert.True(Vector3.Dot(e.forward, (-e.position).normalized) > 0.99f, "homing " + e.forward + " at " + e.position);
	}

	[Fact]
	public void BasicMoveWalksByTheAxesInItsFacingAndLoopsTheWalk() {
		GameObject p = F("playerID1");
		p.transform.rotation = Quaternion.Euler(0, 90, 0);
		Input.setAxis("Horizontal", 1);
		Input.setAxis("Vertical", 1);
		Engine.frame();
		// Turned 90° about y, forward is +x and right is -z, so both axes at 1 move 0.06 each in
		// one frame, which is 3 per second.
		Assert.Equal(new Vector3(0.06f, 0, -0.06f), p.transform.position);
		Animation a = p.GetComponent<Animation>();
		Assert.True(a.IsPlaying("walk"));
		Assert.Equal(WrapMode.Loop, a["walk"].wrapMode);
	}

	[Fact]
	public void WaterTileTellsItsParentsOrItsOwnRenderersAtEachRender() {
		GameObject own = Scenes.make("ownTile", null, typeof(PlanarReflection), typeof(WaterBase), typeof(WaterTile));
		Engine.frame();
		Camera cam = Camera.main;
		// The scene's WaterTile takes its renderers from the water object above it, while ownTile
		// carries its own.
		foreach (var (holder, tile) in new[] { (F("water"), F("WaterTile")), (own, own) }) {
			PlanarReflection r = holder.GetComponent<PlanarReflection>();
			WaterBase b = holder.GetComponent<WaterBase>();
			Assert.Equal((r, b), (tile.GetComponent<WaterTile>().reflection, tile.GetComponent<WaterTile>().waterBase));
			Assert.Equal((tile.transform, cam, tile.transform, cam), (r.tile, r.cam, b.tile, b.cam));
			r.tile = b.tile = null;
			Engine.frame();
			// With both tiles cleared, the next frame sets them again, so the renderers are told
			// on every render.
			Assert.Equal((tile.transform, tile.transform), (r.tile, b.tile));
		}
	}
}
