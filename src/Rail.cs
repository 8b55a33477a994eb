/*
 * Swaps this object's renderer material for the entry at the given index in m_materials.
 */
using UnityEngine;

public class Rail : MonoBehaviour {

	public Material[] m_materials=null;

	// Use this for initialization
	void Start ()
	{
	
	}

	public void SetMaterial(int index)
	{
		Debug.Log("### " + this.name + ":SetMaterial() 1");
		renderer.material = m_materials[index];
		Debug.Log("### " + this.name + ":SetMaterial() 2");
	}
}
