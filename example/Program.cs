// The host's part, which the Unity engine plays in a game: builds the levels in code, reads device input
// a frame per line from standard input, steps a frame a line and prints what the scene shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Each new GameObject adds itself to Engine.objects, so the frame printout lists objects in
	/// creation order; the position is world space because no parent is set yet.
	/// </summary>
	public static GameObject Make (string name, float x = 0, float y = 0, float z = 0) {
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	/// <summary>
	/// pixelInset centers a size-by-size square on the viewport point: guiPlay at (0.5, 0.5) with
	/// size 100 covers x 350 to 450 and y 190 to 290 on the 800x480 screen.
	/// </summary>
	public static GUITexture Button (string name, float x, float y, float size) {
		var button = Make(name, x, y).AddComponent<GUITexture>();
		button.pixelInset = new Rect(-size / 2, -size / 2, size, size);
		return button;
	}

	/// <summary>
	/// Camera.main looks a camera up by this tag, so each level's camera needs it.
	/// </summary>
	static void MainCamera (GameObject cam) {
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
	}

	public static void Intro () {
		var cam = Make("Main Camera");
		MainCamera(cam);
		cam.AddComponent<GUILayer>();
		Button("guiPlay", 0.5f, 0.5f, 100);
		Make("intro").AddComponent<introtapplay>().loadingimg = Make("loading").transform;
	}

	// The water's surface is at y = 0, waterLevel's default.
	public static void Level () {
		var cam = Make("Main Camera", 0, -1, -10);
		MainCamera(cam);
		cam.AddComponent<freeLookCam>();
		// Blank placeholders for the caustic frames.
		var textures = Enumerable.Range(0, 8).Select(i => new Texture2D(64, 64) { name = "caustic" + i }).ToArray();
		Make("Caustics").AddComponent<causticsSetup>().causticTextures = textures;
		var projector = Make("Projector");
		projector.AddComponent<Projector>().material = new Material(Shader.Find("Projector/Multiply"));
		projector.AddComponent<causticScript>().causticTextures = textures;

		var player = Make("Player");
		player.AddComponent<CharacterController>();
		player.AddComponent<Animation>();
		player.AddComponent<DrawHierarchy>();
		var move = player.AddComponent<androidmove>();
		move.cameraPivot = Make("Camera Pivot", 0, 2).transform;
		// Parenting after placing keeps the pivot at world (0, 2, 0), because the parent setter
		// preserves world position.
		move.cameraPivot.parent = player.transform;
		move.idleAnimation = new AnimationClip { name = "idle" };
		move.walkAnimation = new AnimationClip { name = "walk" };
		move.hitAnimation = new AnimationClip { name = "hit" };
		// Viewport (-1, -1) lies off the 800x480 screen; the tests call this position Parked.
		move.moveOutline = Button("Move Outline", -1, -1, 128);
		move.movePad = Button("Move Pad", -1, -1, 64);
		move.jumpButton = Button("Jump Button", 0.9f, 0.15f, 80);

		// A unit square in its own z = 0 plane with normals along -z; uv copies each corner's x
		// and y through the Vector3-to-Vector2 conversion, and the triangles are 0-1-2 and 0-2-3.
		var quad = Make("Quad", 0, -1, 5);
		var normal = new Vector3(0, 0, -1);
		var corners = new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0) };
		quad.AddComponent<MeshFilter>().mesh = new Mesh {
			vertices = corners, uv = corners.Select(c => (Vector2)c).ToArray(),
			normals = new[] { normal, normal, normal, normal }, triangles = new[] { 0, 1, 2, 0, 2, 3 } };
		quad.AddComponent<backmeshes>();
	}

	/// <summary>
	/// Invariant culture keeps '.' as the decimal mark whatever the locale; a malformed word throws
	/// and ends the run.
	/// </summary>
	static float Number (string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static void Main () {
		// Registered before any frame, because a finished load looks its level up by name.
		Application.levels["main"] = Level;
		Intro();
		string line;
		for (var frame = 1; (line = Console.ReadLine()) != null; frame++) {
			var touches = new List<Touch>();
			// Axes and the mouse button last one line only; mousePosition keeps the last click's
			// value.
			Input.axes.Clear();
			Input.mouseHeld = false;
			// Commands split on ';' and words on spaces: touch id phase x y [dx dy], click x y, or
			// axis name value. For example, 'axis Mouse X 5' sets axis 'Mouse X' to 5, and any
			// other first word is skipped.
			foreach (var input in line.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) {
				var w = input.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				// The delta needs all seven words and is zero otherwise; phase names match without
				// regard to case.
				if (w[0] == "touch")
					touches.Add(new Touch { fingerId = int.Parse(w[1]), phase = Enum.Parse<TouchPhase>(w[2], true),
						position = new Vector2(Number(w[3]), Number(w[4])), deltaPosition = w.Length > 6 ? new Vector2(Number(w[5]), Number(w[6])) : Vector2.zero });
				else if (w[0] == "click") {
					Input.mouseHeld = true;
					Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
				}
				else if (w[0] == "axis") Input.axes[string.Join(" ", w[1..^1])] = Number(w[^1]);
			}
			Input.touches = touches.ToArray();
			Console.WriteLine("== frame " + frame);
			Engine.Step(1 / 30f);
			foreach (var o in Engine.objects) {
				var projector = o.GetComponent<Projector>();
				Console.WriteLine(o.name + " at " + o.transform.position + " turned " + o.transform.rotation.eulerAngles
					+ (projector ? (projector.enabled ? "" : " off") + " showing " + projector.material.GetTexture("_ShadowTex")?.name : ""));
			}
			Console.WriteLine("_CausticTex: " + Shader.GetGlobalTexture("_CausticTex")?.name);
		}
	}
}
