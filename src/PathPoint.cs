/*
 * Marks this object's position in the scene view with a blue wire sphere of radius 0.5.
 */
using UnityEngine;

public class PathPoint : MonoBehaviour 
{
	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, 0.5f);
	}	
}
