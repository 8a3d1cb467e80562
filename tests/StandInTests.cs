using UnityEngine;
using Xunit;

/// <summary>Rules of the engine's stand-in that the jobs rest on, where a fault could hide.</summary>
public class StandInTests : Scene
{
	[Fact]
	public void ChildrenFollowARotatedScaledParentAndKeepTheirPlaceWhenReparented()
	{
		var car = new GameObject("Car");
		car.transform.position = new Vector3(10, 0, 0);
		car.transform.rotation = Quaternion.Euler(0, 90, 0);
		car.transform.localScale = new Vector3(2, 2, 2);
		var seat = new GameObject("Seat").transform;
		seat.SetParent(car.transform, false);
		seat.localPosition = new Vector3(0, 1, 1);
		Assert.Equal("(12.0, 2.0, 0.0)", GameObject.Find("/Car/Seat").transform.position.ToString());
		Assert.Equal("(0.0, 90.0, 0.0)", seat.eulerAngles.ToString());

		var root = new GameObject("Root");
		root.transform.position = new Vector3(0, 5, 0);
		seat.parent = root.transform;
		Assert.Equal("(12.0, 2.0, 0.0)", seat.position.ToString());
		Assert.Equal("(12.0, -3.0, 0.0)", seat.localPosition.ToString());
	}
}
