/*
 * Forwards trigger hits from a tagged collider up to its parents, as TriggerEnter or
 * TriggerEnterItem depending on this object's tag.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	

	void OnTriggerEnter(Collider other)
	{
		// Skips the player's own colliders.
		if(other.tag == "playercollision" || other.tag == "playeritemcollision")
			return;
	
		if(this.tag == "playercollision")
		{
	    		SendMessageUpwards("TriggerEnter",other);
		}
		else if(this.tag == "playeritemcollision")
		{
	    		SendMessageUpwards("TriggerEnterItem",other);
		}
	}
}
