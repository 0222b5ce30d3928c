// Stand-in for the Unity engine's cameras, shaders, meshes, animation, character controller and GUI elements
// (UnityEngine API), as far as the scripts call them. Nothing is drawn; settings are kept to be read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

	public class Camera : Behaviour {
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public Shader replacementShader;
		public string replacementTag;
		public static Camera main {
			get { return Engine.objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}
		public void CopyFrom (Camera other) { depth = other.depth; clearFlags = other.clearFlags; cullingMask = other.cullingMask; }
		public void SetReplacementShader (Shader shader, string replacementTag) { replacementShader = shader; this.replacementTag = replacementTag; }
	}

	public static class LayerMask {
		// The engine's built-in layers.
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		public static int NameToLayer (string layerName) { return System.Array.IndexOf(layers, layerName); }
	}

	public class Texture2D : Object {
		public Texture2D (int width, int height) {}
	}

	public class Shader : Object {
		static Dictionary<string, object> globals = new Dictionary<string, object>();
		public static Shader Find (string name) { return new Shader { name = name }; }
		public static void SetGlobalFloat (string name, float value) { globals[name] = value; }
		public static void SetGlobalColor (string name, Color value) { globals[name] = value; }
		public static void SetGlobalTexture (string name, Texture2D value) { globals[name] = value; }
		public static float GetGlobalFloat (string name) { return (float)globals[name]; }
		public static Color GetGlobalColor (string name) { return (Color)globals[name]; }
		public static Texture2D GetGlobalTexture (string name) { return (Texture2D)globals.GetValueOrDefault(name); }
	}

	public class Material : Object {
		Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
		public Material (Shader shader) {}
		public void SetTexture (string name, Texture2D value) { textures[name] = value; }
		public Texture2D GetTexture (string name) { return textures.GetValueOrDefault(name); }
	}

	public class Projector : Behaviour {
		public float fieldOfView = 60;
		public Material material;
	}

	public class Mesh : Object {
		public Vector3[] vertices, normals;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class AnimationClip : Object {}

	public enum WrapMode { Once = 1, Loop = 2 }

	public class AnimationState {
		public int layer;
		public WrapMode wrapMode;
		public float speed = 1;
	}

	// A state per clip name; CrossFade makes that clip the one playing.
	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		public AnimationState this[string name] { get { return states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState(); } }
		public void CrossFade (string animation) { playing = animation; }
		public bool IsPlaying (string name) { return playing == name; }
	}

	// No physics: Move takes the whole displacement, and the ground is flat at y = 0.
	public class CharacterController : Component {
		public bool isGrounded { get { return transform.position.y <= 0; } }
		public void Move (Vector3 motion) { transform.position += motion; }
	}

	public class GUIElement : Behaviour {
		public virtual bool HitTest (Vector3 screenPosition) { return false; }
	}

	// Its screen rectangle: transform.position in viewport units times the screen size, plus pixelInset in pixels.
	public class GUITexture : GUIElement {
		public Rect pixelInset;
		public override bool HitTest (Vector3 p) {
			float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
			return p.x >= x && p.x <= x + pixelInset.width && p.y >= y && p.y <= y + pixelInset.height;
		}
	}

	public class GUILayer : Behaviour {
		// The enabled GUI element under the point, or null.
		public GUIElement HitTest (Vector3 screenPosition) {
			return Engine.objects.SelectMany(o => o.components).OfType<GUIElement>().FirstOrDefault(e => e.enabled && e.HitTest(screenPosition));
		}
	}
}
