/*
 * Drives a vehicle's effects from its Rigidbody while isActive is set: wheel meshes spin and
 * exhaust smoke scales with speed, motor pitch follows velocity, and a fast enough entry into a
 * zombie trigger sends a hit to DamageMan. activate and deactivate switch the effects on and off,
 * the latter fading motor volume to zero over three seconds through LeanTween calling
 * fadeOutMotor. Start expects two AudioSources on the object, the first for the motor and the
 * second for the no-fuel sound.
 */
using UnityEngine;

public class carEffects : MonoBehaviour {

	private Rigidbody rb;
	public bool playerDriving;
	AudioSource soundMotor;
	AudioSource soundNofuel;
	public AudioSource[] soundSources;
	public GameObject lights;
	public ParticleSystem leftSmoke;
	public ParticleSystem rightSmoke;
	public Transform wheelFrontLeft;
	public Transform wheelFrontRight;
	public Transform wheelBackLeft;
	public Transform wheelBackRight;
	Vector3 lastPosition;
	private Transform tr;
	private float mag;
	public float maxPitch=3.0f;
	public float pitchDivider=10.0f;
	public float maxMotorVol=0.2f;
	public float exhaustRate=5.0f;
	public float wheelRotationSpeed=3.0f;
	public bool isActive;
	private float speed=3.0f;
	private float wheelrot=1f;


	void Start () {
		rb=GetComponent<Rigidbody>();
		tr = transform;
		soundSources=GetComponents<AudioSource>();
		soundMotor=soundSources[0];
		soundNofuel=soundSources[1];
		lastPosition=tr.position;
		setLights("off");
		leftSmoke.Stop();

	}
	void FixedUpdate(){
		if (isActive) {
						mag = rb.velocity.magnitude;
						if (Mathf.Abs (mag) > 0.1) {
								// wheel spin
								speed = (tr.position - lastPosition).magnitude / Time.fixedDeltaTime * 3.6f;
								lastPosition = transform.position;
								// Spin per step is speed times wheelRotationSpeed, capped at 120
								// degrees and negated; e.g. 0.1 units in a 0.02 s step is 5 per
								// second, times 3.6 gives 18, times 3 gives -54.
								wheelrot = -Mathf.Clamp (speed * wheelRotationSpeed, 0, 120);
								wheelFrontLeft.transform.Rotate (wheelrot, 0, 0);
								wheelFrontRight.transform.Rotate (wheelrot, 0, 0);
								wheelBackLeft.transform.Rotate (wheelrot, 0, 0);
								wheelBackRight.transform.Rotate (wheelrot, 0, 0);

								// exhaust smoke effect
								leftSmoke.emissionRate = mag * exhaustRate;
								leftSmoke.startSize = Mathf.Clamp (speed / 10, 0.2f, 1f);

						}

						// motor sound
						if (mag > 0.1f || playerDriving) {
								if (!soundMotor.isPlaying) {
										soundMotor.Play ();
								}
								// Pitch stays between 1 and maxPitch; e.g. velocity 20 with
								// divider 10 gives pitch 2.
								soundMotor.pitch = Mathf.Clamp (rb.velocity.magnitude / pitchDivider, 1, maxPitch);
						}
				}
	}
	void OnTriggerEnter(Collider collider){
		// DAMAGE zombie
				if (isActive && collider.gameObject.tag == "zombie") {
						print ("car enter trigger of zombie " + collider.gameObject.name + " with mag of " + mag+" state="+collider.gameObject.GetComponent<zombieNav>().state);
						// Only a car moving faster than 8 units per second hits a zombie, and only
						// one that is not already dead.
						if (mag > 8f && collider.gameObject.GetComponent<zombieNav>().state!="dead") {
								// run over
								DamageMan.instance.hit ("carHit", "buggy", 5550, collider.gameObject.transform.position, PhotonNetwork.player.ID, "player", collider.gameObject, collider.gameObject.transform.position, Vector3.zero, mag);
						}
				}

	}

	void OnCollisionEnter(Collision col) {
		if (isActive) {
		}
	}
	public void activate(){
		print ("act car...");
		LeanTween.cancel(gameObject);
		soundMotor.volume=maxMotorVol;
		soundMotor.Play ();
		isActive=true;
		leftSmoke.Play ();
	}

	public void deactivate(){
		isActive=false;
		LeanTween.value(gameObject,"fadeOutMotor",soundMotor.volume,0f,3f);
		leftSmoke.Stop();

		setLights("off");
	}
	void fadeOutMotor(float vol){
		soundMotor.volume=vol;
	}
	public void setLights(string onoff){
		if(onoff=="on"){
			lights.active=true;
		}
		else{
			lights.active=false;
		}
	}
	public void playNofuel(){
		if(!soundNofuel.isPlaying){
		soundNofuel.Play ();
		}
	}
}
