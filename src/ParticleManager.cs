using UnityEngine;

public class ParticleManager : MonoBehaviour 
{
    public GameObject[] Particles;

    // Use this for initialization
    void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    public void SpawnParticle(int index, Vector3 pos)
    {
        // Index must be within Particles. The object is activated only after it is moved, so it
        // appears at pos.
        GameObject particle = CFX_SpawnSystem.GetNextObject(Particles[index], false);
        particle.transform.position = pos;
        particle.SetActiveRecursively(true);
    }
}
