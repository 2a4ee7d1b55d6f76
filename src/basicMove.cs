/*
 * Drives a CharacterController from the Horizontal and Vertical input axes each frame. It
 * cross-fades a looping walk clip while there is input and stops all animation otherwise.
 */
using UnityEngine;

public class basicMove : MonoBehaviour {

	public AnimationClip walkAnimation;
	public float walkSpeed;
	public float walkAnimationSpeed = 2.0f;
	private Vector3 moveDirection;
	
	private CharacterController cc;
	private Animation playerAnimations;
	
	void Start () {
		cc = GetComponent<CharacterController>();
		playerAnimations = GetComponent<Animation>();
		// Loop so the walk clip keeps repeating while the character moves.
		playerAnimations[walkAnimation.name].wrapMode = WrapMode.Loop;
	}
	
	void Update() {

		moveDirection = new Vector3 (Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		print(Input.GetAxis("Vertical"));
		// Input is relative to the object's facing, so this converts it to world space before
		// scaling.
		moveDirection = transform.TransformDirection(moveDirection);
		moveDirection *= walkSpeed;
		if(moveDirection != Vector3.zero){
			animate("walk");
		}else{
			playerAnimations.Stop();
		}
		// Scaling by deltaTime makes walkSpeed a per-second rate.
		cc.Move(moveDirection * Time.deltaTime);
	}
	
	void animate(string theanimation) {
		switch(theanimation) {
			case "walk":
			playerAnimations.CrossFade(walkAnimation.name);
			
			break;
		}
		
	}
}
