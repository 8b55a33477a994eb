/*
 * Switches which road, rail and skybox set is visible and steers the shared road curve by giving
 * target values to GlobalMaterial, which its Update advances while playing.
 */
using UnityEngine;

public class RoadManager : MonoBehaviour
{
	public GameObject[] m_skyboxes;
	public GameObject[] m_roads;
	public GameObject[] m_rails;
	public Vector3[] m_curves;
	
	public int m_shaderCount;


	// Use this for initialization
	void Start ()
	{
		SetCurveStage(0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!GlobalData.m_isPlaying) return;
		
		if (GlobalMaterial.Update()) {
			// The count is refreshed only when GlobalMaterial.Update returns true.
			m_shaderCount = GlobalMaterial.GetShaderCount();
		}
	}
	
	public void SetRoad(int index)
	{
		bool result = false;
		// The three arrays are indexed in parallel, so m_rails and m_skyboxes need at least as
		// many entries as m_roads.
		for (int i=0; i<m_roads.Length; i++) {
			if (i == index) {
				result = true;
			}
			else {
				result = false;
			}
			m_roads[i].active = result;
			m_rails[i].active = result;
			m_skyboxes[i].active = result;
		}
	}
	
	public void ResetCurveStage()
	{
		Vector3 c = m_curves[0];

		// Reset uses a larger m_deltaSpeed (5) than stage changes (2).
		GlobalMaterial.m_deltaSpeed = 5f;
		GlobalMaterial.SetDestCurve(c.x, c.y, c.z);
	}
	
	public void InitCurveStage()
	{
		Vector3 c = m_curves[0];

		GlobalMaterial.InitDestCurve(c.x, c.y, c.z);
	}
	// Set Global Curve
	public void SetCurveStage(int index)
	{
		if (GlobalData.m_stageType == StageType.E_FEVER) return;
		if (GlobalData.m_stageType == StageType.E_BOSS) return;
		
		Debug.Log("******** SetCurve() stage = " + index);
		
		// With four curves, index 7 clamps to 3 and -1 clamps to 0.
		int i = Mathf.Clamp(index, 0, m_curves.Length-1);
		Vector3 c = m_curves[i];

		GlobalMaterial.m_deltaSpeed = 2f;
		GlobalMaterial.SetDestCurve(c.x, c.y, c.z);
	}
	
	// Set Global Curve
	public void SetCurveLevel(int index)
	{
		if (GlobalData.m_stageType == StageType.E_FEVER) return;
		if (GlobalData.m_stageType == StageType.E_BOSS) return;
		
		GlobalMaterial.m_deltaSpeed = 2f;

		// l is 0 or 1, and 0 becomes -1, so the target x keeps or flips its sign.
		int l = Random.Range(0, 100) % 2;
		if (l == 0) {
			l = -1;
		}
		GlobalMaterial.m_destX = GlobalMaterial.m_destX * l;
		
		if (GlobalData.m_stage >= 5) {
			int a = Random.Range(0, 100) % 2;
			if (a == 0) {
				GlobalMaterial.m_destY = -1f;
			}
		}
	}
}
