using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Global actor list.
/// </summary>
public class GlobalActorList {
	
	/// <summary>
	/// Keyed by GetInstanceID, so each Transform is registered at most once, and AddObject returns
	/// false for a duplicate.
	/// </summary>
	private static Dictionary<int, Transform> m_actorList = new Dictionary<int, Transform>();
	private static List<Actor> m_removeList = new List<Actor>();
	private static List<Transform> m_removeAllList = new List<Transform>();
	
	// 인스턴스에 대한 ID 값을 얻어와 트렌스폼 객체를 key value를
	// 딕셔너리에 추가 한다. 
	public static bool AddObject(Transform obj){
		bool ret = m_actorList.ContainsKey( obj.GetInstanceID() );
		
		if(ret){
			Debug.Log("***************");
			Debug.Log("***** AddObject exist: " + obj.name);
			Debug.Log("***************");
			return false;
		}
		m_actorList.Add(obj.GetInstanceID(), obj);
		return true;
	}

	//인스턴스에 대한 ID 값을 얻어와 딕셔너리에서 객체를 제거 한다.
	public static void RemoveObject(Transform obj){		
		m_actorList.Remove(obj.GetInstanceID());		
	}
	
	//딕셔너리 내에 저장된 객체를 모두 제거 한다. 
	//딕셔너리 객체 값을 Transform 배열에 불러와서
	//커킷풀을 반납한다.
	public static void RemoveAll(){
		
		// The loop works on a copy, so a despawn that edits m_actorList cannot break the
		// enumeration.
		m_removeAllList.Clear();
		
		foreach (Transform t in m_actorList.Values){
			m_removeAllList.Add(t);
		}
		
		foreach (Transform t in m_removeAllList){
			// This despawns the root object of each registered Transform, not the Transform
			// itself.
			PoolManager.Despawn(t.root.gameObject);
		}
		

		m_removeAllList.Clear();
	}

	//딕셔너리 내에 저장돈 객체를 붉은색 터지는 연기를 표시 한 후 제거 한다.
	public static void ExplodeAll(){
		m_removeList.Clear();		
		foreach (Transform t in m_actorList.Values){
			Actor actorObject = t.root.gameObject.GetComponentInChildren<Actor>();
			if(actorObject != null && actorObject.enabled){
				// Coin and spelling pickups stay in place, and disabled actors are skipped too.
				if(actorObject.tag.Contains("coin") || actorObject.tag.Contains("spelling")){
					continue;
				}			
				m_removeList.Add(actorObject);
			}
			
		}
		
		// Targets are collected first for the same reason as in RemoveAll: exploding happens off
		// the dictionary.
		foreach(Actor t in m_removeList){
			t.ExplodeDespawn(true, true);
		}
		m_removeList.Clear();
	}

}
