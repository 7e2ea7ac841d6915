using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses the flying icons (Coin100 .. Coin100000, Satisfaction, MarketingIcon) by key. A key is
/// also the prefab name under [Prefabs]/[Gui]/ and the name of every object made for it.
/// </summary>
public class ObjectPool : MonoSingleton<ObjectPool>
{
	private readonly string PREFAB_PATH = "[Prefabs]/[Gui]/";

	private Dictionary<string, Stack<GameObject>> m_Pool = new Dictionary<string, Stack<GameObject>>();
	private Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();

	// Gives an inactive object named key: a kept one, or a new one from the prefab.
	public GameObject PopFromPool(string key)
	{
		Stack<GameObject> stack;
		if (m_Pool.TryGetValue(key, out stack))
		{
			while (stack.Count > 0)
			{
				GameObject kept = stack.Pop();
				if (kept != null) return kept;
			}
		}

		GameObject prefab;
		if (!m_Prefabs.TryGetValue(key, out prefab))
		{
			prefab = Resources.Load(PREFAB_PATH + key) as GameObject;
			m_Prefabs.Add(key, prefab);
		}

		GameObject obj = Instantiate(prefab);
		obj.name = key;
		obj.SetActive(false);
		return obj;
	}

	// Deactivates obj and keeps it under the pool, which survives scene loads.
	public void PushToPool(string key, GameObject obj)
	{
		obj.SetActive(false);
		obj.transform.parent = transform;

		Stack<GameObject> stack;
		if (!m_Pool.TryGetValue(key, out stack))
		{
			stack = new Stack<GameObject>();
			m_Pool.Add(key, stack);
		}
		stack.Push(obj);
	}
}
