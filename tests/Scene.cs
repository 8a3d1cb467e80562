/*
 * Base for the tests: each constructor resets the engine's static world, points PlayerPrefs at a
 * new temporary file and zeroes the static CommetRemoved count. Parallel runs are turned off
 * because all tests share that static state. Make, Body and Tap build objects and drive input
 * inside the frame loop.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the player afresh, with its own PlayerPrefs file.</summary>
public abstract class Scene
{
	protected Scene()
	{
		Engine.Reset();
		PlayerPrefs.path = Path.GetTempFileName();
		MouseOrbit.CommetRemoved = 0;
	}

	protected static GameObject Make(string name, Vector3 position, params Type[] components)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		foreach (var type in components)
			go.AddComponent(type);
		return go;
	}

	protected static GameObject Body(string name, Vector3 position, Vector3 velocity)
	{
		var go = Make(name, position, typeof(Rigidbody), typeof(Collider));
		go.rigidbody.velocity = velocity;
		return go;
	}

	/// <summary>
	/// The extra frame after the release lets scripts see the key go up before the test checks
	/// anything.
	/// </summary>
	protected static void Tap(string name)
	{
		Input.Hold(name);
		Engine.Frames(1);
		Input.Release(name);
		Engine.Frames(1);
	}
}
