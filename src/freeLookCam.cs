/*
 * Flies the object along its own forward and right at 20 units per second from the movement axes,
 * and turns it with mouse motion; pitch builds up in rotationY with no clamp.
 */
using UnityEngine;
using System;

[Serializable]
public class freeLookCam : MonoBehaviour {

	private float moveSpeed = 20.0f;
	private float rotationY = 0.0f;
	
	public void Update () {
		//Move
		transform.position += Input.GetAxis ("Vertical") * transform.forward * moveSpeed * Time.deltaTime;
		transform.position += Input.GetAxis ("Horizontal") * transform.right * moveSpeed * Time.deltaTime;
		
		//Rotate
		var yaw = transform.localEulerAngles.y + Input.GetAxis ("Mouse X") * 2;
		rotationY += Input.GetAxis("Mouse Y") * 2;
		transform.localEulerAngles = new Vector3( -rotationY, yaw, 0 );
		
	}
	
}
