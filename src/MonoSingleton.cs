/*
 * Gives each component type T one shared instance: GetInstance first searches the scene, otherwise
 * creates a persistent GameObject, adds T, registers it with Util and calls Init.
 */
using UnityEngine;




public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>

{

	public static bool ms_bInit = false;

	private static T ms_Instance = null;



	public MonoSingleton()

	{

		

	}

	
	~MonoSingleton()

	{

		ms_Instance = null;

		ms_bInit = false;

	}



	public virtual void Init()

	{

		

	}



	public static T instance

	{

		get

		{

			return GetInstance();

		}

	}



	public static bool isInit

	{

		get

		{

			return ms_bInit;

		}

		set

		{

			ms_bInit = value;

		}

	}



	public static T GetInstance()

	{

		// A found instance is returned without calling Init or setting ms_bInit; only a newly
		// created one gets both.
		if (null == ms_Instance)

		{

			ms_Instance = FindObjectOfType(typeof(T)) as T;



			if (null == ms_Instance)

			{

				GameObject obj = new GameObject(typeof(T).ToString());
	
				
				ms_Instance = obj.AddComponent(typeof(T)) as T;



				DontDestroyOnLoad(obj);
				Util.AddDontDestroyObjects(obj);

				ms_Instance.Init();

				ms_bInit = true;

			}

		}



		return ms_Instance;

	}

};
