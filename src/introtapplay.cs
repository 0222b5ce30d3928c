/*
 * Shows a play screen that loads the "main" scene. Start parks the loading image offscreen at x
 * 1000. While the left button is held over the GUI element named "guiPlay", Update moves the image
 * to x -8 and starts an asynchronous load, which spins the image each frame until done.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class introtapplay : MonoBehaviour
{
	public Transform loadingimg;
	bool loading;
	GUILayer guiLayer;

	public void Start () {
		guiLayer = Camera.main.GetComponent<GUILayer>();
		Vector3 vector = this.loadingimg.position;
		vector.x = 1000;
		this.loadingimg.position = vector;
		this.loading = false;
	}

	public void Update () {
		if (Input.GetMouseButton(0))
		{
			// This runs on every frame the button is held, not only on the first press.
			GUIElement element = this.guiLayer.HitTest(Input.mousePosition);
			if (element != null)
			{
				print(element.name);
				if (element.name == "guiPlay" && !this.loading)
				{
					this.loading = true;
					Vector3 vector = this.loadingimg.position;
					vector.x = -8;
					this.loadingimg.position = vector;
					// Started once: while loading, a held button starts no other load.
					this.StartCoroutine(this.loadlevel());
				}
			}
		}
	}

	public IEnumerator loadlevel () {
		yield return this.StartCoroutine(this.LoadLevel());
	}

	public IEnumerator LoadLevel () {
		AsyncOperation async = Application.LoadLevelAsync("main");
		while (!async.isDone)
		{
			print("%: " + async.progress);
			// The image turns 5 degrees about y each frame, so its spin speed follows the frame
			// rate.
			this.loadingimg.Rotate(0, 5, 0);
			yield return null;
		}
	}

	public void Main () {
	}
}
