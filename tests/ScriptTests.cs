/*
 * Runs each of the other scripts on its own object in the engine's frame loop. Each test feeds
 * input or places bodies, steps frames and checks positions, counts, renderer and light flags,
 * files or the loaded level. Prefabs stand in for projectiles, so only their live clones are
 * counted.
 */
using System;
using Object = UnityEngine.Object;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The other scripts: each on its object in the frame loop, fed input.</summary>
public class ScriptTests : Scene
{
	[Fact]
	public void DestroyersRemoveBodiesEnteringOnceAndLetThePlanePass()
	{
		// Both destroyers are triggers; the plane sits on the sun and must survive it.
		var hole = Make("Hole", new Vector3(0, 0, 0), typeof(Collider), typeof(CometDestroyer));
		var sun = Make("Sun", new Vector3(10, 0, 0), typeof(Rigidbody), typeof(Collider), typeof(CometDestroyerExceptPlane));
		hole.GetComponent<Collider>().isTrigger = true;
		sun.GetComponent<Collider>().isTrigger = true;
		var plane = Make("Plane", new Vector3(10, 0, 0), typeof(Collider));
		var dust = Body("1", new Vector3(0, 5, 0), new Vector3(0, -50, 0));
		var comet = Body("2", new Vector3(10, 5, 0), new Vector3(0, -50, 0));
		// Both triggers reach this one in the same frame: it is counted once.
		var both = Body("3", new Vector3(5, 0, 0), Vector3.zero);
		// Scaled to 10 wide around x 5, the box spans x 0 to 10 and reaches the hole and the sun
		// at once.
		both.transform.localScale = new Vector3(10, 1, 1);

		Engine.Frames(8);

		// Destroyed objects compare equal to null through Object's operator.
		Assert.True(dust == null && comet == null && both == null);
		Assert.True(plane);
		// Three bodies removed give exactly three, so no body is counted twice.
		Assert.Equal(3, MouseOrbit.CommetRemoved);
	}

	[Fact]
	public void EmittersLaunchOnTheirKeysUpToTheirCaps()
	{
		// A prefab, so the counts below see only its clones.
		var dust = new GameObject("Dust", true);
		dust.AddComponent<Rigidbody>();
		// Each case gives the emitter's name, its hold key, its single-press key and its launch
		// cap.
		foreach (var (name, held, pressed, cap) in new[] { ("Creator Far", "3", "8", 161), ("Creator Medium", "2", "9", 141), ("Creator Near", "1", "0", 121) })
		{
			var emiter = Make(name, new Vector3(0, 10, 0), typeof(Emiter)).GetComponent<Emiter>();
			emiter.projectile = dust.rigidbody;
			(emiter.minForce, emiter.maxForce, emiter.minMass) = (2, 4, 1);
			emiter.MaxMass(3);
			Engine.Frames(30);
			// A press launches once, on a frame that falls on a tick.
			for (int i = 0; i < 3 && emiter.noInstantiate == 0; i++)
				Tap(pressed);
			Input.Hold(pressed);
			// Holding the press key for 20 frames adds no launch beyond the first.
			Engine.Frames(20);
			Input.Release(pressed);
			Assert.Equal(1, emiter.noInstantiate);
			Assert.InRange(emiter.clone.velocity.z, 10, 20);
			Assert.InRange(emiter.clone.mass, 1, 3);
			Input.Hold(held);
			Engine.Frames(1000);
			Input.Release(held);
			// The cap includes the launch from the press key.
			Assert.Equal(cap, emiter.noInstantiate);
			Assert.Equal(cap, Object.FindObjectsOfType(typeof(Rigidbody)).Count(b => b.name == "Dust(Clone)"));
			Object.Destroy(emiter.gameObject);
			foreach (var clone in Object.FindObjectsOfType(typeof(Rigidbody)))
				Object.Destroy(clone);
			Engine.Frames(1);
		}
	}

	[Fact]
	public void CreatorClonesItsProjectileEachFrame()
	{
		var ball = new GameObject("Ball", true);
		ball.AddComponent<Rigidbody>();
		var creator = Make("Creator", new Vector3(1, 2, 3), typeof(Creator)).GetComponent<Creator>();
		(creator.projectile, creator.size, creator.mass) = (ball, 0.5f, 7);

		Engine.Frames(3);

		// The prefab is left out of the finds, so only the three clones match.
		var clones = GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == "Ball(Clone)").ToArray();
		Assert.Equal(3, clones.Length);
		Assert.Equal(3, creator.NumberOfParticles);
		// Each clone is placed at the creator's position with its size as scale and its mass.
		Assert.All(clones, c => Assert.Equal((new Vector3(1, 2, 3), 0.5f, 7f), (c.transform.position, c.transform.localScale.x, c.rigidbody.mass)));
	}

	[Fact]
	public void TorchStartsOffAndFlipsOnRelease()
	{
		var torch = Make("Spot", Vector3.zero, typeof(Light), typeof(TorchToggle));
		Engine.Frames(1);
		Assert.False(torch.light.enabled);
		Input.Hold("toggleTorch");
		Engine.Frames(3);
		// Holding does nothing; the light flips only on release.
		Assert.False(torch.light.enabled);
		Input.Release("toggleTorch");
		Engine.Frames(1);
		Assert.True(torch.light.enabled);
		Tap("toggleTorch");
		Assert.False(torch.light.enabled);
	}

	[Fact]
	public void SpaceFlipsTheRenderer()
	{
		var thing = Make("Thing", Vector3.zero, typeof(Renderer), typeof(RendererToggle));
		Input.Hold("space");
		Engine.Frames(3);
		// Three frames of holding space flip the renderer once, not once per frame.
		Assert.False(thing.renderer.enabled);
		Input.Release("space");
		Tap("space");
		Assert.True(thing.renderer.enabled);
	}

	[Fact]
	public void ScreenshotsAreNamedByDateTimeAndCountOnGameTime()
	{
		var capture = Make("Shots", Vector3.zero, typeof(ScreenshotCapture)).GetComponent<ScreenshotCapture>();
		capture.updateInterval = 1;
		Engine.Frames(1);
		Assert.Equal(1, capture.ShotCount);
		// Eight date digits, an hour from 00 to 12, minutes, seconds, then "_" and the shot count.
		Assert.Matches(new Regex(@"^\d{8}(0\d|1[0-2])[0-5]\d[0-5]\d_1$"), capture.PicName);
		Assert.True(File.Exists(capture.PicName + ".png"));
		File.Delete(capture.PicName + ".png");
		Engine.Frames(29);
		Assert.Equal(1, capture.ShotCount);
		// With an interval of 1, the second shot comes 30 frames after the first.
		Engine.Frames(1);
		Assert.Equal(2, capture.ShotCount);
		Assert.EndsWith("_2", capture.PicName);
		File.Delete(capture.PicName + ".png");
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LevelFadeCoversTheLoadAndGoesAway(bool byTexture)
	{
		Engine.Scenes.Add(("First", () => new GameObject("Old")));
		Engine.Scenes.Add(("Second", () => new GameObject("New")));
		Application.LoadLevel(0);
		Engine.Frames(1);
		var picture = new Texture2D(2, 2);
		if (byTexture)
			LevelLoadFade.FadeAndLoadLevel("Second", picture, 0.2f);
		else
			LevelLoadFade.FadeAndLoadLevel(1, new Color(1, 0, 0), 0.2f);
		var fade = GameObject.Find("Fade");
		Engine.Frames(5);
		Assert.Equal(0.6f, fade.guiTexture.color.a, 3);
		var texture = fade.guiTexture.texture;
		// A colour is turned into a generated texture whose pixels hold it; a given picture is
		// used as is.
		Assert.True(byTexture ? texture == picture : ((Texture2D)texture).GetPixel(0, 0).r == 1);
		Engine.Frames(8);
		Assert.Equal("Second", Application.loadedLevelName);
		// The fade object survives the level load while the old scene's object is gone.
		Assert.True(GameObject.Find("New") && !GameObject.Find("Old") && fade);
		Assert.InRange(fade.guiTexture.color.a, 0.5f, 0.95f);
		Engine.Frames(15);
		Assert.False(fade);
		// The generated texture is destroyed with the fade, but a picture passed in stays alive.
		Assert.Equal(byTexture, (bool)texture);
	}

	[Fact]
	public void SwarmCameraFollowsTheHerdAndOrbits()
	{
		var target = new GameObject("Target");
		var camera = new GameObject("Main Camera Left");
		foreach (var p in new[] { new Vector3(2, 0, 0), new Vector3(4, 6, 8) })
			Make("Herd", p).tag = "Herbivour";
		var swarm = camera.AddComponent<CometOrbitCamera>();
		swarm.target = target.transform;
		Engine.Frames(4100);
		Assert.Equal(new Vector3(3.5f, 3.5f, 4.5f).ToString(), target.transform.position.ToString());
		// The camera sits at the target plus (2, 0, -10), with no turn yet.
		Assert.Equal(new Vector3(5.5f, 3.5f, -5.5f).ToString(), camera.transform.position.ToString());
		Assert.Equal(2, swarm.CommetCount);

		Input.SetAxis("Mouse X", 18);
		Input.Hold("mouse 2");
		Engine.Frames(1);
		Input.Hold("space");
		Engine.Frames(1);
		// One frame of Mouse X 18 with the middle button turns the offset 180 degrees around the
		// target.
		Assert.Equal(new Vector3(3.5f, 3.5f, 4.5f) + Quaternion.Euler(0, 180, 0) * new Vector3(2, 0, -10) + "", camera.transform.position + "");
		// Space turns the GUI off.
		Assert.False(swarm.GuiActive);

		// With the herd gone, the target stays where it was.
		foreach (var herd in GameObject.FindGameObjectsWithTag("Herbivour"))
			Object.Destroy(herd);
		Engine.Frames(2);
		Assert.Equal(new Vector3(3.5f, 3.5f, 4.5f).ToString(), target.transform.position.ToString());
	}

	[Fact]
	public void KeyboardOrbitHidesWhatStandsBetweenAndShowsItAgain()
	{
		var target = new GameObject("Target");
		var wall = Make("Wall", new Vector3(0, 0, -30), typeof(Collider), typeof(Renderer));
		wall.transform.localScale = new Vector3(4, 4, 4);
		var camera = new GameObject("Main Camera Left").AddComponent<MouseOrbit1>();
		camera.SetTarget(target.transform);
		Engine.Frames(6);
		// The camera settles 65 behind the target, so the wall at z -30 lies between them and is
		// hidden.
		Assert.Equal(new Vector3(0, 0, -65).ToString(), camera.transform.position.ToString());
		Assert.False(wall.renderer.enabled);

		Input.SetAxis("Horizontal", 18);
		Engine.Frames(1);
		Input.SetAxis("Horizontal", 0);
		Engine.Frames(8);
		// One frame of Horizontal 18 turns the view 90 degrees; the wall is no longer between and
		// is shown again.
		Assert.Equal(new Vector3(-65, 0, 0).ToString(), camera.transform.position.ToString());
		Assert.True(wall.renderer.enabled);
	}
}
