/*
 * Turns off emission on every child particle system when enabled, then waits one frame before
 * turning emission back on and playing each system.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    private ParticleSystem[] systems;

	void OnEnable()
	{
		// The systems are cached here so that WaitFrame restarts the same set that was found at
		// enable time.
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem s in systems)
		{
			s.enableEmission = false;
		}
		
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame()
	{
		yield return null;
		foreach (ParticleSystem ps in systems)
		{
			ps.enableEmission = true;
			ps.Play();
		}
	}
}
