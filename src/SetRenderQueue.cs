/*
 * Applies render queue values to this renderer's materials once at Start, either on shared
 * materials or on per-renderer copies.
 */
using UnityEngine;

[AddComponentMenu("Effects/SetRenderQueue")]
[RequireComponent (typeof(Renderer))]
public class SetRenderQueue : MonoBehaviour {
	public bool  isShared             = false;
	public int   queue                = 1;
	public int[] queues               = new int[]{3000};

	protected void Start () {
		
		if (isShared)
		{
			if ( !GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial || queues == null )
				return;
			
			//sharedMaterialがnullの時はinstanceが取得できないっぽいので
			//sharedMaterialをnullチェック
			GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
			// The loop stops at the shorter array, so queues[i] overwrites the queue set above for
			// slot 0; with the default {3000}, only slot 0 changes.
			for (int i = 0; i < queues.Length && i < GetComponent<Renderer>().sharedMaterials.Length; i++)
			{
				if(GetComponent<Renderer>().sharedMaterials[i] != null)
					GetComponent<Renderer>().sharedMaterials[i].renderQueue = queues[i];
			}
			
		} else {
			Material[] materials = GetComponent<Renderer>().materials;
			for (int i = 0; i < materials.Length && i < queues.Length; i++)
				materials[i].renderQueue = queues[i];
		}
	}

}
