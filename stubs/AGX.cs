// Stand-in for AGX Dynamics and its Unity plug-in AGXUnity (engine): a block of soil, cylinders, the simulation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using agx;
using agxCollide;
using UnityEngine;

namespace agx
{
	public struct Vec3i
	{
		public int x, y, z;
	}

	public class Vec3iVector : List<Vec3i>
	{
	}

	public class Simulation
	{
		private readonly List<object> objects = new();

		public void add(object o) => objects.Add(o);

		/// <summary>
		/// Writes the full type name of each added object as a line of text, whereas AGX serializes
		/// the whole simulation into the file.
		/// </summary>
		public void write(string path) => File.WriteAllLines(path, objects.Select(o => o.GetType().FullName));
	}
}

namespace agxCollide
{
	public class Geometry(Vector3 centre, double radius, double height)
	{
		public bool contains(double x, double y, double z) => Math.Pow(x - centre.x, 2) + Math.Pow(z - centre.z, 2) <= radius * radius && Math.Abs(y - centre.y) <= height / 2;
	}
}

namespace agxTerrain
{
	public class Terrain(int resolution, double elementSize, double depth)
	{
		public enum MassType
		{
			SOLID
		}

		private readonly TerrainGridControl gridControl = new(elementSize, depth);

		public double getVoxelVolume() => Math.Pow(elementSize, 3);

		public TerrainGridControl getTerrainGridControl() => gridControl;

		public void getIntersectingGridElements(Geometry geometry, Vec3iVector elements)
		{
			for (int x = 0; x < resolution; x++)
			{
				for (int y = 0; y < depth / elementSize; y++)
				{
					for (int z = 0; z < resolution; z++)
					{
						if (geometry.contains((x + 0.5) * elementSize, -(y + 0.5) * elementSize, (z + 0.5) * elementSize))
						{
							elements.Add(new Vec3i { x = x, y = y, z = z });
						}
					}
				}
			}
		}

		public void getIntersectingActiveGridElements(Geometry geometry, Vec3iVector elements, MassType massType)
		{
			getIntersectingGridElements(geometry, elements);
			elements.RemoveAll(e => gridControl.getOccupancy(e) == 0);
		}
	}

	public class TerrainGridControl(double elementSize, double depth)
	{
		private const double bulkDensity = 1600;

		public double getOccupancy(Vec3i element) => Math.Clamp(depth / elementSize - element.y, 0, 1);

		public double getCompaction(Vec3i element) => 1;

		public double convertOccupancyToMassKg(double occupancy) => occupancy * Math.Pow(elementSize, 3) * bulkDensity;
	}
}

namespace AGXUnity
{
	public class ScriptComponent : MonoBehaviour
	{
		private static readonly Simulation simulation = new();
		private bool? initialized;

		protected virtual bool Initialize() => true;

		public T GetInitialized<T>() where T : ScriptComponent => (initialized ??= Initialize()) ? this as T : null;

		protected void Start() => GetInitialized<ScriptComponent>();

		public Simulation GetSimulation() => simulation;
	}
}

namespace AGXUnity.Model
{
	public class DeformableTerrain : ScriptComponent
	{
		public int Resolution = 10;
		public float ElementSize = 1;
		public float MaximumDepth = 2;
		public agxTerrain.Terrain Native;

		protected override bool Initialize()
		{
			Native = new agxTerrain.Terrain(Resolution, ElementSize, MaximumDepth);
			GetSimulation().add(Native);
			return true;
		}
	}
}

namespace AGXUnity.Collide
{
	public class Cylinder : ScriptComponent
	{
		public float Radius = 0.5f;
		public float Height = 1;
		public Geometry NativeGeometry;

		protected override bool Initialize()
		{
			NativeGeometry = new Geometry(transform.position, Radius, Height);
			GetSimulation().add(NativeGeometry);
			return true;
		}
	}
}
