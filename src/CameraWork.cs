/*
 * Positions a rig root that tracks the player's height and rolls with the player's sideways
 * position, and shakes the camera itself for short hit effects. Update does this only while a
 * player was found and neither the shop view nor the main view is active. CamShop, CamMain and
 * CamGame switch between fixed poses and field-of-view settings. StartShakeCamera saves the
 * rotation that StopShakeCamera later restores.
 */
using UnityEngine;

public class CameraWork : MonoBehaviour {

	public Color[]	m_backgroundColor;

	public Transform m_root;
	public Vector3 m_posGame;
	public Vector3 m_rotGame;

	public Vector3 m_posShop;
	public Vector3 m_rotShop;

	public Vector3 m_posMain;
	public Vector3 m_rotMain;

	private GameObject m_player;
	
	private bool  m_isCamShake = false;
	private float m_rotationOffset = 5.5f;

	private bool m_shopMode = false;
	private bool m_mainMode = false;


	private Vector3 m_originPosition;
	private Quaternion m_originRotation;
	private float m_shake_intensity = 0.1f;
	
	// Use this for initialization
	void Start () {
		
		Debug.Log ("### " + name + ":Start() 1");
		m_player = GameObject.FindGameObjectWithTag("Player");
		m_isCamShake = false;
		Debug.Log ("### " + name + ":Start() 2");
	}


	void OnDrawGizmos()
	{

	}

	// Update is called once per frame
	void Update () {
		
		if (m_player==null || m_shopMode || m_mainMode)
			return;
		
		UpdateHeight ();
		UpdateRotate ();
		
		UpdateShake ();
	}


	public void SetBackgroundColor(int index)
	{
		// The index must fall inside m_backgroundColor.
		camera.backgroundColor = m_backgroundColor [index];
	}

	void UpdateRotate()
	{

		Quaternion rot = m_root.rotation;
		
		// Only the z component of a roll quaternion is copied into the root's rotation, leaving x,
		// y and w as they were: a player x of 2 gives 11 degrees and a z of about 0.096.
		rot.z = Quaternion.Euler (0, 0, m_player.transform.position.x * m_rotationOffset).z;
		
		m_root.rotation = rot;
	}


	public void UpdateHeight()
	{
		Vector3 pos = m_root.position;
		
		Vector3 playerPositionY = GlobalData.m_player.transform.position;
		
		// The target sits 2.5 above the player's base height. Falling follows the player's actual
		// height but never goes below 2.5, and fever jumping snaps at once without easing.
		playerPositionY.y = 2.5f + GlobalData.m_player.GetBaseHeight();

		if (GlobalData.m_player.GetMoveState() == Player.MoveState.E_STOP)
		{
			playerPositionY.y = 2.5f + GlobalData.m_player.GetBaseHeight();
		}
		else if (GlobalData.m_player.GetMoveState() == Player.MoveState.E_FALLINGDOWN)
		{
			playerPositionY.y = 2.5f + GlobalData.m_player.transform.position.y;

			if (playerPositionY.y < 2.5f)
				playerPositionY.y = 2.5f;
		}
		else if (GlobalData.m_player.GetMoveState() == Player.MoveState.E_FEVERJUMPING)
		{
			pos.y =  2.5f + GlobalData.m_player.transform.position.y;
			m_root.position = pos;
			return;
		}

						
		Vector3 deltaVector = playerPositionY - pos;
		
		float delta = deltaVector.y;
		
		
		// The root moves toward the target at a fixed 15 units per second and is clamped so it
		// never passes it: from 4.0 toward 5.0 with a 0.02 s frame it reaches 4.3.
		float speedY = 15.0f;
		
		if (delta < 0.0f)
			speedY = speedY * (-1);
		
		pos.y += speedY * Time.deltaTime;
		
		if (speedY > 0 && pos.y > playerPositionY.y)
			pos.y = playerPositionY.y;
		else if (speedY < 0 && pos.y  < playerPositionY.y )
			pos.y = playerPositionY.y;
		
		m_root.position = pos;
	}


	void UpdateShake()
	{
		
		if (!m_isCamShake )
		{
			return;
		}

		transform.localRotation = new Quaternion(
			m_originRotation.x + Random.Range (-m_shake_intensity, m_shake_intensity) * .2f,
			m_originRotation.y + Random.Range (-m_shake_intensity, m_shake_intensity) * .2f,
			m_originRotation.z + Random.Range (-m_shake_intensity, m_shake_intensity) * .2f,
			m_originRotation.w + Random.Range (-m_shake_intensity, m_shake_intensity) * .2f);
	}


	public void StartShakeCamera(int level)
	{
		// Level is capped at 6, so intensity tops out at 0.09; level 3 gives 0.045, which is
		// jitter of ±0.009 per quaternion component.
		level = Mathf.Min (level, 6);
		m_shake_intensity = 0.015f * level;
		m_originRotation = transform.localRotation;
		m_isCamShake = true;
	}


	public void StopShakeCamera()
	{
		transform.localRotation = m_originRotation;
		
		m_isCamShake = false;
	}

#region TAPING_EFFECT
	public void Punch()
	{
		// A punch is ignored while any shake runs, so overlapping hits don't overwrite the saved
		// rotation.
		if (m_isCamShake == true)
			return;
		
		StartShakeCamera (3);

		// Invoke finds CompletePunch by name, so renaming that method stops the shake from ever
		// ending.
		Invoke ("CompletePunch", 0.5f);

	}

	public void PunchZ()
	{
		if (m_isCamShake == true)
			return;
		StartShakeCamera (2);
		Invoke ("CompletePunch", 0.2f);

	}

	public void PunchAtomic()
	{
		if (m_isCamShake == true)
			return;

		StartShakeCamera (3);

		Invoke ("CompletePunch", 1.0f);

	}

	void CompletePunch()
	{
		StopShakeCamera ();
	}
#endregion

	public void CamShop()
	{
		m_root.position = m_posShop;
		m_root.eulerAngles = m_rotShop;

		m_shopMode = true;

		// After the pose is set, the z rotation component is zeroed to remove any roll.
		Quaternion rot = m_root.rotation;
		
		rot.z = Quaternion.Euler (0, 0, 0).z;
		
		m_root.rotation = rot;

		camera.fieldOfView = 20;
	}

	public void CamGame()
	{
		m_root.position = m_posGame;
		m_root.eulerAngles = m_rotGame;

		m_shopMode = false;
		// Clearing both flags resumes player tracking in Update.
		m_mainMode = false;

		camera.fieldOfView = 45;
	}

	public void CamMain()
	{
		m_root.position = m_posMain;
		m_root.eulerAngles = m_rotMain;

		m_mainMode = true;

		Quaternion rot = m_root.rotation;
		rot.z = Quaternion.Euler (0, 0, 0).z;
		m_root.rotation = rot;
		camera.fieldOfView = 20;
	}
}
