/*
 * Runs the purchase popup with six ItemShop entries. Init adds an ItemShop to each ItemShop_1..6
 * node with shop data 1..6, fills localized prices when IAPManager is initialized, then hides the
 * popup. OpenGuiPopupShop pushes a back handler, re-initializes IAP if needed, refreshes the
 * prices and shows the popup. Clicking an entry maps its data id to a product index for
 * IAPManager.BuyItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemShop : MonoBehaviour
{
	private GuiPopupShop m_guiPopupShop;

	private UILabel m_L_Num;
	private UILabel m_L_Price;

	private ShopData m_Data;

	/// <summary>
	/// The quantity label is set once here; the price label is filled later through SetPrice.
	/// </summary>
	public void Init(GuiPopupShop guiPopupShop, ShopData data)
	{
		m_guiPopupShop = guiPopupShop;
		m_Data = data;

		m_L_Num = transform.Find("BtnPurchase/L_Num").GetComponent<UILabel>();
		m_L_Num.text = data.shop_quantity.ToString();
		
		m_L_Price = transform.Find("BtnPurchase/L_Money").GetComponent<UILabel>();

		transform.Find("BtnPurchase").gameObject.AddComponent<UIEventListener>().onClick = this.OnClickItemShop;
	}


	public void SetPrice(string s)
	{
		m_L_Price.text = s;
	}

	//====Event Click
	public void OnClickItemShop(GameObject obj)
	{
		if(null != obj)
		{
			Util.DirOnClickUI(obj);
		}

		MonoSingleton<SoundManager>.instance.Play( CLIP_NAME.TOUCH );

		Debug.Log("OnClickItemShop === :" + m_Data.id);

		// Ids 10001 to 10006 map to product indexes 0 to 5, so 10003 buys index 2; any other id
		// does nothing.
		switch(m_Data.id)
		{
		case 10001:
			MonoSingleton<IAPManager>.instance.BuyItem(0);
			break;
		case 10002:
			MonoSingleton<IAPManager>.instance.BuyItem(1);
			break;
		case 10003:
			MonoSingleton<IAPManager>.instance.BuyItem(2);
			break;
		case 10004:
			MonoSingleton<IAPManager>.instance.BuyItem(3);
			break;
		case 10005:
			MonoSingleton<IAPManager>.instance.BuyItem(4);
			break;
		case 10006:
			MonoSingleton<IAPManager>.instance.BuyItem(5);
			break;
		}
	}
}

public class GuiPopupShop : MonoBehaviour
{
	private GuiManager_Game m_GuiManager_Game;

	Transform myTF;
	bool m_IsActive;

	List<ItemShop> m_ItemShops;


	public void Init(GuiManager_Game guiGame)
	{
		m_GuiManager_Game = guiGame;
		myTF = GetComponent<Transform>();
		
		InitButtonEvent();
		
		//구매 데이터 가져와서 아이템틀을 만들자
		InitItemShop();

		OnOffPopupShop(false);
	}

	private void InitButtonEvent()
	{
		if(null != myTF)
		{
			myTF.Find("Anchor_Center/Window/BtnSection/BtnClose").gameObject.AddComponent<UIEventListener>().onClick = OnClickClosePopupShop;
			
			myTF.Find("Anchor_Center/Background").gameObject.AddComponent<UIEventListener>().onClick = OnClickClosePopupShop;
		}
	}


	/// <summary>
	/// The first call builds the entries; later calls only refresh prices. Entry i takes its price
	/// from m_List_Product[i], so shop data i+1 and product i must line up.
	/// </summary>
	private void InitItemShop()
	{
		if(null == m_ItemShops)
		{
			m_ItemShops = new List<ItemShop>();
			for(int i=0;i<6; i++)
			{
				ShopData shopData = MonoSingleton<WorldManager>.instance.m_DataManager.m_ShopTable.GetShopData(i+1);
				
				ItemShop itemShop = myTF.Find("Anchor_Center/Window/ItemShop_" + (i+1)).gameObject.AddComponent<ItemShop>();
				itemShop.Init(this, shopData);

				if(MonoSingleton<IAPManager>.instance.IsInitialized())
				{
					itemShop.SetPrice( IAPManager.m_List_Product[i].metadata.localizedPriceString );
				}

				m_ItemShops.Add(itemShop);
			}
		}
		else
		{
			for(int i=0;i<6; i++)
			{
				if(MonoSingleton<IAPManager>.instance.IsInitialized())
				{
					m_ItemShops[i].SetPrice( IAPManager.m_List_Product[i].metadata.localizedPriceString );
				}
			}
		}
	}


    // popup 닫기(Empty 터치 이벤트)
	public void OnClickClosePopupShop(GameObject obj)
	{
		if(null != obj)
		{
			Util.DirOnClickUI(obj);
		}
		MonoSingleton<SoundManager>.instance.Play( CLIP_NAME.TOUCH );
		m_GuiManager_Game.m_Game.ResetCamera();
		OnOffPopupShop(false);
	}


	/// <summary>
	/// Only the children are toggled, so the root object stays active. Hiding also pops the back
	/// handler.
	/// </summary>
	private void OnOffPopupShop(bool b)
	{
		if(true == b)
		{
			MonoSingleton<SoundManager>.instance.Play( CLIP_NAME.POPUP );
		}

		m_IsActive = b;
		NGUITools.SetActiveChildren(myTF.gameObject, b);

		if(false == b)
		{
			MonoSingleton<WorldManager>.instance.PopBackFunc();
		}
	}

	public void OpenGuiPopupShop()
	{
		if(null != myTF)
		{
			// Pushed here and popped when the popup is hidden.
			MonoSingleton<WorldManager>.instance.PushBackFunc(OnClickClosePopupShop);
			
			if(false == MonoSingleton<IAPManager>.instance.IsInitialized())
			{	//재초기화
				// The prices below are filled only if IAPManager reports initialized right after
				// this call.
				MonoSingleton<IAPManager>.instance.InitializeShop();
			}
			InitItemShop();
			
			OnOffPopupShop(true);
		}
	}
}
