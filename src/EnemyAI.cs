/*
 * Moves an object forward at a fixed speed every frame, turning it toward target until something
 * tagged Obstacles is in the way. Two forward rays, offset sideways by rayspan, find an obstacle
 * within range, set isThereAnyThing and turn the object right; while that flag is set, the turn
 * toward target is skipped. Two side rays cast from 4 units behind clear the flag when they find
 * the obstacle alongside, so steering toward target resumes once it is passed.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour {

	private int range;
	private float speed;
	private float rayspan=3;
	private bool isThereAnyThing;
	public GameObject target;
	private float rotationSpeed;
	
	private RaycastHit hit;
	void Start () {
		range=2;
		speed=2;
		rotationSpeed=15;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(isThereAnyThing==false)
		{	
			Vector3 relativePos=target.transform.position-transform.position;
			Quaternion rotation=Quaternion.LookRotation(relativePos);
			// Slerp by Time.deltaTime turns only part of the way toward the target each frame, so
			// the heading changes gradually.
			transform.rotation=Quaternion.Slerp(transform.rotation,rotation,Time.deltaTime);
		}
		transform.Translate(Vector3.forward*Time.deltaTime*speed);
		
		// With ||, the second ray is cast only if the first finds nothing, so hit holds whichever
		// ray struck.
		if(Physics.Raycast(transform.position+transform.right*rayspan,transform.forward,out hit,range)
			||Physics.Raycast(transform.position-transform.right*rayspan,transform.forward,out hit,range))
		{
			if(hit.collider.gameObject.CompareTag("Obstacles"))
			{
				isThereAnyThing=true;
				// Turns at rotationSpeed, 15 degrees per second, for each frame the obstacle stays
				// in front.
				transform.Rotate(Vector3.up*Time.deltaTime*rotationSpeed);
			}
			
		}
		
		if(Physics.Raycast(transform.position-transform.forward*4,transform.right,out hit,10)
			||Physics.Raycast(transform.position-transform.forward*4,-transform.right,out hit,10))
		{
			if(hit.collider.gameObject.CompareTag("Obstacles"))
			{
				isThereAnyThing=false;
			}
			
		}
		
		// These are drawn 20 units long for viewing only; the real casts reach 2 units forward and
		// 10 sideways.
		Debug.DrawRay(transform.position+transform.right*rayspan,transform.forward*20,Color.red);
		Debug.DrawRay(transform.position-transform.right*rayspan,transform.forward*20,Color.red);
		Debug.DrawRay(transform.position-transform.forward*4,-transform.right*20,Color.yellow);
		Debug.DrawRay(transform.position-transform.forward*4,transform.right*20,Color.yellow);
		
		
	}
}
