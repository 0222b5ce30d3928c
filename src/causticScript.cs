/*
 * Shows animated caustics through a Projector that is enabled only while the main camera is below
 * waterLevel. The projector follows the camera and steps through causticTextures at
 * causticsFramesPerSecond.
 */
using UnityEngine;
using System;

[Serializable]
public class causticScript : MonoBehaviour {

	public Texture2D[] causticTextures;
	public int causticsFramesPerSecond = 16;
	
	private int numberOfFrames;
	private int frame;
	
	private Projector projector;
	
	public float waterLevel;
	public float depthFalloff = 4.5f;
	public float textureScale = 2;
	public Color causticsColor = Color.white;
	public Camera maincam;
	
	public Color thecolor;
	
	public Color acolor = new Vector4(0.7f,1,0.7f,0.1f);
	

	public void Start() {
		maincam = Camera.main;
		projector = GetComponent<Projector>();
		numberOfFrames = causticTextures.Length;
	}
	
	public void Update() {
		
		if(maincam.transform.position.y < waterLevel){
		projector.fieldOfView = 40;
		projector.enabled = true;}
		
		else {projector.enabled = false; return;}
		
			projector.transform.position = maincam.transform.position;
			var projectorPosition = projector.transform.position;
			// The projector is raised 10 units plus a fifth of the camera's absolute height; a
			// camera at y -20 puts it 14 units above the camera.
			projectorPosition.y = projector.transform.position.y +(10 + Mathf.Abs(maincam.transform.position.y)/5);
			projector.transform.position = projectorPosition;

		// At 16 frames per second with 8 textures, at 2.3 s this gives 36.8 % 8 = 4.8, which is
		// cast to frame 4.
		frame = (int)((Time.time * causticsFramesPerSecond) % numberOfFrames);
		projector.material.SetTexture("_ShadowTex", causticTextures[frame] );
	}
	
}
