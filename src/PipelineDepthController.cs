/*
 * Each frame after AGXUnity initialization, sums the volume and mass of solid terrain grid cells
 * that intersect a cylinder geometry, and stores the totals in private fields.
 */
using AGXUnity.Collide;
using AGXUnity.Model;
using agx;
using agxCollide;
using agxTerrain;
using UnityEngine;


public class PipelineDepthController : AGXUnity.ScriptComponent
{
	public DeformableTerrain terrainDeformable;
	public agxTerrain.Terrain terrain;
	private Geometry geometry;
	public Cylinder cylinder;
	public bool test;
	public TerrainGridControl gridControl;
	public float cylinderVolume;
	private double totalMass;
	private double totalVolume;
	[SerializeField] private double initialSubmergedMass;
	[SerializeField] private double initialSubmergedVolume;
	[SerializeField] private double finalSubmergedMass;
	[SerializeField] private double finalSubmergedVolume;
	private bool initialized = false;

	protected override bool Initialize()
	{
		initialized = true;
		return true;
	}

	// Update is called once per frame
	void Update()
	{
		// The flag is set only by Initialize, so no native terrain or geometry is queried before
		// AGXUnity has set this component up.
		if (initialized)
		{
			geometry = cylinder.GetInitialized<Cylinder>().NativeGeometry;
			terrain = terrainDeformable.GetInitialized<DeformableTerrain>().Native;


			
			agx.Vec3iVector submergedActiveElements = new agx.Vec3iVector();
			terrain.getIntersectingActiveGridElements(geometry, submergedActiveElements, agxTerrain.Terrain.MassType.SOLID);
			Vec3iVector submergedElements = new Vec3iVector();
			terrain.getIntersectingGridElements(geometry, submergedElements);
			double cellVolume = terrain.getVoxelVolume();
			TerrainGridControl Grid = terrain.getTerrainGridControl();

			// Totals are reset every frame, so they describe only the current intersection and do
			// not accumulate.
			totalMass = 0;
			totalVolume = 0;
			
			foreach (Vec3i sub in submergedActiveElements)
			{
				// Solid volume is the cell volume scaled by occupancy over compaction; for
				// example, a cell volume of 0.001 with occupancy 0.5 and compaction 1.25 gives
				// 0.0004.
				double subelementRigidVolume = cellVolume * (Grid.getOccupancy(sub) / Grid.getCompaction(sub));
				double subelementRigidMass = Grid.convertOccupancyToMassKg(Grid.getOccupancy(sub));
				totalVolume += subelementRigidVolume;
				totalMass += subelementRigidMass;
			}
		}
	}
}
