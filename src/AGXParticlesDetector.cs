/*
 * Holds a DeformableTerrain reference for particle detection and exposes a mass-variation event
 * that other code raises through CallOnMassVariation. When no terrain is assigned, Start and
 * InitParticlesDetector search the scene for one, and Start then runs the virtual Initialize hook.
 */
using UnityEngine;
using AGXUnity.Model;
using AGXUnity;
using SimuZen.Services;


public class AGXParticlesDetector : MonoBehaviour
{
	public DeformableTerrain terrain;

    private IDeformableTerrainsOperationsService _deformableTerrainsService;
	public delegate void MassVariation(float val);
	public event MassVariation OnMassVariation;

	public virtual void Initialize()
	{

	}

	/// <summary>
	/// Raises OnMassVariation only when at least one handler is subscribed, so calling it with no
	/// listeners does nothing.
	/// </summary>
	public void CallOnMassVariation(float value)
	{
		if (OnMassVariation != null)
		{
			OnMassVariation(value);
		}
	}

	void Start()
	{
		// Unity's overloaded bool test also treats a destroyed terrain as missing.
		if (!terrain)
		{
			 terrain = FindAnyObjectByType<DeformableTerrain>();
			if (terrain)
			{
				print("AGXParticlesDetector.Start: Terrain found: " + terrain);
			}
			else
			{
				print("AGXParticlesDetector.Start: Terrain not found");
			}
		}
		Initialize();
	}

	public void InitParticlesDetector()
	{

		if (!terrain)
		{
			 terrain = FindAnyObjectByType<DeformableTerrain>();
			if (!terrain)
			{
				print("AGXParticlesDetector.InitParticlesDetectorFromTM: Terrain not found");
				return;
			}
			else
			{
				print("AGXParticlesDetector.InitParticlesDetectorFromTM: Terrain found: " + terrain);
			}

		}
	}

	public void SetDeformableTerrain(DeformableTerrain deformableTerrain)
	{
		terrain = deformableTerrain;
		Debug.Log(gameObject.name  + " AGXParticlesDetector Terrain asigned " + terrain);
	}
}
