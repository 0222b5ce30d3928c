using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
	readonly StringWriter output = new StringWriter();
	const string Parked = "(-1.00, -1.00, 0.00)";

	public JobTests () {
		Engine.Clear();
		Screen.width = 800; Screen.height = 480;
		Console.SetOut(output);
	}

	static GameObject Make (string name, float x = 0, float y = 0) {
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	static string At (Component c) { return c.transform.position.ToString(); }

	// Steps one frame of 0.1 s and returns what it printed.
	string Frame (params Touch[] touches) {
		Input.touches = touches;
		output.GetStringBuilder().Clear();
		Engine.Step(0.1f);
		return output.ToString().Replace(Environment.NewLine, "|");
	}

	static Touch Finger (TouchPhase phase, float x, float y, float dx = 0, float dy = 0) {
		return new Touch { fingerId = 1, phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) };
	}

	static Texture2D[] Textures () {
		return Enumerable.Range(0, 8).Select(i => new Texture2D(1, 1) { name = "caustic" + i }).ToArray();
	}

	static GameObject MainCamera (float x, float y) {
		var cam = Make("camera", x, y);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	[Fact]
	public void DrawHierarchy_draws_a_white_line_from_each_transform_below_the_root_to_its_parent () {
		var root = Make("root");
		var child = Make("child", 1);
		child.transform.parent = root.transform;
		Make("grandchild", 1, 2).transform.parent = child.transform;
		root.AddComponent<DrawHierarchy>();
		var white = " RGBA(1.000, 1.000, 1.000, 1.000)|";
		Assert.Equal("DrawLine (1.00, 0.00, 0.00) (0.00, 0.00, 0.00)" + white + "DrawLine (1.00, 2.00, 0.00) (1.00, 0.00, 0.00)" + white, Frame());
	}

	androidmove Player (bool animated = true) {
		var player = Make("player");
		player.AddComponent<CharacterController>();
		if (animated) player.AddComponent<Animation>();
		var move = player.AddComponent<androidmove>();
		move.cameraPivot = Make("pivot").transform;
		move.cameraPivot.parent = player.transform;
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		move.idleAnimation = new AnimationClip { name = "idle" };
		move.walkAnimation = new AnimationClip { name = "walk" };
		move.hitAnimation = new AnimationClip { name = "hit" };
		move.moveOutline = Make("outline").AddComponent<GUITexture>();
		move.movePad = Make("pad").AddComponent<GUITexture>();
		move.jumpButton = Make("jump", 0.1f, 0.1f).AddComponent<GUITexture>();
		move.jumpButton.pixelInset = new Rect(0, 0, 40, 40);
		return move;
	}

	[Fact]
	public void androidmove_steers_the_character_with_a_left_half_touch () {
		var move = Player();
		var animation = move.GetComponent<Animation>();
		Assert.Equal("idle...|", Frame());
		Assert.Equal(Parked + Parked, At(move.movePad) + At(move.moveOutline));
		Assert.True(animation.IsPlaying("idle"));
		Assert.Equal((WrapMode.Loop, 2f, 2), (animation["walk"].wrapMode, animation["walk"].speed, animation["hit"].layer));

		Frame(Finger(TouchPhase.Began, 200, 120));
		Assert.Equal("(0.25, 0.25, 0.00)(0.25, 0.25, 0.00)", At(move.movePad) + At(move.moveOutline));

		// A 50 px drag is half the stick: 2 units a second along the facing (+x), 0.2 in the frame.
		Assert.Equal("walk...|", Frame(Finger(TouchPhase.Moved, 200, 170)));
		Assert.Equal("(0.25, 0.35, 0.00)(0.20, 0.00, 0.00)", At(move.movePad) + At(move));
		Assert.True(animation.IsPlaying("walk"));

		// Past moveStickDiff the stick stays at 1 and the knob 100 px from the center.
		Frame(Finger(TouchPhase.Moved, 200, 400));
		Assert.Equal("(0.25, 0.46, 0.00)(0.60, 0.00, 0.00)", At(move.movePad) + At(move));

		Assert.Equal("idle...|", Frame(Finger(TouchPhase.Ended, 200, 400)));
		Assert.Equal(Parked + Parked, At(move.movePad) + At(move.moveOutline));
		Assert.Equal(Vector2.zero, move.leftFingerInput);
	}

	[Fact]
	public void androidmove_turns_with_a_right_half_drag_and_holds_the_pitch () {
		var move = Player();
		Frame(Finger(TouchPhase.Began, 600, 240));
		Frame(Finger(TouchPhase.Moved, 610, 340, 10, 100));
		Assert.Equal((25f, 20f), (move.rotationX, move.rotationY));
		// Eased 10% of the way: yaw from 90 towards 115, pivot pitch from 0 towards -20.
		Assert.Equal("(0.00, 92.50, 0.00)(358.00, 0.00, 0.00)", move.transform.rotation.eulerAngles.ToString() + move.cameraPivot.localEulerAngles);
		Assert.Null(move.leftFingerID);
	}

	[Fact]
	public void androidmove_never_starts_the_pad_on_the_jump_button_and_runs_without_animation () {
		var move = Player(animated: false);
		Assert.Equal("ERROR - NO ANIMATION...|idle...|", Frame());
		Frame(Finger(TouchPhase.Began, 100, 60));
		Assert.Null(move.leftFingerID);
		Assert.Equal(Parked, At(move.movePad));
	}

	[Fact]
	public void backmeshes_makes_the_mesh_double_sided () {
		var quad = Make("quad");
		var n = new Vector3(0, 0, -1);
		var v = new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0) };
		var mesh = quad.AddComponent<MeshFilter>().mesh = new Mesh {
			vertices = v, uv = v.Select(p => (Vector2)p).ToArray(), normals = new[] { n, n, n, n }, triangles = new[] { 0, 1, 2, 0, 2, 3 } };
		quad.AddComponent<backmeshes>();
		Frame();
		Assert.Equal(v.Concat(v), mesh.vertices);
		Assert.Equal(new Vector2(1, 0), mesh.uv[7]);
		Assert.Equal(new[] { n, n, n, n, -n, -n, -n, -n }, mesh.normals);
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 6, 5, 4, 7, 6 }, mesh.triangles);
	}

	[Fact]
	public void causticScript_shows_the_projector_only_below_the_water () {
		var cam = MainCamera(3, -20);
		var projector = Make("projector").AddComponent<Projector>();
		projector.material = new Material(Shader.Find("Projector/Multiply"));
		projector.gameObject.AddComponent<causticScript>().causticTextures = Textures();
		Time.time = 1.3f;
		Frame();
		Assert.Equal((true, 40f, "(3.00, -6.00, 0.00)"), (projector.enabled, projector.fieldOfView, At(projector)));
		Assert.Equal("caustic4", projector.material.GetTexture("_ShadowTex").name);
		cam.transform.position = new Vector3(3, 1, 0);
		Frame();
		Assert.False(projector.enabled);
	}

	[Fact]
	public void causticsSetup_adds_the_camera_layers_and_sets_the_shader_globals () {
		var cam = MainCamera(3, -2);
		cam.transform.rotation = Quaternion.Euler(10, 30, 0);
		cam.GetComponent<Camera>().depth = 5;
		var setup = Make("caustics").AddComponent<causticsSetup>();
		setup.causticTextures = Textures();
		setup.waterLevel = 7;
		Frame();
		var layers = cam.transform.GetComponentsInChildren<Camera>().Skip(1);
		Assert.Equal("Caustics Camera (0.00, 0.00, 0.00) 6 SolidColor -17 Custom/Caustics RenderType|Water Camera (0.00, 0.00, 0.00) 7 Skybox 16  ",
			string.Join("|", layers.Select(c => $"{c.name} {c.transform.localPosition} {c.depth} {c.clearFlags} {c.cullingMask} {c.replacementShader?.name} {c.replacementTag}")));
		Assert.Equal((7f, 4.5f, 2f), (Shader.GetGlobalFloat("_WaterLevel"), Shader.GetGlobalFloat("_MaxDepth"), Shader.GetGlobalFloat("_TextureScale")));
		Assert.Equal(Color.white, Shader.GetGlobalColor("_CausticsColor"));
		Assert.Equal("caustic0", Shader.GetGlobalTexture("_CausticTex").name);
		Time.time = 1.3f;
		Frame();
		Assert.Equal("caustic4", Shader.GetGlobalTexture("_CausticTex").name);
	}

	[Fact]
	public void freeLookCam_moves_along_its_axes_and_turns_with_the_mouse () {
		var look = Make("look").AddComponent<freeLookCam>();
		Input.axes["Vertical"] = Input.axes["Horizontal"] = 1;
		Input.axes["Mouse X"] = 5;
		Input.axes["Mouse Y"] = 3;
		Frame();
		Assert.Equal("(2.00, 0.00, 2.00)(354.00, 10.00, 0.00)", At(look) + look.transform.localEulerAngles);
		// Tilted up, the next step forward climbs.
		Input.axes.Clear();
		Input.axes["Vertical"] = 1;
		Frame();
		Assert.True(look.transform.position.y > 0.2f);
	}

	[Fact]
	public void introtapplay_plays_loads_main_and_ignores_a_click_on_nothing () {
		MainCamera(0, 0).AddComponent<GUILayer>();
		Make("guiPlay", 0.5f, 0.5f).AddComponent<GUITexture>().pixelInset = new Rect(-50, -20, 100, 40);
		var loading = Make("loading").transform;
		Make("intro").AddComponent<introtapplay>().loadingimg = loading;
		Application.levels["main"] = () => Make("level main");
		Frame();
		Assert.Equal(1000, loading.position.x);

		Input.mouseHeld = true;
		Input.mousePosition = new Vector3(10, 10, 0);
		Assert.Equal("", Frame());
		Assert.Equal(1000, loading.position.x);

		Input.mousePosition = new Vector3(400, 240, 0);
		Assert.Equal("guiPlay|%: 0|", Frame());
		Input.mouseHeld = false;
		Assert.Equal(-8, loading.position.x);
		Assert.Equal("%: 0.25|", Frame());
		Assert.Equal(10, loading.rotation.eulerAngles.y, 3);
		Frame(); Frame();
		Assert.Equal("level main", Engine.objects.Single().name);
	}
}
