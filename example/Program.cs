// The start: Unity's and the SimuZen framework's part.
using System;
using AGXUnity.Collide;
using AGXUnity.Model;
using Lib;
using Mock;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using Zenject;

// Each argument is either agx, which sets the Algorix_Enabled flag, or the exact, case-sensitive
// name of a SimMode member; anything else makes Enum.Parse throw.
foreach (var arg in args)
{
	if (arg == "agx")
	{
		JALTALORMonoInstaller.Configuration["Algorix_Enabled"] = true;
	}
	else
	{
		JALTALORMonoInstaller.SimMode = Enum.Parse<SimMode>(arg);
	}
}

var installer = new GameObject("SimuMineProductInstaller").AddComponent<SimuMineProductInstaller>();
installer.Container = new DiContainer();
installer.InstallBindings();
// ResolveAll builds an instance for each binding that offers IInitializable, and each is then
// initialized in binding order.
foreach (var initializable in installer.Container.ResolveAll<IInitializable>())
{
	initializable.Initialize();
}

var terrain = new GameObject("Terrain").AddComponent<DeformableTerrain>();
new GameObject("ParticlesDetector").AddComponent<AGXParticlesDetector>();
var bucket = new GameObject("Bucket").AddComponent<BucketParticlesDetector>();
bucket.OnMassVariation += value => Debug.Log("Mass variation: " + value);
var pipeline = new GameObject("Pipeline");
// Position, radius and height must be set before Start, when Cylinder copies them into its native
// geometry.
pipeline.transform.position = new Vector3(5, -1, 5);
var depthController = pipeline.AddComponent<PipelineDepthController>();
depthController.cylinder = pipeline.AddComponent<Cylinder>();
(depthController.cylinder.Radius, depthController.cylinder.Height) = (1, 2);
depthController.terrainDeformable = terrain;
new GameObject("SceneAGX").AddComponent<SceneAGX>();
var wheelLoader = new GameObject("WheelLoader");
var input = wheelLoader.AddComponent<MockWheelLoaderInput>();
var driveTrain = wheelLoader.AddComponent<WheelLoaderDriveTrain>();
var controller = wheelLoader.AddComponent<WheelLoaderXEController>();
var gearBox = wheelLoader.AddComponent<XEGearBox>();
var throttle = wheelLoader.AddComponent<XEThrottle>();
wheelLoader.AddComponent<XEBrakes>();
wheelLoader.AddComponent<WheelLoaderInputManager>();

// Start must reach every component before the lever and button delegates below are used.
SendToAll("Start");
(input.externalInputsEnabled, input.Ignition, input.Throttle, input.Boom) = (true, true, 0.6f, 0.4f);
input.EventLeverGearShift(XEGearBox.LeverGears.F);
input.EventGearUp();
// Input keeps M down for every later Update, so SceneAGX writes the simulation during the Update
// below.
Input.KeysDown.Add(KeyCode.M);
SendToAll("Update");
bucket.SetDeformableTerrain(terrain);
bucket.CallOnMassVariation(250);
Debug.Log($"Wheel loader: lever {gearBox.Lever}, gear {gearBox.Gear}, throttle {throttle.NormalizedThrottle}, boom {controller.Boom}, engine running {driveTrain.IsEngineStarted()}");

void SendToAll(string methodName)
{
	// A snapshot is iterated because a handler may create or destroy GameObjects, which would
	// change the scene list during the loop.
	foreach (var gameObject in GameObject.scene.ToArray())
	{
		gameObject.SendMessage(methodName);
	}
}
