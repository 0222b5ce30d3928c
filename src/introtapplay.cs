using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class introtapplay : MonoBehaviour
{
	public Transform loadingimg;
	bool loading;
	GUILayer hit;

	public void Start () {
		// Hit tests go through the main camera's GUILayer, so that camera needs one.
		hit = (GUILayer)Camera.main.GetComponent(typeof(GUILayer));
		int num = 1000;
		Vector3 vector = this.loadingimg.position;
		// x = 1000 parks the loading image out of view until play is tapped.
		vector.x = num;
		this.loadingimg.position = vector;
		this.loading = false;
	}

	public void Update () {
		if (Input.GetMouseButton(0))
		{
			GUIElement gUIElement = this.hit.HitTest(Input.mousePosition);
			if (gUIElement != null)
			{
				MonoBehaviour.print(gUIElement.name);
				string name = gUIElement.name;
				if (name == "guiPlay" && !this.loading)
				{
					this.loading = true;
					int num = -8;
					Vector3 vector = this.loadingimg.position;
					// x = -8 brings the loading image into view.
					vector.x = num;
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
			MonoBehaviour.print("%: " + async.progress);
			// Spins 5 degrees about y once per frame until loading ends.
			this.loadingimg.Rotate(0, 5, 0);
			yield return null;
		}
	}

	public void Main () {
	}
}
