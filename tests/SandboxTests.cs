/*
 * Drives the particle sandbox through Sandbox.Command, one text command at a time, as a player
 * would. Commands step frames, move the mouse, hold, release or tap keys and buttons, set axes,
 * move sliders, click buttons and print the screen. Each test builds on a fresh engine from Scene
 * and a fresh Sandbox.Start. Most of them first call Play, which gets past the splash into
 * SolarSystemSim. Scene objects are found again by name after each step because scene loads
 * replace them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The particle sandbox, through the example's scenes and commands, as a player runs them.</summary>
public class SandboxTests : Scene
{
	/// <summary>
	/// Runs after Scene's constructor has reset the engine, so the sandbox starts on an empty
	/// world.
	/// </summary>
	public SandboxTests()
	{
		Sandbox.Start();
	}

	/// <summary>
	/// Commands run in order and all share one writer, so only printing commands such as "screen"
	/// add text to the result.
	/// </summary>
	static string Do(params string[] commands)
	{
		var output = new StringWriter();
		foreach (var command in commands)
			Sandbox.Command(command, output);
		return output.ToString();
	}

	/// <summary>
	/// Looked up on each use, so after a scene switch it finds the new camera rather than a
	/// destroyed one.
	/// </summary>
	static MouseOrbit Left => GameObject.Find("Main Camera Left").GetComponent<MouseOrbit>();
	static GameObject Sun => GameObject.Find("Sun");

	/// <summary>Past the splash, in SolarSystemSim, the pointer on the plane below the sun.</summary>
	static void Play() => Do("frames 205", "mouse 512 200");

	[Fact]
	public void SplashCountsDownThenLoadsTheSimulation()
	{
		Assert.Contains("Starts in... 5", Do("frames 1", "screen"));
		Assert.Contains("Instructions:", Do("screen"));
		Assert.Contains("Starts in... 3", Do("frames 80", "screen"));
		// After 199 frames in all the splash is still loaded; three more (202) load the
		// simulation, which is why Play steps 205.
		Do("frames 118");
		Assert.Equal("Splash", Application.loadedLevelName);
		Do("frames 3");
		Assert.Equal("SolarSystemSim", Application.loadedLevelName);
	}

	[Fact]
	public void MiddleMouseOrbitsAndZoomChangesTheDistance()
	{
		Play();
		var left = Left.transform;
		var right = GameObject.Find("Main Camera Right").transform;
		// The left camera starts 200 back and 2 to the side, pitched down by 30 degrees.
		Assert.Equal((Quaternion.Euler(30, 0, 0) * new Vector3(2, 0, -200)).ToString(), left.position.ToString());
		Do("axis Mouse X 18", "axis Mouse Y -100", "hold mouse 2", "frames 1", "release mouse 2", "axis btZoom 1", "frames 5");
		// One frame with the middle button turns the yaw from 0 to 90 and the pitch from 30 to 80;
		// five frames of zoom take the distance from 200 to 220.
		Assert.Equal((Quaternion.Euler(80, 90, 0) * new Vector3(2, 0, -220)).ToString(), left.position.ToString());
		// The right camera is the same orbit with the side offset mirrored to -2.
		Assert.Equal((Quaternion.Euler(80, 90, 0) * new Vector3(-2, 0, -220)).ToString(), right.position.ToString());
	}

	[Fact]
	public void LeftClickSelectsABodyButNotThePlaneOrLayerNine()
	{
		Play();
		var camera = Left.transform;
		// Placed 100 units straight ahead of the left camera, so the click at 512, 384 below lands
		// on it.
		var body = (Rigidbody)Object.Instantiate(Left.Dust, camera.position + camera.forward * 100, Quaternion.identity);
		Do("mouse 512 384", "tap mouse 0");
		Assert.Equal(body.transform, Left.target);
		// Clicking the plane below the sun leaves the selection unchanged.
		Do("mouse 512 200", "tap mouse 0");
		Assert.Equal(body.transform, Left.target);
		body.gameObject.layer = 9;
		// A body on layer 9 is passed over, and the click selects the sun.
		Do("mouse 512 384", "tap mouse 0");
		Assert.Equal(Sun.transform, Left.target);
		body.gameObject.layer = 0;
		Do("tap mouse 0");
		// Destroying the selected body makes the selection fall back to the sun within two frames.
		Object.Destroy(body.gameObject);
		Do("frames 2");
		Assert.Equal(Sun.transform, Left.target);
	}

	[Fact]
	public void RightMouseSpraysDustAndReleasingBothSpawnsACometUpToTheCap()
	{
		Play();
		Do("hold mouse 1", "frames 2");
		// Clones hang under Root and are named by their count, so "1" is the first particle
		// sprayed.
		var dust = GameObject.Find("/Root/1");
		Assert.Equal(Left.Dust, Left.Projectile);
		Assert.InRange(dust.transform.localScale.x, 0.1f, 0.25f);
		Assert.InRange(dust.rigidbody.mass, 100000, 200000);
		var toSun = Sun.transform.position - dust.transform.position;
		// Forward points at the sun: the distance between the two unit vectors is zero to three
		// places, shifted by 1 for the comparison.
		Assert.Equal(1, Vector3.Distance(dust.transform.forward, toSun.normalized) + 1, 3);
		Assert.True(dust.rigidbody.velocity.magnitude > 0.01f);
		// The horizontal velocity has no part along the line to the sun, so dust is launched
		// sideways around it.
		Assert.Equal(0, (dust.rigidbody.velocity.x * toSun.x + dust.rigidbody.velocity.z * toSun.z) / toSun.magnitude, 3);

		// Holding both buttons switches the projectile to the comet, and releasing them spawns it
		// as the second clone.
		Do("hold mouse 0", "frames 1", "release mouse 0", "release mouse 1", "frames 1");
		Assert.Equal(Left.Commet, Left.Projectile);
		Assert.Equal(2, Left.cloneInc);
		Assert.NotNull(GameObject.Find("/Root/2"));

		Do("hold mouse 1", "frames 120");
		// Holding right mouse for 120 more frames stops at the cap of 100 particles.
		Assert.Contains("Remaining Particles: 100/100", Do("screen"));
		Assert.Equal(100, Left.cloneInc);
	}

	[Fact]
	public void InfoPanelShowsTheSunOrTheClickedParticle()
	{
		Play();
		Do("hold mouse 1", "frames 3", "release mouse 1", "frames 40");
		var screen = Do("screen");
		Assert.Contains("Type : Sun\nMass(Gt) : 100000000\nSpawned Particles: 2\nDestroyed Particles: 0\nRemaining Particles: 2/100\nSolar System's life time: 00:00:01", screen);
		var camera = Left.transform;
		var body = (Rigidbody)Object.Instantiate(Left.Dust, camera.position + camera.forward * 100, Quaternion.identity);
		(body.name, body.mass) = ("7", 150000);
		screen = Do("mouse 512 384", "tap mouse 0", "screen");
		Assert.Contains("Type: ParticleName: 7\nSpeed : ", screen);
		// The panel shows the mass times 0.0000000001.
		Assert.Contains("Particle Mass(teragram) : " + 150000 * 0.0000000001f, screen);
		Assert.Contains("Right click and hold", screen);
		Assert.Contains("(07/10/2012)", screen);
	}

	[Fact]
	public void SlidersSetTheSunAndTheSpawnValues()
	{
		Play();
		Do("slide 0 5", "slide 1 0.25", "slide 2 2", "slide 3 0.5", "slide 4 0.75", "slide 5 0.2", "slide 6 1.5", "slide 7 0.6", "frames 1");
		Assert.Equal(2f, Time.timeScale);
		Assert.Equal(0.25f, Left.audio.volume);
		Assert.Equal(200000000f, Sun.rigidbody.mass);
		Assert.Equal(10f, Sun.transform.localScale.x);
		Assert.Equal((0.75f, 0.2f), (Left.maxMass, Left.minMass));
		// The forces come out 10000000000 times the 1.5 and 0.6 slid in.
		Assert.Equal((15000000000f, 6000000000f), (Left.maxForce, Left.minForce));
	}

	[Fact]
	public void SavedSettingsComeBackInTheirSceneOnly()
	{
		Play();
		// The settings are saved under the current scene, so Galaxy loads the default mass and
		// SolarSystemSim gets 200000000 back.
		Do("slide 2 2", "frames 1", "click Save these Settings for SolarSystemSim", "frames 1");
		Do("click Galaxy Mode - Beta", "frames 2");
		Assert.Equal(100000000f, Sun.rigidbody.mass);
		Do("click Solar System Mode - V1.1", "frames 2");
		Assert.Equal(200000000f, Sun.rigidbody.mass);
		Assert.Contains("Sun weight: 2", Do("screen"));
	}

	[Fact]
	public void ViewButtonSplitsBothCamerasAndBack()
	{
		Play();
		var right = GameObject.Find("Main Camera Right").camera;
		// The split takes 41 frames to reach its end values.
		Do("click Normal view", "frames 41");
		Assert.Equal((0f, 0.5f), (Left.camera.rect.x, Left.camera.rect.width));
		Assert.Equal((0.5f, 0.5f), (right.rect.x, right.rect.width));
		Assert.Contains("[View in 3D]", Do("screen"));
		var body = (Rigidbody)Object.Instantiate(Left.Dust, Left.transform.position + Left.transform.forward * 100, Quaternion.identity);
		// In split view the left camera covers the left half, so x 256 is the centre of its
		// viewport and aims at the body.
		Do("mouse 256 384", "tap mouse 0");
		Assert.Equal(body.transform, Left.target);
		Do("click View in 3D", "frames 41");
		Assert.Equal((1f, 0f), (Left.camera.rect.width, right.rect.width));
		Assert.Contains("[Normal view]", Do("screen"));
	}

	[Fact]
	public void SceneButtonsSwitchScenes()
	{
		Play();
		Do("click Galaxy Mode - Beta", "frames 1");
		Assert.Equal("Galaxy", Application.loadedLevelName);
		Assert.Contains("[Solar System Mode - V1.1]", Do("frames 1", "screen"));
		Do("click Solar System Mode - V1.1", "frames 1");
		Assert.Equal("SolarSystemSim", Application.loadedLevelName);
	}

	[Fact]
	public void BackgroundAndHaloToggle()
	{
		Play();
		var skybox = RenderSettings.skybox;
		Do("click Toggle Backround", "click Toggle Halo", "frames 1");
		// The first toggles clear the skybox and set halo strength to 0; the second ones restore
		// the skybox and 0.5.
		Assert.Equal((null, 0f), (RenderSettings.skybox, RenderSettings.haloStrength));
		Do("click Toggle Backround", "click Toggle Halo", "frames 1");
		Assert.Equal((skybox, 0.5f), (RenderSettings.skybox, RenderSettings.haloStrength));
	}

	[Fact]
	public void SpaceHidesThePanelsAndShowsTheHint()
	{
		Play();
		// Space hides the panels and shows only the hint; a second tap brings them back.
		var screen = Do("tap space", "screen");
		Assert.Contains("SpaceBar - Toggle GUI", screen);
		Assert.DoesNotContain("Time Scale", screen);
		screen = Do("tap space", "screen");
		Assert.DoesNotContain("SpaceBar - Toggle GUI", screen);
		Assert.Contains("Time Scale", screen);
	}
}
