/*
 * Drives a CharacterController from two-thumb touch input. A touch that begins on the left half of
 * the screen becomes a floating move stick, a touch on the right half turns the body and tilts the
 * camera pivot, and a touch on the jump button sets a jump flag that is cleared again at the end
 * of the frame. Update first turns touches into leftFingerInput and rightFingerInput, then eases
 * the rotations, picks the idle or walk animation and moves the character.
 */
using UnityEngine;
using System;

[Serializable]
public class androidmove : MonoBehaviour {

	public Transform cameraPivot;
	public float speed = 4.0f;
	
	public AnimationClip idleAnimation;
	public AnimationClip hitAnimation;
	public AnimationClip walkAnimation;
	public float walkanimSpeed = 2.0f;

	private Animation _animation;
	
	//Input
	public object rightFingerID;
	
	public object leftFingerID;
	public Vector2 leftFingerCenter;
	public Vector2 mDiff;
	
	/// <summary>
	/// Drag distance in pixels that counts as full stick deflection.
	/// </summary>
	public int moveStickDiff = 100;
	
	public Vector2 leftFingerInput;
	public Vector2 rightFingerInput;
	
	//VISUALISATION
	public GUITexture moveOutline;
	public GUITexture movePad;
	
	public GUITexture jumpButton;
	
	public float rotationX;
	public float rotationY;
	
	/// <summary>
	/// Pitch range in degrees for rotationY.
	/// </summary>
	public int minimumY = -20;
	public int maximumY = 20;
	
	public float originalRotation;
	
	public Vector3 moveDirection;
	
	public bool jump;
	public bool doubleJump;
	public float jumpSpeed = 25.0f;
	
	public Vector3 velocityJ;
	
	public bool doubleJumpingEnabled = true;	
	public bool jumpingEnabled = true;
	
	private Transform thisTransform;
	private CharacterController character;
	
	private Vector3 cameraVelocity;
	private Vector3 velocity;
	
	private bool canJump = true;
	
	public float movementOriginX;
	public float movementOriginY;

	
	public void Start () {
	
		thisTransform = GetComponent<Transform>();
		character = GetComponent<CharacterController>();
		originalRotation = transform.rotation.eulerAngles.y;
		
		// GUITexture positions are viewport fractions from 0 to 1, so (-1,-1) keeps the pad and
		// outline off screen until a left touch begins.
		movePad.transform.position = new Vector2(-1, -1);
		moveOutline.transform.position = new Vector2(-1, -1); 	
		
		jump = false;
		doubleJump = false;
		
		//Animations
		_animation = GetComponent<Animation>();
		if(!_animation) {
			print("ERROR - NO ANIMATION...");
		}
		else {
		// The hit clip sits on layer 2, above idle and walk on layer 1, and its Once wrap mode
		// stops it after a single play.
		_animation[idleAnimation.name].layer = 1;
		_animation[walkAnimation.name].layer = 1;
		
		_animation[hitAnimation.name].wrapMode = WrapMode.Once;
		_animation[hitAnimation.name].layer = 2;
		
		_animation[walkAnimation.name].wrapMode = WrapMode.Loop;
		_animation[walkAnimation.name].speed = walkanimSpeed;
		
		animate("idle");
		}
	}
	
	public void Update () {
		//EVENTS
		
		// Look input is this frame's drag alone; a finger that stays still turns nothing.
		rightFingerInput = Vector2.zero;
		foreach (Touch finger in Input.touches)
		{
			if (finger.phase == TouchPhase.Began)
			{
				// The jump button is tested first, so a touch on it never also starts the stick or
				// the look control.
				if (jumpButton.HitTest(finger.position))
				{
						jump = true;
				}
				else if (finger.position.x < Screen.width/2)
				{
					leftFingerID = finger.fingerId;
					leftFingerCenter = finger.position;
					
					// The outline and the pad are both centred on the touch; each axis is written
					// through a copy, because transform.position returns a value rather than a
					// reference.
					var outlinePosX = moveOutline.transform.position;
					outlinePosX.x = finger.position.x/Screen.width;
	                moveOutline.transform.position = outlinePosX;
					
					var outlinePosY = moveOutline.transform.position;
					outlinePosY.y = finger.position.y/Screen.height;
	                moveOutline.transform.position = outlinePosY;
					
					
					var padPosX = movePad.transform.position;
					padPosX.x = finger.position.x/Screen.width;
	                movePad.transform.position = padPosX;
					
					var padPosY = movePad.transform.position;
					padPosY.y = finger.position.y/Screen.height;
	                movePad.transform.position = padPosY;
				}
				else
				{
					rightFingerID = finger.fingerId;
				}
			}
			
			else if (finger.phase == TouchPhase.Moved)
			{
				// A stick finger that has moved over the right half is not updated, so the stick
				// keeps its last value there.
				if(finger.position.x < Screen.width/2)
				{
					if (object.Equals(leftFingerID, finger.fingerId))
					{
						mDiff = finger.position - leftFingerCenter;
						
						float stickPercent;
						// With moveStickDiff 100, a 50 px drag gives 50 percent and a 150 px drag
						// is capped at 100.
						stickPercent = mDiff.magnitude * 100 / moveStickDiff;
						
						if (stickPercent > 100) {stickPercent=100;}
						
						// The result is a direction scaled to a length between 0 and 1.
						leftFingerInput = mDiff.normalized*stickPercent/100;
						
						var movedPadPosX = movePad.transform.position;
						// The pad sits at the centre plus the capped offset, taken as a screen
						// fraction: on a 1000 px wide screen with the centre at x 300 and a full
						// drag to the right, 0.3 + 100/1000 = 0.4.
						movedPadPosX.x = leftFingerCenter.x/Screen.width+mDiff.normalized.x*(stickPercent/100)*moveStickDiff/Screen.width;
	                	movePad.transform.position = movedPadPosX;
						
						var movedPadPosY = movePad.transform.position;
						movedPadPosY.y = leftFingerCenter.y/Screen.height+mDiff.normalized.y*(stickPercent/100)*moveStickDiff/Screen.height;
	                	movePad.transform.position = movedPadPosY;
					}
					
				}
				else
				{
					if (object.Equals(rightFingerID, finger.fingerId))
					{
						// Look input is the finger's movement this frame, scaled by the smoothed
						// frame time.
						rightFingerInput = finger.deltaPosition * Time.smoothDeltaTime;
					}
				}				
			} 
			
			
			else if (finger.phase == TouchPhase.Canceled || finger.phase == TouchPhase.Ended)
			{
				if (object.Equals(finger.fingerId, leftFingerID))
				{
					movePad.transform.position = new Vector2(-1, -1);
					moveOutline.transform.position = new Vector2(-1, -1);
					
					// Real finger ids are never negative, so -1 matches no later touch.
					leftFingerID = -1;
					leftFingerInput = Vector2.zero;
				}
				
				if (object.Equals(finger.fingerId, rightFingerID))
				{
					rightFingerID = -1;
					rightFingerInput = Vector2.zero;
				}
			}

		}
		
		//BEHAVIOUR
		
		rotationX += rightFingerInput.x*25;
		rotationY += rightFingerInput.y*25;
		
		rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
   			// Each frame the rotation moves a tenth of the way toward its target, so how fast it
   			// settles depends on the frame rate.
   			transform.rotation = Quaternion.Slerp(
   				transform.rotation,
   				Quaternion.Euler(0, originalRotation + rotationX, 0) * Quaternion.identity ,
   				0.1f
   			);
   			// The pitch is negated, so a positive rotationY tilts the pivot upward.
   			cameraPivot.localRotation = Quaternion.Slerp(
   				cameraPivot.localRotation,
   				Quaternion.Euler(-rotationY, 0, 0) * Quaternion.identity ,
   				0.1f
   			);
   			
   			// Walk is asked for first; the checks below change it to idle when there is no stick
   			// input, and it stays as walk while the character is in the air.
   			animate("walk");
   			
   			// Stick x maps to local right and stick y to local forward, so movement follows the
   			// way the body faces.
   			moveDirection = thisTransform.TransformDirection(new Vector3(leftFingerInput.x, 0, leftFingerInput.y));
			moveDirection *= speed;
	        
	        
	        if(moveDirection == Vector3.zero){
	        	animate("idle");
	        	print("idle...");
	        }
	        else if (character.isGrounded){
	        	animate("walk");
	        	print("walk...");
	        }
	        
			
			// Only the horizontal stick motion is passed to Move; no vertical part is added.
			character.Move(moveDirection*Time.smoothDeltaTime);
			
			jump = false;
		
	}

//Animate Player
public void animate(string theanimation)
 {
 // Nothing happens without an Animation component, and names other than the three below are
 // ignored.
 if (!_animation) {return;}

  switch (theanimation) {
  	case "idle" :
  		_animation.CrossFade(idleAnimation.name);
   break;
   
   case "walk" :
   	_animation.CrossFade(walkAnimation.name);
   break;
   
   case "hit" :
  		_animation.CrossFade(hitAnimation.name);
   break;
   }
 }
	
}
