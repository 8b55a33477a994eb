using UnityEngine;

public class NonDestroyObject : MonoBehaviour
{
	void Awake() 
	{
		// Keeps this object across scene loads. A scene containing it adds another copy each time
		// it loads.
		DontDestroyOnLoad(transform.gameObject);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
}
