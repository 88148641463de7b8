/*
 * Pressing M writes the current AGX simulation to a fixed .agx file path on disk.
 */
using AGXUnity;
using AGXUnity.Collide;
using agx;
using agxCollide;
using agxTerrain;
using UnityEngine;

public class SceneAGX : AGXUnity.ScriptComponent
{
	// Update is called once per frame
	void Update()
	{
		if (UnityEngine.Input.GetKeyDown(KeyCode.M))
		{
			string path = "C:\\Simulators\\scene.agx";
			var simulation = GetSimulation();
			simulation.write(path);
		}
	}
}
