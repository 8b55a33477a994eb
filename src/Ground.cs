/*
 * Moves a ground segment toward negative z at the shared GlobalData speed each frame. Once its end
 * spot passes z = -5, its root object is despawned through PoolManager. Awake remembers the first
 * local position and restores it on later calls through AwakeEx, so a reused segment starts where
 * it was first placed.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

    public Transform m_startSpot;
    public Transform m_endSpot;

    Vector3 m_positionOriginal;
    private bool m_isFirstTime = true;

	// Use this for initialization
	void Awake () {
        if (m_isFirstTime)
        {
            m_positionOriginal = transform.localPosition;
            m_isFirstTime = false;
        }
        else
        {
            transform.localPosition = m_positionOriginal;
        }
	}

    void Start()
    {
    }

    public void AwakeEx()
    {
        Awake();
    }

    public void StartEx()
    {
        Start();
    }
	
    // Update is called once per frame
    void Update()
    {
        UpdateMovement();
    }

    void UpdateMovement()
    {
        float speed = GlobalData.m_speed;
        Vector3 pos = transform.position;
        pos.z -= speed * Time.deltaTime;
        transform.position = pos;

        float zz = m_endSpot.position.z;
        if (zz < -5.0f)
        {
            PoolManager.Despawn(transform.root.gameObject);
            return;
        }
    }
}
