/*
 * Registers dependency-injection bindings for the product, choosing between an AGX physics setup
 * and a plain network physics manager based on the Algorix_Enabled configuration flag. The AGX
 * path binds simulation plugins, collision services, dynamic and static object managers, cargo
 * modules, a networked AGX physics manager and a user vehicle factory.
 */
using Lib;
using SimuZen.Plugins.CollisionBroadcasterPlugin;
using SimuZen.Services.Algoryx;
using SimuZen.Services.Algoryx.Plugins;
using SimuZen.Services.Orchestrator;
using SimuZen.Services.Orchestrator.Plugins;
using SimuZen.Services.Orchestrator.Plugins.AlgorixPlugin;
using SimuZen.Vehicles;
using Simuzen.DynamicObject.Services;
using Zenject;

public class SimuMineProductInstaller : ProductInstaller
{

    [Inject]
    private SimuZen.Services.IContextService context;

    public override void InstallBindings()
    {
        // A missing key and a false value both select the non-AGX branch.
        if (JALTALORMonoInstaller.Configuration.TryGetValue("Algorix_Enabled", out bool AGX_enabled) && AGX_enabled)
        {
            InstallPlugins();
            InstallAlgoryxService();
            InstallDymanicObjectsService();
            InstallNetworkAGXPhysicsManager();
            // Vehicles are created from an int and a callback that receives the new vehicle, using
            // AlgoryxUserVehicleFactory.
            Container.BindIFactory<int, System.Action<IUserVehicle>, IUserVehicle>().FromFactory<VehicleFactory.AlgoryxUserVehicleFactory>();
        }
        else
        {
            InstallNetworkPhysicsManager();
        }
    }

    private void InstallNetworkAGXPhysicsManager()
    {
        // Creates one component on a new GameObject and binds that single instance to all of its
        // interfaces.
        Container.BindInterfacesTo<AlgoryxNetworkPhysicsManager>()
                .FromNewComponentOnNewGameObject()
                .AsSingle();
    }

    void InstallNetworkPhysicsManager()
    {
        // Binds the concrete manager as a singleton; the IInitializable binding resolves to this
        // same instance so the container initializes it.
        Container.Bind<NetworkPhysicsManager>()
             .FromNewComponentOnNewGameObject()
             .AsSingle();

        // Obtengo una isntancia y no un puntero
        Container.Bind<IInitializable>()
            .To<NetworkPhysicsManager>()
            .FromResolve();
    }

    private void InstallAlgoryxService()
    {
        Container.BindInterfacesTo<AlgoryxCollisionsService>().AsSingle();
        Container.BindInterfacesTo<CargoCollisionPlugin>().AsSingle();

    }

    private void InstallDymanicObjectsService()
    {
        Container.BindInterfacesTo<Simuzen.DynamicObject.Services.SceneObjectsService>().AsSingle();
        Container.BindInterfacesTo<AGXDynamicObjectsManager>().FromNewComponentOnNewGameObject().WithGameObjectName("AGXDynamicObjectsManager").AsSingle();
        Container.BindInterfacesTo<AGXStaticObjectsManager>().AsSingle();
        // Both cargo modules are created on their own GameObjects, grouped under a CargoModules
        // transform.
        Container.BindInterfacesTo<CargoIsTranslatedBetweenZonesModule>().FromNewComponentOnNewGameObject().WithGameObjectName("CargoIsTranslatedModule").UnderTransformGroup("CargoModules").AsSingle();
        Container.BindInterfacesTo<CargoIsTranslatedCheckingDistance>().FromNewComponentOnNewGameObject().WithGameObjectName("CargoIsTranslatedCheckingDistance").UnderTransformGroup("CargoModules").AsSingle();

    }

    private void InstallPlugins()
    {

        // Each of the instructor, replay and simulation modes binds the simulation plugin; when
        // none of them is active, no plugin is bound.
        if (JALTALORMonoInstaller.SimMode.IsInstructorMode())
        {
            Container.BindInterfacesTo<AlgoryxSimulationPlugin>().AsSingle();
        }

        if (JALTALORMonoInstaller.SimMode.IsReplayMode())
        {
            Container.BindInterfacesTo<AlgoryxSimulationPlugin>().AsSingle();
        }

        if (JALTALORMonoInstaller.SimMode.IsSimulationMode())
        {
            Container.BindInterfacesTo<AlgoryxSimulationPlugin>().AsSingle();

        }
    }

    private void InstallTMUtils()
    {
        bool isPreviewExercise = context.GetVariableValue<bool>("ExerciseType");
    }
}
