// Plain stand-in for the iTween animation library: only Init, Hash and PunchPosition, which the
// game calls. PunchPosition adds this component to the target; each frame it gives the object a
// decaying shake ("x", "y", "z" amounts over "time" seconds) on top of wherever the object is, and
// takes its offset back off when the shake ends or the object is switched off.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	const float Shakes = 4.0f;

	Vector3 m_amount;
	float m_time;
	float m_elapsed;
	Vector3 m_offset = Vector3.zero;

	// iTween warms itself up here; this stand-in has nothing to prepare.
	public static void Init(GameObject target)
	{
	}

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
			throw new ArgumentException("iTween.Hash needs key and value pairs");
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void PunchPosition(GameObject target, Hashtable args)
	{
		// A new punch on an object that is still shaking restarts that shake.
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
			tween = target.AddComponent<iTween>();
		tween.m_amount = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));
		tween.m_time = args.ContainsKey("time") ? Number(args, "time") : 1.0f;
		tween.m_elapsed = 0.0f;
	}

	static float Number(Hashtable args, string key)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0.0f;
	}

	void Update()
	{
		m_elapsed += Time.deltaTime;
		transform.localPosition = transform.localPosition - m_offset;
		if (m_time <= 0.0f || m_elapsed >= m_time)
		{
			m_offset = Vector3.zero;
			Destroy(this);
			return;
		}
		float p = m_elapsed / m_time;
		float wave = (float)Math.Sin(p * Shakes * 2.0 * Math.PI) * (1.0f - p);
		m_offset = new Vector3(m_amount.x * wave, m_amount.y * wave, m_amount.z * wave);
		transform.localPosition = transform.localPosition + m_offset;
	}

	void OnDisable()
	{
		transform.localPosition = transform.localPosition - m_offset;
		m_offset = Vector3.zero;
		m_elapsed = m_time;
	}
}
