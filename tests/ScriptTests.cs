using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each script runs in the levels as the example builds them, on an 800x480 screen.
public class ScriptTests {
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// String form of viewport (-1, -1, 0), where the pad and outline sit while no finger steers.
	/// </summary>
	const string Parked = "(-1.00, -1.00, 0.00)";

	/// <summary>
	/// xUnit builds a fresh instance per test, so this clear runs before each test and Find sees
	/// only that test's objects.
	/// </summary>
	public ScriptTests () {
		Engine.Clear();
		Console.SetOut(output);
	}

	static T Find<T> (string name) where T : Component { return Engine.objects.Single(o => o.name == name).GetComponent<T>(); }

	static string At (Component c) { return c.transform.position.ToString(); }

	// Steps one frame of 0.1 s and returns what it printed.
	string Frame (params Touch[] touches) {
		// Touches last until the next Frame call replaces them; Frame() with no arguments sends an
		// empty array.
		Input.touches = touches;
		output.GetStringBuilder().Clear();
		Engine.Step(0.1f);
		return output.ToString().Replace(Environment.NewLine, "|");
	}

	static Touch Finger (TouchPhase phase, float x, float y, float dx = 0, float dy = 0) {
		return new Touch { fingerId = 1, phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) };
	}

	[Fact]
	public void DrawHierarchy_draws_a_white_line_from_each_transform_below_the_root_to_its_parent () {
		var root = Program.Make("root");
		var child = Program.Make("child", 1);
		child.transform.parent = root.transform;
		Program.Make("grandchild", 1, 2).transform.parent = child.transform;
		root.AddComponent<DrawHierarchy>();
		var white = " RGBA(1.000, 1.000, 1.000, 1.000)|";
		// Child (1, 0, 0) draws to the root and grandchild (1, 2, 0) to the child; the root has no
		// parent and draws nothing.
		Assert.Equal("DrawLine (1.00, 0.00, 0.00) (0.00, 0.00, 0.00)" + white + "DrawLine (1.00, 2.00, 0.00) (1.00, 0.00, 0.00)" + white, Frame());
	}

	[Fact]
	public void androidmove_steers_the_character_with_a_left_half_touch () {
		Program.Level();
		var move = Find<androidmove>("Player");
		var animation = move.GetComponent<Animation>();
		Assert.EndsWith("idle...|", Frame());
		Assert.Equal(Parked + Parked, At(move.movePad) + At(move.moveOutline));
		Assert.True(animation.IsPlaying("idle"));

		Frame(Finger(TouchPhase.Began, 200, 120));
		// Touch (200, 120) on the 800x480 screen is viewport (0.25, 0.25).
		Assert.Equal("(0.25, 0.25, 0.00)(0.25, 0.25, 0.00)", At(move.movePad) + At(move.moveOutline));

		// A 50 px drag is half the stick: 2 units a second along the facing, 0.2 in the frame.
		Assert.EndsWith("walk...|", Frame(Finger(TouchPhase.Moved, 200, 170)));
		Assert.Equal("(0.25, 0.35, 0.00)(0.00, 0.00, 0.20)", At(move.movePad) + At(move));
		Assert.True(animation.IsPlaying("walk"));

		// Past moveStickDiff the stick stays at 1 and the knob 100 px from the center.
		Frame(Finger(TouchPhase.Moved, 200, 400));
		// The knob sits at 120 + 100 = 220 px, and 220 / 480 gives 0.46; z gains 0.4 on top of
		// 0.2, so a full stick moves 4 units a second.
		Assert.Equal("(0.25, 0.46, 0.00)(0.00, 0.00, 0.60)", At(move.movePad) + At(move));

		Assert.EndsWith("idle...|", Frame(Finger(TouchPhase.Ended, 200, 400)));
		Assert.Equal(Parked + Parked, At(move.movePad) + At(move.moveOutline));
		Assert.Equal(Vector2.zero, move.leftFingerInput);
	}

	[Fact]
	public void androidmove_turns_with_a_right_half_drag_and_holds_the_pitch () {
		Program.Level();
		var move = Find<androidmove>("Player");
		Frame(Finger(TouchPhase.Began, 600, 240));
		Frame(Finger(TouchPhase.Moved, 610, 340, 10, 100));
		Assert.Equal((25f, 20f), (move.rotationX, move.rotationY));
		// Eased 10% of the way: yaw towards 25, pivot pitch towards -20.
		Assert.Equal("(0.00, 2.50, 0.00)(358.00, 0.00, 0.00)", move.transform.rotation.eulerAngles.ToString() + move.cameraPivot.localEulerAngles);
		Assert.Null(move.leftFingerID);
		// A finger held still turns no further.
		Frame(Finger(TouchPhase.Stationary, 610, 340));
		Assert.Equal(25f, move.rotationX);
	}

	[Fact]
	public void androidmove_never_starts_the_pad_on_the_jump_button_and_runs_without_animation () {
		var player = Program.Make("player");
		player.AddComponent<CharacterController>();
		var move = player.AddComponent<androidmove>();
		move.cameraPivot = Program.Make("pivot").transform;
		move.moveOutline = Program.Button("outline", 0, 0, 128);
		move.movePad = Program.Button("pad", 0, 0, 64);
		move.jumpButton = Program.Button("jump", 0.1f, 0.15f, 80);
		// With no Animation component, the first frame prints the error before idle.
		Assert.Equal("ERROR - NO ANIMATION...|idle...|", Frame());
		// (80, 72) is the jump button's center: viewport (0.1, 0.15) times 800x480, and its 80 px
		// square spans x 40 to 120 and y 32 to 112.
		Frame(Finger(TouchPhase.Began, 80, 72));
		Assert.Null(move.leftFingerID);
		Assert.Equal(Parked, At(move.movePad));
	}

	[Fact]
	public void backmeshes_makes_the_mesh_double_sided () {
		Program.Level();
		Frame();
		var mesh = Find<MeshFilter>("Quad").mesh;
		Assert.Equal(mesh.vertices.Take(4), mesh.vertices.Skip(4));
		Assert.Equal(mesh.uv.Take(4), mesh.uv.Skip(4));
		Assert.Equal(mesh.normals.Take(4).Select(n => -n), mesh.normals.Skip(4));
		// The copy's triangles are offset by 4 and swap each triangle's last two corners, which
		// reverses the winding.
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 6, 5, 4, 7, 6 }, mesh.triangles);
	}

	[Fact]
	public void causticScript_shows_the_projector_only_below_the_water () {
		Program.Level();
		var projector = Find<Projector>("Projector");
		Time.time = 1.3f;
		Frame();
		Assert.Equal((true, 40f, "(0.00, 9.20, -10.00)"), (projector.enabled, projector.fieldOfView, At(projector)));
		Assert.Equal("caustic4", projector.material.GetTexture("_ShadowTex").name);
		// Camera.main finds the camera that Level tagged MainCamera; this moves it one unit above
		// the water.
		Camera.main.transform.position = new Vector3(0, 1, 0);
		Frame();
		Assert.False(projector.enabled);
	}

	[Fact]
	public void causticsSetup_adds_the_camera_layers_and_sets_the_shader_globals () {
		Program.Level();
		Frame();
		// Skip(1) drops the main camera's own Camera, which GetComponentsInChildren lists first.
		var layers = Camera.main.transform.GetComponentsInChildren<Camera>().Skip(1);
		// -17 is every layer bit except 16, the bit of layer 4, which the stub's LayerMask names
		// Water; the null shader and tag print as empty, leaving two trailing spaces.
		Assert.Equal("Caustics Camera (0.00, 0.00, 0.00) 1 SolidColor -17 Custom/Caustics RenderType|Water Camera (0.00, 0.00, 0.00) 2 Skybox 16  ",
			string.Join("|", layers.Select(c => $"{c.name} {c.transform.localPosition} {c.depth} {c.clearFlags} {c.cullingMask} {c.replacementShader?.name} {c.replacementTag}")));
		Assert.Equal((0f, 4.5f, 2f), (Shader.GetGlobalFloat("_WaterLevel"), Shader.GetGlobalFloat("_MaxDepth"), Shader.GetGlobalFloat("_TextureScale")));
		Assert.Equal(Color.white, Shader.GetGlobalColor("_CausticsColor"));
		Assert.Equal("caustic0", Shader.GetGlobalTexture("_CausticTex").name);
		Time.time = 1.3f;
		Frame();
		Assert.Equal("caustic4", Shader.GetGlobalTexture("_CausticTex").name);
	}

	[Fact]
	public void freeLookCam_moves_along_its_axes_and_turns_with_the_mouse () {
		Program.Level();
		var look = Find<freeLookCam>("Main Camera");
		Input.axes["Vertical"] = Input.axes["Horizontal"] = 1;
		Input.axes["Mouse X"] = 5;
		Input.axes["Mouse Y"] = 3;
		Frame();
		// 354 is a 6-degree upward tilt: a negative x angle wrapped into 0 to 360.
		Assert.Equal("(2.00, -1.00, -8.00)(354.00, 10.00, 0.00)", At(look) + look.transform.localEulerAngles);
		// Tilted up, the next step forward climbs.
		Input.axes.Clear();
		Input.axes["Vertical"] = 1;
		Frame();
		Assert.True(look.transform.position.y > -0.8f);
	}

	[Fact]
	public void introtapplay_plays_loads_main_and_ignores_a_click_on_nothing () {
		Program.Intro();
		// Intro registers no level, and a finished load runs Application.levels["main"].
		Application.levels["main"] = Program.Level;
		var loading = Find<Transform>("loading");
		Frame();
		Assert.Equal(1000, loading.position.x);

		Input.mouseHeld = true;
		Input.mousePosition = new Vector3(10, 10, 0);
		Assert.Equal("", Frame());
		Assert.Equal(1000, loading.position.x);

		Input.mousePosition = new Vector3(400, 240, 0);
		Assert.Equal("guiPlay|%: 0|", Frame());
		Assert.Equal(-8, loading.position.x);
		// Held on, the button starts no second load.
		Assert.Equal("guiPlay|%: 0.25|", Frame());
		Input.mouseHeld = false;
		Assert.Equal(10, loading.rotation.eulerAngles.y, 3);
		// The load's progress is printed before each step adds 0.25, so it stands at 0.5 here;
		// these two frames bring it to 1, and the stub then clears the scene and builds the main
		// level.
		Frame(); Frame();
		Assert.Equal("Main Camera,Caustics,Projector,Player", string.Join(",", Engine.objects.Take(4).Select(o => o.name)));
	}
}
