/*
 * At start, places two extra cameras on the main camera. The first draws everything except the
 * Water layer with a caustics replacement shader; the second then draws only the Water layer on
 * top. Water level, depth falloff, texture scale and colour are published as global shader values,
 * and each Update swaps the global caustic texture to the current animation frame.
 */
using UnityEngine;
using System;

[Serializable]
public class causticsSetup : MonoBehaviour {
	
	public Texture2D[] causticTextures;
	public int causticsFramesPerSecond = 16;
	
	private int numberOfFrames;
	private int frame;
	
	public float waterLevel;
	public float depthFalloff = 4.5f;
	public float textureScale = 2;
	public Color causticsColor = Color.white;
	
	public void Start() {
	
		// The caustics layer
		var lightCamera = new GameObject("Caustics Camera");
		Camera lCam = lightCamera.AddComponent<Camera>();
		lCam.CopyFrom(Camera.main);
		
		lCam.transform.parent = Camera.main.transform;
		lCam.transform.localPosition = Vector3.zero;
		lCam.transform.localRotation = Quaternion.identity;
		
		// Depths copied from the main camera plus 1 and plus 2 set the draw order: main camera,
		// then caustics, then water.
		lCam.depth += 1;
		lCam.clearFlags = CameraClearFlags.SolidColor;
		// Every layer bit is set except Water's.
		lCam.cullingMask = ~(1 << LayerMask.NameToLayer("Water"));
		// Objects whose shaders have no matching RenderType tag are not drawn by this camera.
		lCam.SetReplacementShader(Shader.Find ("Custom/Caustics"), "RenderType");
		
		
		// Second camera for the water shader to grab
		var waterCamera = new GameObject("Water Camera");
		Camera wCam = waterCamera.AddComponent<Camera>();
		wCam.CopyFrom(Camera.main);
		
		wCam.transform.parent = Camera.main.transform;
		wCam.transform.localPosition = Vector3.zero;
		wCam.transform.localRotation = Quaternion.identity;
		
		wCam.depth += 2;
		wCam.clearFlags = CameraClearFlags.Skybox;
		wCam.cullingMask = 1 << LayerMask.NameToLayer("Water");
		
		
		numberOfFrames = causticTextures.Length;
		Shader.SetGlobalFloat("_WaterLevel", waterLevel);
		Shader.SetGlobalFloat("_MaxDepth", depthFalloff);
		Shader.SetGlobalFloat("_TextureScale", textureScale);
		Shader.SetGlobalColor("_CausticsColor", causticsColor);
		
	}
	
	public void Update() {
		// Same wrap as time times rate modulo frame count; with 16 fps and 8 textures the sequence
		// repeats every half second.
		frame = (int)((Time.time * causticsFramesPerSecond) % numberOfFrames);
		Shader.SetGlobalTexture("_CausticTex", causticTextures[frame] );
	}
	
}
