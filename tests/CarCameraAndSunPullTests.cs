/*
 * Checks two scripts in the frame loop. The car camera (raltelinMouseOrbit) finds the clone of the
 * car GUIController2 names and steps through its view targets on "btCamSelect". Held
 * "CinamaCamera" with mouse input orbits it, stopping short of a collider in the way. Magnetic
 * pulls rigidbodies toward the sun, harder when closer and when the sun is heavier.
 */
using UnityEngine;
using Xunit;

/// <summary>The car camera (raltelinMouseOrbit with GUIController2), and the sun's pull (Magnetic).</summary>
public class CarCameraAndSunPullTests : Scene
{
	[Fact]
	public void CarCameraFindsTheChosenCarCyclesViewsAndOrbitsShortOfObstacles()
	{
		Make("ConnectionGUI", Vector3.zero, typeof(GUIController2)).GetComponent<GUIController2>().CarType = "Buggy";
		// The car is a prefab, so only its clone at x 100 is live; every camera position below is
		// offset from that clone.
		var car = new GameObject("Buggy", true);
		foreach (var view in new[] { "CamerTargetOutCar", "CamerTargetInCar", "CamerTargetCinimatic", "CamerTargetfrontCar" })
			new GameObject(view, true).transform.SetParent(car.transform, false);
		car.transform.Find("CamerTargetOutCar").localPosition = new Vector3(0, 2, -6);
		car.transform.Find("CamerTargetInCar").localPosition = new Vector3(0, 1, 0);
		car.transform.Find("CamerTargetCinimatic").localPosition = new Vector3(0, 1, 0);
		car.transform.Find("CamerTargetfrontCar").localPosition = new Vector3(0, 1, 3);
		Object.Instantiate(car, new Vector3(100, 0, 0), Quaternion.identity);
		var camera = new GameObject("Camera").AddComponent<raltelinMouseOrbit>();

		Engine.Frames(1);
		Assert.Equal("(100.0, 2.0, -6.0)", camera.transform.position.ToString());
		Tap("btCamSelect");
		Assert.Equal("(100.0, 1.0, 0.0)", camera.transform.position.ToString());
		Tap("btCamSelect");
		// The cycle so far shows three positions: behind at (0, 2, -6), then (0, 1, 0), then in
		// front at (0, 1, 3).
		Assert.Equal("(100.0, 1.0, 3.0)", camera.transform.position.ToString());
		Tap("btCamSelect");
		// A third tap brings the camera back to the first view behind the car.
		Assert.Equal("(100.0, 2.0, -6.0)", camera.transform.position.ToString());

		Input.SetAxis("Mouse X", 18);
		Input.Hold("CinamaCamera");
		Engine.Frames(1);
		// The orbit puts the camera 10 units from the car's point at (100, 1, 0), on its -x side.
		Assert.Equal("(90.0, 1.0, 0.0)", camera.transform.position.ToString());
		Input.SetAxis("Mouse X", 0);
		// The rock is a unit box centred on x 95, between the orbit point and the camera.
		Make("Rock", new Vector3(95, 1, 0), typeof(Collider));
		Engine.Frames(1);
		// The camera stops at 96.8, on the car's side of the rock's face at x 95.5.
		Assert.Equal("(96.8, 1.0, 0.0)", camera.transform.position.ToString());
	}

	[Fact]
	public void SunPullsBodiesTowardItHarderWhenHeavier()
	{
		var sun = Make("Sun", Vector3.zero, typeof(Rigidbody), typeof(Magnetic));
		// Kinematic, so the sun itself is not drawn toward the bodies.
		sun.rigidbody.isKinematic = true;
		var near = Body("Near", new Vector3(10, 0, 0), Vector3.zero);
		var far = Body("Far", new Vector3(0, 0, -20), Vector3.zero);
		sun.rigidbody.mass = 1000000;
		Engine.Frames(10);
		Assert.True(near.transform.position.x < 10 && far.transform.position.z > -20);
		// Near is 10 away and far is 20; 0.2 against 0.05 is a quarter, the inverse square of
		// twice the distance.
		Assert.Equal(0.2f, -near.rigidbody.velocity.x, 2);
		Assert.Equal(0.05f, far.rigidbody.velocity.z, 2);
		sun.rigidbody.mass = 2000000;
		Engine.Frames(10);
		// Doubling the mass adds 0.4 in the next ten frames instead of 0.2, so the total is 0.2 +
		// 0.4 = 0.6.
		Assert.Equal(0.6f, -near.rigidbody.velocity.x, 2);
	}
}
