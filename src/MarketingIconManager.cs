/*
 * Shows an animated icon over each shop section that has an active marketing promotion.
 * InitMarketingIconManager must run first: it returns any earlier icons to ObjectPool, caches the
 * current Game scene, creates one reference icon whose animation keeps running, and builds icons
 * from the player's saved marketing list. Afterwards AddMarketingIcon and RemoveMarketingIcon keep
 * m_IconData in step, matching entries by marketing index and section index together. Each new
 * icon copies the reference animation's current time, so all icons pulse in phase.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class MarketingIconManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Pairs a pooled icon object with the promotion and the section it marks; SetIconSprite
	/// changes the sprite on the icon's child named MarketingIcon.
	/// </summary>
	public class IconData
	{
		public int m_MarketIndex;
		public int m_SectionIndex;
		public GameObject m_Icon;

		public IconData(int m_MarketIndex, int m_SectionIndex, GameObject m_Icon)
		{
			this.m_MarketIndex = m_MarketIndex;
			this.m_SectionIndex = m_SectionIndex;
			this.m_Icon = m_Icon;
		}
		public void SetIconSprite(string name)
		{
			m_Icon.transform.Find("MarketingIcon").GetComponent<UISprite>().spriteName = name;
		}
	}

	string IconObj = "MarketingIcon";
	string m_ResIcon = null;
	List<IconData> m_IconData = null;

	/// <summary>
	/// Reference icon placed at (-3000,-3000) under UI Root; its animation clock is the one every
	/// new icon copies.
	/// </summary>
	GameObject m_syncIconObj = null;
	Animation m_syncIconAnimation = null;

	private Game m_Game;

	public void InitMarketingIconManager()
	{
		// Null checks make repeated initialisation safe; icons from an earlier call go back to the
		// pool before the saved promotions are loaded again.
		if(m_ResIcon == null)	m_ResIcon = IconObj;
		if(m_IconData == null)	m_IconData = new List<IconData>();
		for (int i = 0; i < m_IconData.Count; ++i)	ObjectPool.instance.PushToPool(m_ResIcon, m_IconData[i].m_Icon);
		m_IconData.Clear();

		m_Game = (Game)WorldManager.instance.GetCurScene();

		// Built only on the first initialisation; later calls reuse it, so its animation keeps its
		// running time.
		if(null == m_syncIconAnimation)
		{
			m_syncIconObj = ObjectPool.instance.PopFromPool(m_ResIcon);
			m_syncIconObj.SetActive(true);
			m_syncIconAnimation = m_syncIconObj.transform.Find(IconObj).GetComponent<Animation>();
			m_syncIconAnimation.Play();
			m_syncIconObj.transform.position = new Vector3(-3000,-3000,0);
			m_syncIconObj.transform.parent =  GameObject.Find("UI Root").transform;
		}
		InitIconLoad();
	}
	private void InitIconLoad()
	{
		List<PrefMarketingInfo> markeingList = null;
		WorldManager.instance.m_Player.GetMarketingData(ref markeingList);

		if (null != markeingList)
		{
			for (int i = 0; i < markeingList.Count; ++i)
			{
				// CreateIconObject returns null when the section manager has no shop object for
				// that section, and such a saved entry then gets neither an icon nor a list entry.
				GameObject itemObj = CreateIconObject(markeingList[i].marketingNumber);
				if (null != itemObj)
				{
					IconData data = new IconData(markeingList[i].marketingIndex, markeingList[i].marketingNumber, itemObj);
					string imgUrl = WorldManager.instance.m_DataManager.m_MarketingTable.GetMarketingIcon(markeingList[i].marketingIndex);
					data.SetIconSprite(imgUrl);
					m_IconData.Add(data);
				}
			}
		}
	}

	public void AddMarketingIcon(int marketingIndex, int shopIndex)
	{
		// If the pair is already listed, no second icon is made; the cash bar is refreshed in
		// every case.
		int findIndex = m_IconData.FindIndex(info => info.m_MarketIndex.Equals(marketingIndex) && info.m_SectionIndex.Equals(shopIndex));
		if(findIndex < 0)
		{
			GameObject itemObj = CreateIconObject(shopIndex); 
			if (null != itemObj)
			{
				IconData data = new IconData(marketingIndex, shopIndex, itemObj);
				string imgUrl = WorldManager.instance.m_DataManager.m_MarketingTable.GetMarketingIcon(marketingIndex);
				data.SetIconSprite(imgUrl);
				m_IconData.Add(data);
			}
		}
		m_Game.GetSectionManager().UpdateCashBar();
	}

	public void RemoveMarketingIcon(int marketingIndex, int shopIndex)
	{
		int findIndex = m_IconData.FindIndex(info => info.m_MarketIndex.Equals(marketingIndex) && info.m_SectionIndex.Equals(shopIndex));

		// An unmatched pair only logs an error and leaves the list unchanged.
		if(findIndex >= 0)
		{
			ObjectPool.instance.PushToPool(m_ResIcon, m_IconData[findIndex].m_Icon);
			m_IconData.RemoveAt(findIndex);
		}
		else
			Debug.LogError("m_IconData RemoveMarketingIcon Error ============ "+ shopIndex);
	}

	private GameObject CreateIconObject(int shopIndex)
	{
		GameObject shopObj = m_Game.GetSectionManager().GetShopObject(shopIndex);

		if (null != shopObj)
		{
			Transform parent = shopObj.transform;
			GameObject itemObj = ObjectPool.instance.PopFromPool(m_ResIcon);

			Animation icanim = itemObj.transform.Find(IconObj).GetComponent<Animation>();

			itemObj.transform.parent = parent;
			itemObj.transform.localPosition = Vector3.zero;
			itemObj.transform.localScale = Vector3.one;
			itemObj.SetActive(true);

			// Starting at the reference's time keeps icons in phase; if the reference is 0.4
			// seconds into its clip, the new icon also starts at 0.4 seconds.
			icanim[IconObj].time = m_syncIconAnimation[IconObj].time;
			icanim.Play();

			return itemObj;
		}
		return null;
	}
}
