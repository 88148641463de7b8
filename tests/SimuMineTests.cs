/*
 * Builds small scenes of GameObjects, drives them with SendMessage calls such as Start and Update
 * or with button delegates, and checks the state the product's components leave behind. The scene
 * list, installer configuration, SimMode, pressed keys and AGX simulation are all static, so each
 * test first sets what it relies on, and Dispose clears the scene after every test. Two helpers
 * supply fixtures: one runs the product installer on a new container, and the other assembles a
 * complete wheel loader and sends it Start.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AGXUnity.Collide;
using AGXUnity.Model;
using Lib;
using Mock;
using SimuZen.Services.Algoryx;
using SimuZen.Services.Orchestrator;
using SimuZen.Services.Orchestrator.Plugins.AlgorixPlugin;
using SimuZen.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using Xunit;
using Zenject;
using static VehicleDynamics.AGX.WheelLoaderXEController.KickoutMode;

public class SimuMineTests : IDisposable
{
	/// <summary>
	/// ToList copies the list because Destroy removes from it; xUnit calls this after each test, so
	/// no GameObject reaches the next one.
	/// </summary>
	public void Dispose() => GameObject.scene.ToList().ForEach(UnityEngine.Object.Destroy);

	[Fact]
	public void DetectorsFindOrTakeTheTerrain()
	{
		var detector = new GameObject("Detector").AddComponent<AGXParticlesDetector>();
		// With no DeformableTerrain in the scene yet, terrain stays null; once one exists, sending
		// Start to the same detector is enough for it to pick that terrain up.
		detector.InitParticlesDetector();
		Assert.Null(detector.terrain);
		var terrain = new GameObject("Terrain").AddComponent<DeformableTerrain>();
		detector.gameObject.SendMessage("Start");
		var other = new GameObject("Other").AddComponent<AGXParticlesDetector>();
		other.InitParticlesDetector();
		var bucket = new GameObject("Bucket").AddComponent<BucketParticlesDetector>();
		bucket.SetDeformableTerrain(bucket.gameObject.AddComponent<DeformableTerrain>());
		Assert.Equal(new[] { terrain, terrain, bucket.GetComponent<DeformableTerrain>() }, new[] { detector.terrain, other.terrain, bucket.terrain });
	}

	[Fact]
	public void MassVariationReachesTheSubscriber()
	{
		var bucket = new GameObject("Bucket").AddComponent<BucketParticlesDetector>();
		// Raising the event with no subscriber must not throw, and only the value raised after
		// subscribing arrives.
		bucket.CallOnMassVariation(1);
		float received = 0;
		bucket.OnMassVariation += value => received = value;
		bucket.CallOnMassVariation(2.5f);
		Assert.Equal(2.5f, received);
	}

	[Fact]
	public void PipelineMeasuresTheSoilInsideItsCylinder()
	{
		var pipeline = new GameObject("Pipeline");
		pipeline.transform.position = new Vector3(5, -1, 5);
		var controller = pipeline.AddComponent<PipelineDepthController>();
		controller.terrainDeformable = new GameObject("Terrain").AddComponent<DeformableTerrain>();
		controller.terrainDeformable.MaximumDepth = 1.5f;
		controller.cylinder = pipeline.AddComponent<Cylinder>();
		(controller.cylinder.Radius, controller.cylinder.Height) = (1, 2);
		// The totals are private double fields read by reflection, so the expected boxed values
		// must be doubles; 0 or 6 as int would not equal them.
		var fields = new[] { "totalVolume", "totalMass" }.Select(name => typeof(PipelineDepthController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance));
		pipeline.SendMessage("Update");
		Assert.Equal(new object[] { 0.0, 0.0 }, fields.Select(f => f.GetValue(controller)));
		pipeline.SendMessage("Start");
		pipeline.SendMessage("Update");
		// Traced through the terrain classes: cells have size 1 with centres at x+0.5, -(y+0.5),
		// z+0.5, and depth 1.5 gives layers y 0 and 1. Centres within radius 1 of (5, 5) have x
		// and z in {4, 5}, and both layers lie within 1 of y -1, which gives 8 cells. Occupancy is
		// 1.5 - y clamped to 0..1, so 4×1 + 4×0.5 = 6, and 6 × 1600 = 9600.
		Assert.Equal(new object[] { 6.0, 9600.0 }, fields.Select(f => f.GetValue(controller)));
	}

	[Fact]
	public void SceneAGXWritesTheSimulationWhenMIsPressed()
	{
		var path = @"C:\Simulators\scene.agx";
		File.Delete(path);
		var scene = new GameObject("SceneAGX");
		// The simulation is static and shared by every ScriptComponent, so objects from other
		// tests may also be in the file; hence Contains rather than an exact match.
		scene.AddComponent<DeformableTerrain>().GetInitialized<DeformableTerrain>();
		scene.AddComponent<SceneAGX>();
		scene.SendMessage("Update");
		Assert.False(File.Exists(path));
		Input.KeysDown.Add(KeyCode.M);
		scene.SendMessage("Update");
		// KeysDown holds a key until it is removed, so M is cleared at once.
		Input.KeysDown.Clear();
		Assert.Contains("agxTerrain.Terrain", File.ReadAllLines(path));
		File.Delete(path);
	}

	private static DiContainer Install()
	{
		var installer = new GameObject("Installer").AddComponent<SimuMineProductInstaller>();
		installer.Container = new DiContainer();
		installer.InstallBindings();
		return installer.Container;
	}

	[Theory]
	[InlineData(null)]
	[InlineData(false)]
	public void WithoutAlgoryxTheNetworkPhysicsManagerIsBound(bool? enabled)
	{
		// Covers both a missing key and false; the dictionary is replaced because other tests set
		// the flag in the shared one.
		JALTALORMonoInstaller.Configuration = enabled == null ? new() : new() { ["Algorix_Enabled"] = enabled.Value };
		var container = Install();
		var manager = container.Resolve<NetworkPhysicsManager>();
		// Resolve takes the first binding that offers a type, so the first IInitializable binding
		// must yield the manager, and Same needs a cached AsSingle instance behind both lookups.
		Assert.Same(manager, container.Resolve<IInitializable>());
		Assert.Contains(manager.gameObject, GameObject.scene);
	}

	[Theory]
	[InlineData(SimMode.Instructor)]
	[InlineData(SimMode.Replay)]
	[InlineData(SimMode.Simulation)]
	public void WithAlgoryxThePluginServicesAndVehicleFactoryAreBound(SimMode mode)
	{
		JALTALORMonoInstaller.Configuration["Algorix_Enabled"] = true;
		JALTALORMonoInstaller.SimMode = mode;
		var container = Install();
		var initializables = container.ResolveAll<IInitializable>();
		Assert.Contains(initializables, i => i is AlgoryxSimulationPlugin);
		Assert.Contains(initializables, i => i is AlgoryxNetworkPhysicsManager);
		Assert.Same(GameObject.Find("CargoModules").transform, GameObject.Find("CargoIsTranslatedModule").transform.parent);
		Assert.IsType<VehicleFactory.AlgoryxUserVehicleFactory>(container.Resolve<IFactory<int, Action<IUserVehicle>, IUserVehicle>>());
		// Contracts match exactly, so the Algoryx subclass does not count; First finds no
		// NetworkPhysicsManager binding and throws.
		Assert.Throws<InvalidOperationException>(() => container.Resolve<NetworkPhysicsManager>());
	}

	private static MockWheelLoaderInput WheelLoader()
	{
		var wheelLoader = new GameObject("WheelLoader");
		foreach (var type in new[] { typeof(MockWheelLoaderInput), typeof(WheelLoaderDriveTrain), typeof(WheelLoaderXEController), typeof(XEGearBox), typeof(XEThrottle), typeof(XEBrakes), typeof(WheelLoaderInputManager) })
		{
			wheelLoader.AddComponent(type);
		}
		wheelLoader.SendMessage("Start");
		return wheelLoader.GetComponent<MockWheelLoaderInput>();
	}

	[Fact]
	public void LeversDriveTheWheelLoaderOnlyWithExternalInputs()
	{
		var input = WheelLoader();
		var driveTrain = input.GetComponent<WheelLoaderDriveTrain>();
		var controller = input.GetComponent<WheelLoaderXEController>();
		var brakes = input.GetComponent<XEBrakes>();
		Func<object> state = () => (driveTrain.IsEngineStarted(), input.GetComponent<XEThrottle>().NormalizedThrottle, controller.Steer, driveTrain.Clutch, brakes.NormalizedBrake, controller.Bucket, controller.Boom, brakes.ParkingBrake);
		(input.Ignition, input.Throttle, input.Steer, input.Clutch, input.FrontBrake, input.Bucket, input.Boom, input.Parking) = (true, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, true);
		input.gameObject.SendMessage("Update");
		// External inputs are off, so Update passes no lever on and every part keeps its default.
		Assert.Equal((false, 0f, 0f, 0f, 0f, 0f, 0f, false), state());
		input.externalInputsEnabled = true;
		input.gameObject.SendMessage("Update");
		Assert.Equal((true, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, true), state());
	}

	[Fact]
	public void ButtonsReachTheirActionsUntilDestroyed()
	{
		var input = WheelLoader();
		var gearBox = input.GetComponent<XEGearBox>();
		var throttle = input.GetComponent<XEThrottle>();
		var controller = input.GetComponent<WheelLoaderXEController>();
		controller.SetBoom(0.7f);
		input.EventLeverGearShift(XEGearBox.LeverGears.R);
		// This toggle locks the throttle, so setting it to 1 is ignored and it stays 0; floating
		// mode then turns on, so the boom's top-mode button gives Floating.
		input.EventToogleThrottleLocked();
		throttle.NormalizedThrottle = 1;
		input.EventFloatingModeEnableToogle();
		input.EventKickoutBoomTopModeActive();
		input.EventKickoutBucketBottomModeActive();
		input.EventKickoutBoomButtonToogle();
		input.EventKickoutBoomSavePos();
		Assert.Equal((XEGearBox.LeverGears.R, 0f, Floating, Bottom, true, 0.7f), (gearBox.Lever, throttle.NormalizedThrottle, controller.KickoutBoomMode, controller.KickoutBucketMode, controller.KickoutBoomButtonActive, controller.KickoutBoomPos));
		controller.SetBucket(0.2f);
		input.EventLeverGearShift(XEGearBox.LeverGears.F);
		// The second toggles unlock the throttle and turn floating mode off, so the bucket's
		// top-mode button now gives Top.
		input.EventToogleThrottleLocked();
		input.EventFloatingModeEnableToogle();
		input.EventKickoutBucketTopModeActive();
		input.EventKickoutBoomBottomModeActive();
		input.EventKickoutBucketButtonToogle();
		input.EventKickoutBucketSavePos();
		// Gear starts at 1: up, up, down and progressive up give 2, 3, 2 and then 3.
		new[] { input.EventGearUp, input.EventGearUp, input.EventGearDown, input.EventProgressiveGearUp }.ToList().ForEach(button => button());
		Assert.Equal((XEGearBox.LeverGears.F, false, Bottom, Top, true, 0.2f, 3), (gearBox.Lever, throttle.IsThrottleLocked, controller.KickoutBoomMode, controller.KickoutBucketMode, controller.KickoutBucketButtonActive, controller.KickoutBucketPos, gearBox.Gear));
		UnityEngine.Object.Destroy(input.gameObject);
		// ?.Invoke allows the delegate to have been cleared on destroy; either way the gear must
		// stay 3.
		input.EventGearUp?.Invoke();
		Assert.Equal(3, gearBox.Gear);
	}
}
