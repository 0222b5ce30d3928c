/*
 * Every frame, draws a white debug line from each descendant transform under this object to its
 * parent, tracing the hierarchy in the editor views.
 */
using UnityEngine;
using System;

[Serializable]
public class DrawHierarchy : MonoBehaviour {

	public void DrawLineToChildren(Transform transform)
	{
	  var children = transform.GetComponentsInChildren<Transform>();
	 
	  for(var i=0;i<children.Length;i++)
	    if (children[i]!=transform)
	       Debug.DrawLine(children[i].position, children[i].parent.position, Color.white);
	}

	public void Update ()
	{
   		DrawLineToChildren(transform);
	}
	
}
