/*
 * Plays through level runs in the gameplay scene: stops and passengers, lifting and delivering the
 * load, traffic damage, the fuel tank, the milk levels and pedestrians. Objects are placed with
 * "move" and given a speed with "speed", then time is advanced with "wait". Results are read from
 * GM, Controls and scene objects, and private fields are read through Field. On level 2 the stops
 * are children 3 and 4 of GM.Levels[1].
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : Game
{
	/// <summary>
	/// Reads a private instance field by reflection. GetField returns null for an unknown name, so
	/// GetValue then throws.
	/// </summary>
	static T Field<T> (object o, string name) => (T)o.GetType ().GetField (name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue (o);

	[Fact]
	public void G8_AStopParksOpensTheDoorWalksThePassengersAndTheLastShowsTheEndPoint ()
	{
		Level (2, true);
		var stop = GM.Levels[1].transform.GetChild (3).gameObject;
		// Parking at the stop (z 38) fills ParkingImage to 0.5 after 0.5 s. By 1.1 s the bus sits
		// exactly at the stop's z and the image is gone.
		Type ("move Bus 0 0 38", "wait 0.5");
		Assert.Equal (0.5f, Get<Image> ("ParkingImage").fillAmount, 1);
		Type ("wait 0.6");
		Assert.Equal (stop.transform.position.z, GM.Bus.transform.position.z);
		Assert.Null (Find ("ParkingImage"));
		Type ("wait 0.6");
		// At about 1.7 s the door opens at speed 1 and its sound plays.
		Assert.True (GM.BusDoor.isPlaying && GM.BusDoor["Door"].speed == 1 && GM.dooropen.isPlaying);
		Type ("wait 2");
		// At 3.7 s the passengers' Speed is 0.6, the side camera has depth 1, the gameplay UI is
		// hidden and the bus brakes. The stop's child 3 and its renderer are off, and one stop
		// remains.
		Assert.Equal (0.6f, stop.transform.GetChild (0).GetComponent<Animator> ().GetFloat ("Speed"));
		Assert.True (GM.SideCam.camera.depth == 1 && !Find ("GameplayUI") && Controls.isBraking);
		Assert.True (!stop.transform.GetChild (3).gameObject.activeSelf && !stop.renderer.enabled);
		Assert.Equal (1, GM.StopsCount);
		Type ("wait 3");
		// At 6.7 s the door closes at speed −0.5 and braking ends; by 9.7 s the UI and the bus
		// camera are back.
		Assert.True (GM.BusDoor["Door"].speed == -0.5f && GM.doorclose.isPlaying && !Controls.isBraking);
		Type ("wait 3");
		Assert.True (Find ("GameplayUI"));
		Assert.Same (GM.Bus, GM.currentCamTarget);
		Assert.Null (Find ("EndPoint"));
		// The end point appears only after the second stop, at (30, 0, 78), has been served.
		Type ("move Bus 30 0 78", "wait 4");
		Assert.True (Find ("EndPoint"));
	}

	[Fact]
	public void TheDoorSideFollowsTheStopsAngleAndTheOtherStopIsNext ()
	{
		Level (2, true);
		var stop = GM.Levels[1].transform.GetChild (3).GetComponent<StopCollision> ();
		// Arriving from z 42 leaves the private isRight false, while arriving from z 38 sets it.
		// 3.5 s later objectsList holds only the other stop, child 4.
		Type ("move Bus 0 0 42", "wait 0.1");
		Assert.False (Field<bool> (stop, "isRight"));
		Type ("move Bus 0 0 38", "wait 0.1");
		Assert.True (Field<bool> (stop, "isRight"));
		Type ("wait 3.5");
		var left = Field<List<GameObject>> (GM, "objectsList");
		Assert.Same (GM.Levels[1].transform.GetChild (4).gameObject, Assert.Single (left));
	}

	[Fact]
	public void G10_TheLoadIsLiftedFillsTheLifterAndIsDeliveredLowAtTheEndPoint ()
	{
		Level (2, true);
		var load = Find ("Load").GetComponent<LiftObjectScript> ();
		// The load counts as lifted at heights 4 and 2.5 but not at 1. At x 0, z 0 a height of 3
		// fills the lifter and a height of 1 empties it.
		Type ("move Load -10 4 10", "wait 0.1");
		Assert.True (load.isLifted);
		Type ("move Load -10 2.5 10", "wait 0.1");
		Assert.True (load.isLifted);
		Type ("move Load -10 1 10", "wait 0.1");
		Assert.False (load.isLifted);
		Type ("move Load 0 3 0", "wait 0.1");
		Assert.True (GM.isLifterFull);
		Type ("move Load 0 1 0", "wait 0.1");
		Assert.False (GM.isLifterFull);
		// After both stops, the load at z 120 and height 2.5 is not yet delivered; lowered to 0.5
		// it ends the level as a success.
		Type ("move Bus 0 0 38", "wait 4", "move Bus 30 0 78", "wait 4", "move Load 0 2.5 120", "wait 0.1");
		Assert.Equal (GameManager.GameState.InGame, GM.gameState);
		Type ("move Load 0 0.5 120", "wait 0.1");
		Assert.Equal (GameManager.GameState.LevelSuccess, GM.gameState);
	}

	[Fact]
	public void ALoadCarriedAbove30FailsTheLevel ()
	{
		Level (2, true);
		// A load at height 31 fails the level within 0.1 s.
		Type ("move Load -10 31 10", "wait 0.1");
		Assert.Equal (GameManager.GameState.LevelFail, GM.gameState);
	}

	[Fact]
	public void G11_TrafficDamagesBySpeedShowsTheTextAndCrashesAtZero ()
	{
		Level (2, true);
		// A hit at speed 15 leaves the damage slider at 0.85 and shows TrafficText for under 2 s.
		// The same hit from a slider value of 0.1 reaches zero and crashes the bus.
		Type ("move Bus 20 0 14", "speed Bus 0 0 15", "wait 0.2", "speed Bus 0 0 0");
		Assert.Equal (0.85f, GM.damageSlider.value, 3);
		Assert.True (Find ("TrafficText"));
		Type ("wait 2");
		Assert.Null (Find ("TrafficText"));
		GM.damageSlider.value = 0.1f;
		Type ("move Bus 20 0 14", "speed Bus 0 0 15", "wait 0.2");
		Assert.Equal (GameManager.GameState.LevelFail, GM.gameState);
		Assert.Equal ("Bus Crashed", Get<Text> ("GameOverText").text);
	}

	[Fact]
	public void G16_FillingTheTankShowsTheOilFor7SecondsThenEndsTheLevel ()
	{
		Level (2, true);
		// Filling the tank hides its button within 0.3 s and shows the particles. 7 s later the
		// particles are gone and the level succeeds.
		Type ("UIController FillTankButton", "wait 0.3");
		Assert.Null (Find ("FillTankBtn"));
		Assert.True (Find ("Particles"));
		Type ("wait 7");
		Assert.Null (Find ("Particles"));
		Assert.Equal (GameManager.GameState.LevelSuccess, GM.gameState);
	}

	[Fact]
	public void G17_TheMilkVanLoadsAtTheShopAndEndsAfterServingBothCustomers ()
	{
		// Level 9 drives a vehicle tagged Vehicle. At the shop (−40, 0, 0) it loads within 2.2 s:
		// the shop is marked filled, hides its renderer and the counter shows 2 bottles. Each 3.1
		// s customer stop drops one bottle, and the second of the two drop points ends the level
		// as a success.
		Level (9, true);
		Assert.Equal ("Vehicle", GM.Bus.tag);
		Type ("move Bus -40 0 0", "wait 2.2");
		var shop = Find ("MilkShop").GetComponent<MilkManager> ();
		Assert.True (shop.isFilled && !shop.renderer.enabled);
		Assert.Equal ("2", Get<Text> ("MilkBottleNum").text);
		Type ("move Bus -40 0 40", "wait 3.1");
		Assert.Equal ("1", Get<Text> ("MilkBottleNum").text);
		Assert.Equal ("1/2", Get<Text> ("DropPoints_Num").text);
		Type ("move Bus -40 0 80", "wait 3.1");
		Assert.Equal (GameManager.GameState.LevelSuccess, GM.gameState);
	}

	[Fact]
	public void NoMilkIsDeliveredWithoutBottlesOrWhileMovingFast ()
	{
		Level (9, true);
		// Visiting the customer before the shop leaves DropPointsLeft at 0. After loading,
		// arriving at speed 3 shows no drop slider.
		Type ("move Bus -40 0 40", "wait 3.5");
		Assert.Equal (0, Find ("MilkShop").GetComponent<MilkManager> ().DropPointsLeft);
		Type ("move Bus -40 0 0", "wait 2.2", "move Bus -40 0 36", "speed Bus 0 0 3", "wait 0.5");
		Assert.Null (Find ("MilkDropSlider"));
	}

	[Fact]
	public void G18_TheTankerFillsAtTheCustomerOver10SecondsThenTheShopOpens ()
	{
		// On level 8 the shop's collider starts off. Parked at the customer, the tank fills over
		// 10 s and is half full at 5 s. Once it is full, the customer's collider is off, its
		// emitter stops and the shop's collider turns on.
		Level (8, true);
		var customer = Find ("MilkCustomer");
		Assert.False (Find ("MilkShop").collider.enabled);
		Type ("move Bus -40 0 40", "wait 5");
		Assert.Equal (0.5f, Get<Image> ("TankFill").fillAmount, 1);
		Assert.True (customer.GetComponent<ParticleEmitter> ().enabled);
		Type ("wait 5.1");
		Assert.Equal (1, Get<Image> ("TankFill").fillAmount);
		Assert.True (!customer.collider.enabled && !customer.GetComponent<ParticleEmitter> ().emit);
		Assert.True (Find ("MilkShop").collider.enabled);
	}

	[Fact]
	public void G19_PedestriansWalkAndGoWhenHit ()
	{
		Level (2, true);
		// The pedestrian walks at speed 1 with rotation frozen; driving into him at (−20, 0, 40)
		// removes him within 0.1 s.
		Assert.Equal (1, Get<Animator> ("Man").GetFloat ("Speed"));
		Assert.Equal (RigidbodyConstraints.FreezeRotation, Find ("Man").rigidbody.constraints);
		Type ("move Bus -20 0 40", "wait 0.1");
		Assert.Null (Find ("Man"));
	}
}
