/*
 * Keeps only the four most recent strings in a FIFO queue; Push drops the oldest when the queue is
 * full.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Global log.
/// </summary>
public class GlobalLog {

	static Queue m_queue = new Queue();
	
	// INITIALIZE
	public static void Init() {
		Debug.Log ("### GlobalLog:Init() 1");
		
		// After these six pushes, only "CCC" to "FFF" remain.
		Push ("AAA");
		Push ("BBB");
		Push ("CCC");
		Push ("DDD");
		Push ("EEE");
		Push ("FFF");

		Debug.Log ("### GlobalLog:Init() 2");
	}

	public static void Push(string str){
		if(m_queue.Count >= 4){
			m_queue.Dequeue();
		}
		m_queue.Enqueue(str);
	}

	public static string Pop(){
		// Queue.Dequeue throws InvalidOperationException when the queue is empty.
		return (string)m_queue.Dequeue();
	}
	
	public static string GetString(int index){
		
		int i=0;
		foreach(string str in m_queue){
			if(i==index) {
				return str;
			}
			i++;
		}
		return null;
	}
}
