/*
 * Subclass of the terrain particle detector whose Start only calls its empty Initialize override.
 */
using UnityEngine;
using AGXUnity.Model;
using AGXUnity;




public class BucketParticlesDetector : AGXParticlesDetector
{
	void Start()
	{
		Initialize();
	}

	public override void Initialize()
	{
	}

}
