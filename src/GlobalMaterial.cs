/*
 * Registers, by name, materials whose shader name contains "Curved" and drives their "_QOffset"
 * and "_Dist" parameters. SetDestCurve sets a target curve. Each Update call moves the current
 * values toward it by m_deltaSpeed per second and pushes them to every registered material.
 * InitDestCurve jumps straight to the target. A material is first set to the current values when
 * it is registered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Global material.
/// </summary>
public class GlobalMaterial {

	public static float m_x = 0;
	public static float m_y = 0;
	public static float m_dist = 80;

	public static float m_destX;
	public static float m_destY;
	public static float m_destDist;

	/// <summary>
	/// Rate of change, in units per second, for x, y and dist.
	/// </summary>
	public static float m_deltaSpeed = 2;

	private static Dictionary<string, Material> m_materials = new Dictionary<string, Material>();

	public static void Reset(){
		m_materials.Clear();
	}

	public static void AddMaterial(Transform root){

		Transform[] transforms = root.GetComponentsInChildren<Transform>();
		foreach(Transform t in transforms){
			GameObject go = t.gameObject;
			// Children without a renderer are skipped.
			if(go == null || go.renderer == null){
				continue;
			}
			
			Material[] materials = go.renderer.sharedMaterials;
			foreach(Material m in materials){
				if(!m.shader.name.Contains("Curved")){
					continue;
				}
				
				// Materials are keyed by name, so a second material with the same name is never
				// registered or initialised.
				if(!m_materials.ContainsKey(m.name)) {
					Debug.Log(">>>>>>>>>>>>>>>>>>>   Material: " + m.name);
					m_materials.Add(m.name, m);
					
					//초기값 설정을 위해 무조건 한번만 쉐이더의 곡률 값을 변경시킴
					m.SetVector("_QOffset", new Vector4(m_x, m_y));
					m.SetFloat("_Dist", m_dist);
				}
			}
		}
	}

	public static void AddMaterial(Material material) {
		if(!material.shader.name.Contains("Curved")){
			return;
		}
		
		if(!m_materials.ContainsKey(material.name)) {
			Debug.Log(">>>>>>>>>>>>>>>>>>>   Material: " + material.name);
			m_materials.Add(material.name, material);
			
			//초기값 설정을 위해 무조건 한번만 쉐이더의 곡률 값을 변경시킴
			material.SetVector("_QOffset", new Vector4(m_x, m_y));
			material.SetFloat("_Dist", m_dist);
		}
	
	}


	private static void SetShaderParameters(float x, float y, float dist) {
		
		foreach(KeyValuePair<string, Material> pair in m_materials) {
			pair.Value.SetVector("_QOffset", new Vector4(x, y));
			pair.Value.SetFloat("_Dist", dist);
		}
	}

	public static int GetShaderCount(){
		return m_materials.Count;
	}

	public static void GetShaderList(){
		foreach(KeyValuePair<string, Material> pair in m_materials) {	
			Debug.Log("name: " + pair.Value.name);
		}
	}


	public static bool Update(){


		// Because of short-circuit evaluation, only one value moves per call: x until it reaches
		// its target, then y, then dist.
		if(UpdateDestX() || UpdateDestY() || UpdateDestDist()){
			SetShaderParameters(m_x, m_y, m_dist);
			return true;
		}
		
		return false;
	}

	public static void SetDestCurve(float x, float y, float dist){
		m_destX = x;
		m_destY = y;
		m_destDist = dist;		
	}

	public static void InitDestCurve(float x, float y, float dist){
		m_destX = x;
		m_destY = y;
		m_destDist = dist;
		
		m_x = x;
		m_y = y;
		m_dist = dist;
		SetShaderParameters(m_x, m_y, m_dist);
	}


	private static bool UpdateDestX(){
		float dt = Time.deltaTime;
		float flag = 1;
		if(m_destX > m_x){
			flag = 1;
		}else if(m_destX < m_x){
			flag = -1;
		}else{
			return false;
		}
		
		m_x += m_deltaSpeed * dt * flag;
		if(flag == 1){
			// The clamp stops at the target instead of overshooting: x at 0.95 with target 1,
			// speed 2 and dt 0.05 becomes 1.05, clamped to 1.
			m_x = Mathf.Clamp(m_x, m_x, m_destX);
		}else if(flag == -1){
			// Moving downward, the clamp's lower bound is the target, so the value cannot pass
			// below it.
			m_x = Mathf.Clamp(m_x, m_destX, m_x);
		}
		
		return true;
	}

	private static bool UpdateDestY(){
		float dt = Time.deltaTime;
		float flag = 1;
		if(m_destY > m_y){
			flag = 1;
		}else if(m_destY < m_y){
			flag = -1;
		}else{
			return false;
		}
		
		m_y += m_deltaSpeed * dt * flag;
		if(flag == 1){
			m_y = Mathf.Clamp(m_y, m_y, m_destY);
		}else if(flag == -1){
			m_y = Mathf.Clamp(m_y, m_destY, m_y);
		}
		
		return true;
	}
	
	private static bool UpdateDestDist(){
		float dt = Time.deltaTime;
		float flag = 1;
		if(m_destDist > m_dist){
			flag = 1;
		}else if(m_destDist < m_dist){
			flag = -1;
		}else{
			return false;
		}
		
		m_dist += m_deltaSpeed * dt * flag;
		if(flag == 1){
			m_dist = Mathf.Clamp(m_dist, m_dist, m_destDist);
		}else if(flag == -1){
			m_dist = Mathf.Clamp(m_dist, m_destDist, m_dist);
		}
		
		return true;
	}
}
