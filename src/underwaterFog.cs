/*
 * A component whose Start and Update are both empty.
 */
using UnityEngine;
using System;

[Serializable]
public class underwaterFog : MonoBehaviour {
	
	public void Start () {

	}
	
	public void Update () {
	
	}
	
}
