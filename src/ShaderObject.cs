/*
 * Registers the root of its object hierarchy with GlobalMaterial as soon as the object wakes.
 */
using UnityEngine;

public class ShaderObject : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		Debug.Log(">>>>>>>>>>  ShaderObject::Awake() " + gameObject.name);
		GlobalMaterial.AddMaterial(transform.root);
	}
}
