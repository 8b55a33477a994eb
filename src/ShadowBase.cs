/*
 * Keeps a shadow pinned at height 0.03 under a parent transform and shows or hides it by the
 * parent's height, as chosen by ShadowType.
 */
using UnityEngine;

public class ShadowBase : MonoBehaviour
{
	public enum ShadowType {
		EAlways = 0,
		ESky,
		EGround
	};

	public Transform m_parentObject;
	public bool m_isParentPlayer;
	public ShadowType m_shadowType;
	
	public Vector3 m_offset = Vector3.zero;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( m_parentObject )
		{
			var parentObjectPosition = m_parentObject.position;

			// EAlways follows the parent at every height. A player's shadow hides on game over,
			// and nothing here shows it again.
			if (m_shadowType == ShadowType.EAlways) {
				parentObjectPosition.y = 0.03f;
				transform.position = parentObjectPosition + m_offset;
				if (m_isParentPlayer == true) {
					if (GlobalData.m_gameOver == true) {
						if (renderer.enabled == true) {
							renderer.enabled = false;
						}
					}
				}
			}
			else if (m_shadowType == ShadowType.ESky) {
				// hide if underground
				if (parentObjectPosition.y > 0.03f) {
					// ESky shows only above 0.03 and EGround only below it. At exactly 0.03 both
					// hide, and a hidden shadow is not moved.
					parentObjectPosition.y = 0.03f;
					transform.position = parentObjectPosition + m_offset;
					if (renderer.enabled == false) {
						renderer.enabled = true;
					}
				}
				else if (renderer.enabled == true) {
					renderer.enabled = false;
				}
			}
			else if (m_shadowType == ShadowType.EGround) {
				// hide if on sky
				if (parentObjectPosition.y < 0.03f) {
					parentObjectPosition.y = 0.03f;
					transform.position = parentObjectPosition + m_offset;
					if (renderer.enabled == false) {
						renderer.enabled = true;
					}
				}
				else if (renderer.enabled == true) {
					renderer.enabled = false;
				}
			}
			
		} 
	}
}
