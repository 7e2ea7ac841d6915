/*
 * Spawns and pools customers, the VIP and the dog. InitStack must run first in the game scene: it
 * loads one prefab per type and creates the pool and the per-floor counters. GetPeople keeps one
 * instance per type, creating it on first request and handing it out only while it is in
 * WAIT_DISABLE. GoPeople(int) starts a random customer when a floor has fewer spawned than wanted,
 * and StopPeople lowers that count. The VIP runs on an energy value that CalVipEnergy drains.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PeopleManager : MonoSingleton<PeopleManager>
{
	public enum PEOPLE_TYPE
	{
		
		FEMALE01,
		FEMALE02,
		FEMALE03,
		FEMALE04,
		FEMALE05,
		FEMALE06,
		FEMALE07,
		FEMALE09,
		MALE01,
		MALE02,
		MALE03,
		MALE04,
		MALE05,
		MALE06,
		MALE07,
		MALE08,
		MALE09,
		MALE10,
		MAX,
		VIP01,	
		DOG01,
			
	};
	/// <summary>
	/// Paths follow the enum up to MAX; entry 18 (index MAX) is the VIP prefab and entry 19 the
	/// dog, though VIP01 and DOG01 are 19 and 20, so InitResPool maps those two by hand.
	/// </summary>
	private string[] pathIndex = {
		
		"[Prefabs]/[People]/People_Female01",
		"[Prefabs]/[People]/People_Female02",
		"[Prefabs]/[People]/People_Female03",
		"[Prefabs]/[People]/People_Female04",
		"[Prefabs]/[People]/People_Female05",
		"[Prefabs]/[People]/People_Female06",
		"[Prefabs]/[People]/People_Female07",
		"[Prefabs]/[People]/People_Female09",
		"[Prefabs]/[People]/People_male01",
		"[Prefabs]/[People]/People_male02",
		"[Prefabs]/[People]/People_male03",
		"[Prefabs]/[People]/People_male04",
		"[Prefabs]/[People]/People_male05",
		"[Prefabs]/[People]/People_male06",
		"[Prefabs]/[People]/People_male07",
		"[Prefabs]/[People]/People_male08",
		"[Prefabs]/[People]/People_male09",
		"[Prefabs]/[People]/People_male10",
		"[Prefabs]/[People]/People_Vip01",
		"[Prefabs]/[People]/People_Dog01",
			
	};

	Dictionary<PEOPLE_TYPE, GameObject> 	m_ResPool;
	Dictionary<PEOPLE_TYPE, People> 	m_PoolPeople;


	/// <summary>
	/// Per floor index: m_IndexFloorShop holds how many customers the player data gives the floor,
	/// m_CreateFloorPeople how many are currently spawned there.
	/// </summary>
	Dictionary<int, int> 	m_IndexFloorShop;
	Dictionary<int, int> 	m_CreateFloorPeople;

	Transform m_GameLayer;
	int m_Energy;
	float m_StartTime;
	
	/// <summary>
	/// Casts the current scene to Game, so it is only for the game scene; prefabs and pool survive
	/// repeated calls, but both floor dictionaries are replaced, restarting every floor count.
	/// </summary>
	public void InitStack()
	{
		if(null == m_GameLayer)
		{
			
			Game gameScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
	
			m_GameLayer = gameScene.GetGuiManagerGame().m_GameLayer.GetLayer(GAME_LAYER.LAYER_GAME);
		}
		
		InitResPool();
		InitPoolPeople();


		m_IndexFloorShop = new Dictionary<int, int>();

		
		m_CreateFloorPeople = new Dictionary<int, int>();
	}

	/// <summary>
	/// Does nothing unless the top GUI allows a dog and GetRandomVipPeople is not negative; the dog
	/// is placed only if its pooled instance is free.
	/// </summary>
	public void GoDog(bool isDog)
	{
		Game gameScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
		
		if(!gameScene.GetGuiManagerGame().m_GuiGameTop.GetDogCreate())
		{
			return;	
		}
		
		if(MonoSingleton<WorldManager>.instance.m_Player.GetRandomVipPeople() < 0)
		{
			return;
		}
		
		
		
		if(gameScene.GetGuiManagerGame().m_GuiGameTop.GetDogCreate())
		{			
			gameScene.GetGuiManagerGame().m_GuiGameTop.SetActiveDog(true);
		}		


		People dog = GetPeople(PEOPLE_TYPE.DOG01);
		
		if(null != dog)
		{
			int floor = MonoSingleton<WorldManager>.instance.m_Player.GetRandomVipPeople();
			
			if(floor >= 0)
			{
				dog.Init(floor, PEOPLE_TYPE.DOG01);
			}
		}
	}
	
	void InitResPool()
	{
		if(null == m_ResPool)
		{
			m_ResPool = new Dictionary<PEOPLE_TYPE, GameObject>();
			
			GameObject resTemp = null;

			
			for(int i = 0; i < (int)PEOPLE_TYPE.MAX; ++i)
			{
				resTemp = Resources.Load(pathIndex[i]) as GameObject;
				m_ResPool.Add((PEOPLE_TYPE)i, resTemp);
			}

			string path = pathIndex[(int)PEOPLE_TYPE.MAX];
			resTemp 		= Resources.Load(path) as GameObject;
			m_ResPool.Add(PEOPLE_TYPE.VIP01, resTemp);

			

			path 		= pathIndex[(int)PEOPLE_TYPE.MAX + 1];
			resTemp 		= Resources.Load(path) as GameObject;
			m_ResPool.Add(PEOPLE_TYPE.DOG01, resTemp);


		}
	}
	
	void InitPoolPeople()
	{
		if(null == m_PoolPeople)
		{
			m_PoolPeople = new Dictionary<PEOPLE_TYPE, People>();
		}
	}
	
	
	/// <summary>
	/// A type whose figure is still in use returns null, so callers must check. An absent type is
	/// created by AddStack and looked up again; a fresh component starts in WAIT_DISABLE, the
	/// enum's zero value, so that lookup returns it.
	/// </summary>
	public People GetPeople(PEOPLE_TYPE type)
	{
		
		if(m_PoolPeople.ContainsKey(type))
		{
			if(m_PoolPeople[type].GetPeopleState() == People.PEOPLE_STATE.WAIT_DISABLE)
			{
				return m_PoolPeople[type];
			}
			else
			{
				return null;
			}
		}
		else
		{
			AddStack(type);
						
			return GetPeople(type);
		}
		
	}

	public int GetVipEnergy()
	{
		if(m_PoolPeople.ContainsKey(PEOPLE_TYPE.VIP01))
		{
			return m_Energy;
		}

		return 0;
	}

	/// <summary>
	/// At 0 or below the VIP button at the bottom is switched off.
	/// </summary>
	public void SetVipEnergy(int energy)
	{
		m_Energy = energy;

		if(m_Energy <= 0)
		{
			Game gameScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
			
			gameScene.GetGuiManagerGame().m_GuiGameBottom.OnOffVipBtn(false);
		}
	}

	public void SetVipFocus()
	{
		Game gameScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
		ControlCameraGame cam = (ControlCameraGame)gameScene.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
		
		if(m_PoolPeople.ContainsKey(PEOPLE_TYPE.VIP01))
		{

			int floor = ((People_Vip)m_PoolPeople[PEOPLE_TYPE.VIP01]).GetIndexFloor();
			Debug.Log(" ==SetVipFocus ==" + floor + 1);
			cam.SetDirCameraGamePos(floor + 1);
		}
	}

	
	/// <summary>
	/// Instantiates the prefab under the game layer at unit scale and adds People_Vip, People_Dog
	/// or, for customer types, People_Normal. A type with no loaded prefab adds nothing.
	/// </summary>
	void AddStack(PEOPLE_TYPE type)
	{
		if(m_PoolPeople != null && m_ResPool.ContainsKey(type))
		{
			GameObject prefabsPeople = UnityEngine.Object.Instantiate(m_ResPool[type]);
			
			prefabsPeople.transform.parent 		= m_GameLayer;
			prefabsPeople.transform.localScale 	= Vector3.one;
			
			People peopleTemp = null;
			
			if(type == PEOPLE_TYPE.MAX)
			{
			}
			else if(type == PEOPLE_TYPE.VIP01)
			{
				peopleTemp = prefabsPeople.AddComponent<People_Vip>();
			}
			else if(type == PEOPLE_TYPE.DOG01)
			{
				peopleTemp = prefabsPeople.AddComponent<People_Dog>();
			}
			else
			{
				peopleTemp = prefabsPeople.AddComponent<People_Normal>();
			}
			
			if(!m_PoolPeople.ContainsKey(type))
			{
				m_PoolPeople.Add(type, peopleTemp);
			}
		}
	}


	public void CalVipEnergy()
	{

		// Mathf.Min caps each step at 1: after a 2.5 s gap energy still drops by only 1, and the
		// timer restarts at the current time.
		if(Time.time - m_StartTime >= 0.9f)
		{
			m_Energy -= Mathf.Min(1, Mathf.CeilToInt(Time.time - m_StartTime));
			m_StartTime = Time.time;
	
			SetVipEnergy(m_Energy);
		}
	}

	public void RestorePeople(PEOPLE_TYPE type, People people)
	{
	}
	
	
	
	/// <summary>
	/// Without the VIP-create flag, remaining positive energy lets the VIP run again; with it, the
	/// CSI cost from the system table is subtracted, the top icon tints from (1, 0.78, 0) to white
	/// over 3 s and fades, and energy restarts at Define.VIP_SECOND. A free VIP is then placed on a
	/// floor from GetRandomVipPeople.
	/// </summary>
	public void GoPeople(bool isVIP)
	{
		Game gameScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
		
		if(!gameScene.GetGuiManagerGame().m_GuiGameTop.GetVipCreate())
		{
			if(GetVipEnergy() <= 0)
			{
				return;	
			}
		}
		
		
		if(MonoSingleton<WorldManager>.instance.m_Player.GetRandomVipPeople() < 0)
		{
			return;
		}
		


		if(gameScene.GetGuiManagerGame().m_GuiGameTop.GetVipCreate())
		{
			int dropSetPoint = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetCsiVipDropNum();
			
			gameScene.GetGuiManagerGame().m_GuiGameTop.SetCsiNum(-dropSetPoint);
			GameObject vipObj = gameScene.GetGuiManagerGame().m_GuiGameTop.GetTopGetSatisfactionVipObj();
			
			Util.DirOnClickUI(vipObj, 0.3f);

			TweenColor color = TweenColor.Begin(vipObj, 1, new Vector4(1.0f, 0.78f, 0.0f, 1.0f));
			color.method = UITweener.Method.EaseInOut;
			
			color.from = new Vector4(1.0f, 0.78f, 0.0f, 1.0f);
			color.to = new Vector4(0xff/255.0f, 0xff/255.0f,0xff/255.0f,1.0f);
			color.delay = 0.0f;
			color.duration = 3.0f;
			color.ResetToBeginning();


			TweenAlpha alpha = vipObj.GetComponent<TweenAlpha>();
			alpha.ResetToBeginning();
			alpha.PlayForward();


			SetVipEnergy(Define.VIP_SECOND);
			m_StartTime = Time.time;
		}

		People peopleTemp = GetPeople(PEOPLE_TYPE.VIP01);
		
		if(null != peopleTemp)
		{
			int floor = MonoSingleton<WorldManager>.instance.m_Player.GetRandomVipPeople();
			
			if(floor >= 0)
			{
				peopleTemp.Init(floor, PEOPLE_TYPE.VIP01);
			}
		}

	}
	
	/// <summary>
	/// The first call for a floor only records its wanted count; later calls refresh it and, when
	/// fewer are spawned than wanted, pick a random type that is used only if the customer table
	/// lists it for the player's level. The result is whether it did, so false also covers calls
	/// that made no attempt. Example: wanted 3, spawned 1, and a MALE02 roll absent from the
	/// level's list returns false with the count left at 1.
	/// </summary>
	public bool GoPeople(int indexFloor)
	{
		bool isExist = false;
	
		if(!m_IndexFloorShop.ContainsKey(indexFloor))
		{
					
			m_IndexFloorShop.Add(indexFloor, MonoSingleton<WorldManager>.instance.m_Player.GetPeople(indexFloor));

		}
		else
		{
			
			m_IndexFloorShop[indexFloor] = MonoSingleton<WorldManager>.instance.m_Player.GetPeople(indexFloor);
			
			
			if(!m_CreateFloorPeople.ContainsKey(indexFloor))
			{
				m_CreateFloorPeople.Add(indexFloor, 0);
		
				if(m_IndexFloorShop[indexFloor] > m_CreateFloorPeople[indexFloor])
				{
					
					// The range excludes MAX, so only the 18 normal types come out; VIP01 and
					// DOG01 never do.
					PEOPLE_TYPE type = (PEOPLE_TYPE)UnityEngine.Random.Range(0, (int)PEOPLE_TYPE.MAX);
					
					List<int> datas = new List<int>();
					MonoSingleton<WorldManager>.instance.m_DataManager.m_CustomerTable.GetAllCustomerCode(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel(),ref datas);
					CustomerData data;
					for(int i = 0 ; i < datas.Count ; i++)
					{
						MonoSingleton<WorldManager>.instance.m_DataManager.m_CustomerTable.GetData(datas[i], out data);
						if(data.customer_numcode == (int)type)
							isExist = true;
					}
					datas.Clear();
					datas = null;
					People peopleTemp = null;
					
					if(isExist)
					{
						peopleTemp = GetPeople(type);
					}
					
					if(null != peopleTemp)
					{
						
						peopleTemp.Init(indexFloor, type);
						// The count rises only when a free instance was found and started; a busy
						// type leaves it unchanged, so a later call can try again.
						m_CreateFloorPeople[indexFloor]++;
					}
				}
			}
			else
			{
				if(m_IndexFloorShop[indexFloor] > m_CreateFloorPeople[indexFloor])
				{
					PEOPLE_TYPE type = (PEOPLE_TYPE)UnityEngine.Random.Range(0, (int)PEOPLE_TYPE.MAX);
					
					List<int> datas = new List<int>();
					MonoSingleton<WorldManager>.instance.m_DataManager.m_CustomerTable.GetAllCustomerCode(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel(),ref datas);
					CustomerData data;
					for(int i = 0 ; i < datas.Count ; i++)
					{
						MonoSingleton<WorldManager>.instance.m_DataManager.m_CustomerTable.GetData(datas[i], out data);
						if(data.customer_numcode == (int)type)
							isExist = true;
					}
					datas.Clear();
					datas = null;
					People peopleTemp = null;
					
					if(isExist)
					{
						peopleTemp = GetPeople(type);
					}
					
					if(null != peopleTemp)
					{
						
						peopleTemp.Init(indexFloor, type);
						m_CreateFloorPeople[indexFloor]++;
					}
				}
			}
		}
		
		return isExist;
	}
	
	/// <summary>
	/// The floor must already be in m_CreateFloorPeople or the indexer throws; at count 0 the
	/// figure is neither counted down nor hidden.
	/// </summary>
	public void StopPeople(int indexFloor, PEOPLE_TYPE type, People people)
	{
		if(m_CreateFloorPeople[indexFloor] > 0)
		{
			m_CreateFloorPeople[indexFloor]--;
		
			people.StopWait();
		}
		
	}
	
};
