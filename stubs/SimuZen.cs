// Stand-in for the SimuZen framework (the host program that loads ProductInstaller): configuration and services.
using System;
using System.Collections.Generic;
using SimuZen.Services;
using UnityEngine;
using Zenject;

namespace Lib
{
	public abstract class ProductInstaller : MonoInstaller
	{
	}

	public enum SimMode
	{
		Instructor,
		Replay,
		Simulation
	}

	public static class JALTALORMonoInstaller
	{
		public static Dictionary<string, bool> Configuration = new();
		public static SimMode SimMode;

		public static bool IsInstructorMode(this SimMode mode) => mode == SimMode.Instructor;

		public static bool IsReplayMode(this SimMode mode) => mode == SimMode.Replay;

		public static bool IsSimulationMode(this SimMode mode) => mode == SimMode.Simulation;
	}
}

namespace SimuZen.Services
{
	public interface IContextService
	{
		T GetVariableValue<T>(string name);
	}

	public interface IDeformableTerrainsOperationsService
	{
	}

	public class InitializableService : IInitializable
	{
		public void Initialize() => Debug.Log(GetType().Name + " initialized");
	}

	public class InitializableBehaviour : MonoBehaviour, IInitializable
	{
		public void Initialize() => Debug.Log(GetType().Name + " initialized");
	}
}

namespace SimuZen.Services.Orchestrator
{
	public class NetworkPhysicsManager : InitializableBehaviour
	{
	}
}

namespace SimuZen.Services.Algoryx
{
	public class AlgoryxNetworkPhysicsManager : Orchestrator.NetworkPhysicsManager
	{
	}

	public class AlgoryxCollisionsService : InitializableService
	{
	}

	public class AGXDynamicObjectsManager : InitializableBehaviour
	{
	}

	public class AGXStaticObjectsManager : InitializableService
	{
	}
}

namespace SimuZen.Services.Algoryx.Plugins
{
	public class CargoIsTranslatedBetweenZonesModule : InitializableBehaviour
	{
	}

	public class CargoIsTranslatedCheckingDistance : InitializableBehaviour
	{
	}
}

namespace SimuZen.Services.Orchestrator.Plugins.AlgorixPlugin
{
	public class AlgoryxSimulationPlugin : InitializableService
	{
	}
}

namespace SimuZen.Plugins.CollisionBroadcasterPlugin
{
	public class CargoCollisionPlugin : InitializableService
	{
	}
}

namespace Simuzen.DynamicObject.Services
{
	public class SceneObjectsService : InitializableService
	{
	}
}

namespace SimuZen.Vehicles
{
	public interface IUserVehicle
	{
	}

	public static class VehicleFactory
	{
		public class AlgoryxUserVehicleFactory : IFactory<int, Action<IUserVehicle>, IUserVehicle>
		{
		}
	}
}
