/*
 * Drives a dog visitor on one floor. It enters from the edge it faces, then repeatedly picks a
 * random shop section on its floor and tweens with iTween to a slot inside that section. On
 * arrival it picks again, so it keeps roaming until clicked. Each tween update opens or closes the
 * touch window by x position. A click inside the narrower centre window sends the dog running to
 * the far edge and offers an ad-backed cash reward. CompleteWalk parks the dog off-screen through
 * StopWait, and Wait and Walk also call it when the floor has no shop to visit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class People_Dog : People
{
	/// <summary>
	/// Both ad managers are looked up on the object named AdsManager in Init. MsgCallBackAdsCash
	/// tries IronSource first and falls back to Unity Ads.
	/// </summary>
	private UnityAdsManager m_UnityAdsManager;
	private IronSourceManager m_IronSourceManager;
	/// <summary>
	/// These are the divisors that turn distance into tween seconds: 288 units per second for the
	/// entry and exit runs, and 144 for moves between shops.
	/// </summary>
	private readonly float SPEED_TIME_MIN = 288f;
	private readonly float SPEED_TIME_MAX = 144f;

	/// <summary>
	/// Set once the dog has been clicked. After that, Look stops chaining to Wait and OnClickDog
	/// ignores further clicks. Init clears it.
	/// </summary>
	private bool m_IsTouch = false;
	/// <summary>
	/// Kept current by UpdateCheckTouch from the x position. OnClickDog returns at once while it is
	/// false.
	/// </summary>
	private bool m_CanTouch = false;
	/// <summary>
	/// True until the first Walk, which measures its run from the entry edge at the faster rate.
	/// Walk clears it.
	/// </summary>
	private bool m_IsFirstMove = true;

	/// <summary>
	/// Reward computed in OnClickDog and handed to whichever ad manager shows the ad.
	/// </summary>
	private int m_cash;

	// 움직이는 경로
	private float destPosX;
	/// <summary>
	/// Slot x that the previous tween ended at. It is used to measure the next distance and to
	/// decide whether to turn.
	/// </summary>
	private float lastDestPosX;

	private UISprite m_Icon;

	public override void Init ( int indexFloor, PeopleManager.PEOPLE_TYPE pType )
	{
		// Both lookups need an object named AdsManager that carries both components.
		m_UnityAdsManager = GameObject.Find("AdsManager").GetComponent<UnityAdsManager>();
		m_IronSourceManager = GameObject.Find("AdsManager").GetComponent<IronSourceManager>();

		base.Init(indexFloor, pType);

		// Faces the dog along m_Direction as it stands after base.Init. A 180° turn about y
		// mirrors the model for leftward travel.
		if(m_Direction == DIRECTION.LEFT)
		{
			myTF.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}
		else if(m_Direction == DIRECTION.RIGHT)
		{
			myTF.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}

		// Assigned only when empty, so running Init again on a reused dog keeps a single handler.
		if(m_EventClick.onClick == null)
		{
			m_EventClick.onClick = this.OnClickDog;
		}

		m_IsTouch = false;

		m_IsFirstMove = true;

		if( null == m_Animator )
		{
			m_Animator = GetComponentInChildren<Animator>();
		}

		// 360×210 hit box. Raising its center by half the height puts the box's bottom edge on the
		// pivot.
		m_Collider.size = new Vector2( 360f, 210f );
		m_Collider.center = new Vector2( 0f, m_Collider.size.y * 0.5f );

		// Wait starts the first walk, which m_IsFirstMove turns into the entry run from the edge.
		Wait();
	}
	/// <summary>
	/// Picks a random section from GetListNumCode as the next target and walks to it. With no
	/// section on the floor, the dog is parked at once.
	/// </summary>
	public override void Wait()
	{
		m_PEOPLE_STATE = PEOPLE_STATE.WAIT;

		if( m_PEOPLE_STATE == PEOPLE_STATE.WAIT )
		{
			List<DataShopInfo> listNumCode = GetListNumCode();
			if( 0 < listNumCode.Count )
			{
				int index = UnityEngine.Random.Range(0, listNumCode.Count);
				DataShopInfo shopData = listNumCode[index];
				if( 0 < shopData.section_numcode)
				{
					m_DestShopCode = shopData.section_numcode;
					Walk();
				}
				else
				{
					CompleteWalk();
				}
			}
			else
			{
				CompleteWalk();
			}
		}
	}
	/// <summary>
	/// Sets the target after a zero-second wait, so Walk runs on a later frame rather than inside
	/// the caller.
	/// </summary>
	IEnumerator DelayWalkStart(int numCode)
	{
		yield return new WaitForSeconds(0f);

		m_DestShopCode = numCode;
		Walk();
	}
	/// <summary>
	/// Builds and starts one iTween move to a slot inside the target shop's section, then sets the
	/// state to WALK.
	/// </summary>
	public override void Walk ()
	{
		iTween.Stop(myTF.gameObject);

		// When GetIsContain is false for the current code, a new random section is drawn and Walk
		// restarts with it. An empty list sends the dog off through CompleteWalk.
		if(!WorldManager.instance.m_Player.GetIsContain(m_IndexFloor, m_DestShopCode))
		{
			List<DataShopInfo> listNumCode = GetListNumCode();
			if( 0 < listNumCode.Count )
			{
				int index = UnityEngine.Random.Range(0, listNumCode.Count);
				DataShopInfo shopData = listNumCode[index];
				if( 0 < shopData.section_numcode)
				{
					m_DestShopCode = shopData.section_numcode;
					Walk();
					return;
				}
				else
				{
					CompleteWalk();
					return;
				}
			}
			else
			{
				CompleteWalk();
				return;
			}
		}

		Hashtable walkInfo = new Hashtable();
		float time = 0f;

		// Slots are 144 units apart, and adding 72 gives a slot's center. Example for a later
		// move: startIndex 1 with section_size 2 picks index 1 or 2, so x is -144 or 0.
		int startIndex		=	WorldManager.instance.m_Player.GetDataShopInfoByShopCode( m_IndexFloor, m_DestShopCode ).startIndex;
		SectionData sData;
		WorldManager.instance.m_DataManager.m_SectionTable.GetSectionData( WorldManager.instance.m_Player.GetDataShopInfoByShopCode( m_IndexFloor, m_DestShopCode ).section_numcode,
																		  out sData );
		int sectionSize		= 	sData.section_size;
		int[] mapArrIndex 	= 	{-360, -216, -72, 72, 216};

		if(m_IsFirstMove)
		{
			// First move goes to the edge slot the dog enters from: index 0 (-360 + 72 = -288)
			// when heading right, index 4 (216 + 72 = 288) when heading left.
			destPosX = mapArrIndex[(m_Direction == DIRECTION.RIGHT) ? 0 : 4] + 72;
			lastDestPosX = destPosX;
		}
		else
		{
			// startIndex + Random.Range(0, sectionSize) must stay within 0..4, the indices of
			// mapArrIndex, or this indexes out of range.
			destPosX = mapArrIndex[startIndex + UnityEngine.Random.Range(0, sectionSize)] + 72;
		}
		Vector3 destPos = new Vector3(destPosX, myTF.localPosition.y, 0f);

		// Turns only when the new slot lies behind the current heading. For example, heading right
		// from 144 to -144 turns the dog left. Moving to the same x keeps the facing.
		if(!m_IsFirstMove && lastDestPosX > destPosX && m_Direction == DIRECTION.RIGHT)
		{
			m_Direction = DIRECTION.LEFT;
			myTF.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}
		else if(!m_IsFirstMove && lastDestPosX < destPosX && m_Direction == DIRECTION.LEFT)
		{
			m_Direction = DIRECTION.RIGHT;
			myTF.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}

		// 속도 기본값 설정
		float destTime;

		// Example: moving between shops from x -144 to 144 takes 288 / 144 = 2 seconds. The first
		// move instead divides its distance from the entry edge by 288.
		if(m_IsFirstMove)
		{
			speed = 2f;
			destTime			=		Mathf.Abs(destPosX - ((m_Direction == DIRECTION.LEFT) ? LEFT_XPOS : RIGHT_XPOS))/SPEED_TIME_MIN;
		}
		else
		{
			speed = 1f;
			destTime			=		Mathf.Abs(destPosX - lastDestPosX)/SPEED_TIME_MAX;
		}

		// A zero-length tween completes at once, so the dog goes straight to Look and picks again.
		if(!m_IsFirstMove && destPosX == lastDestPosX)
		{
			destTime = 0;
		}

		// Cleared here so every later Walk measures from lastDestPosX.
		m_IsFirstMove = false;
		lastDestPosX = destPosX;

		walkInfo.Add( str_position			, destPos 					);	// 이동 경로
		walkInfo.Add( str_time				, destTime						);	// 이동 시간
		walkInfo.Add( str_delay				, time						);	// 딜레이 시간
		walkInfo.Add( str_islocal			, true						);	// local 좌표이동
		// The callbacks are passed as the method names held in these fields, and iTween calls them
		// on the moving object.
		walkInfo.Add( str_onstart			, str_ChangeAnimatorSpeed	);	// 애니메이 속도 바꾸기
		walkInfo.Add( str_oncomplete		, str_CompleteDestWalk		);	// 완료 이벤트
		walkInfo.Add( str_onupdate			, str_UpdateCheckTouch		);	// 업뎃 이벤트
		walkInfo.Add( str_looptype			, iTween.LoopType.none		);	// 반복 타입
		walkInfo.Add( str_easetype			, iTween.EaseType.linear	);	// 가속 타입

		iTween.MoveTo( myTF.gameObject, walkInfo );

		m_PEOPLE_STATE = PEOPLE_STATE.WALK;
	}
	public void CompleteDestWalk()
	{
		Look();
	}
	/// <summary>
	/// Arrival at a shop slot. An untouched dog immediately chooses its next target. Once m_IsTouch
	/// is set, the chain stops here.
	/// </summary>
	public override void Look ()
	{
		m_PEOPLE_STATE = PEOPLE_STATE.LOOK;

		if(!m_IsTouch)
		{
			Wait();
		}
	}
	public void CompleteWalk()
	{
		StopWait();
	}
	/// <summary>
	/// The touch window is the check range widened by VIP_CHECK_RANGE on both sides. OnClickDog
	/// itself still requires the narrower range.
	/// </summary>
	public void UpdateCheckTouch()
	{
		if(WorldManager.instance.m_CurSceneType != SCENE_TYPE.SCENE_GAME)
		{
			return;
		}

		if( m_PEOPLE_STATE == PEOPLE_STATE.WALK || m_PEOPLE_STATE == PEOPLE_STATE.LOOK )
		{
			if( myTF.transform.localPosition.x <= LEFT_CHECK_XPOS + VIP_CHECK_RANGE
				&& myTF.transform.localPosition.x >= RIGHT_CHECK_XPOS - VIP_CHECK_RANGE )
			{
				SetTouchMode(true);
			}
			else
			{
				SetTouchMode(false);
			}
		}
	}
	public void SetTouchMode(bool isCol)
	{
		// The collider is enabled either way; only m_CanTouch follows isCol.
		if( null != m_Collider )
		{
			m_Collider.enabled = true;
		}
		m_CanTouch = isCol;
	}
	/// <summary>
	/// Stopping the tween before moving to Define.NO_POSITION keeps a running tween from pulling
	/// the dog back.
	/// </summary>
	public override void StopWait()
	{
		base.StopWait();
		iTween.Stop( myTF.gameObject );
		myTF.localPosition = Define.NO_POSITION;
	}
	/// <summary>
	/// Returns the shops on this floor with a positive section_numcode. The list is empty when none
	/// qualify, which Wait and Walk treat as nowhere to go.
	/// </summary>
	private List<DataShopInfo> GetListNumCode()
	{
		List<DataShopInfo> listNumCode = new List<DataShopInfo>();

		DataShopInfo[] arrShopData = WorldManager.instance.m_Player.GetIndexShop(m_IndexFloor);
		for( int iCnt = 0; iCnt < arrShopData.Length; iCnt++ )
		{
			if( 0 < arrShopData[iCnt].section_numcode )
			{
				listNumCode.Add(arrShopData[iCnt]);
			}
		}
		return listNumCode;
	}
	/// <summary>
	/// Acts on one click per visit, only in the game scene, and only with x between
	/// RIGHT_CHECK_XPOS and LEFT_CHECK_XPOS.
	/// </summary>
	public void OnClickDog( GameObject obj )
	{
		if (WorldManager.instance.m_CurSceneType != SCENE_TYPE.SCENE_GAME ||
			!m_CanTouch)
		{
			return;
		}

		if( m_PEOPLE_STATE == PEOPLE_STATE.WALK || m_PEOPLE_STATE == PEOPLE_STATE.LOOK )
		{
			if( myTF.transform.localPosition.x <= LEFT_CHECK_XPOS
				&& myTF.transform.localPosition.x >= RIGHT_CHECK_XPOS )
			{
				if(!m_IsTouch)
				{
					m_IsTouch = true;

					speed = 2f;

					iTween.Stop( myTF.gameObject );

					Hashtable walkInfo = new Hashtable();

					// Runs to the edge opposite the entry at the faster rate. For example, an edge
					// 432 units away takes 432 / 288 = 1.5 seconds.
					destPosX = (m_Direction == DIRECTION.LEFT) ? RIGHT_XPOS : LEFT_XPOS;
					Vector3 destPos = new Vector3(destPosX, myTF.localPosition.y, 0f);
					float destTime = Mathf.Abs(destPosX - this.transform.localPosition.x)/SPEED_TIME_MIN;

					walkInfo.Add( str_position			, destPos 					);	// 이동 경로
					walkInfo.Add( str_time				, destTime						);	// 이동 시간
					walkInfo.Add( str_islocal			, true						);	// local 좌표이동
					walkInfo.Add( str_onstart			, str_ChangeAnimatorSpeed	);	// 애니메이 속도 바꾸기
					walkInfo.Add( str_oncomplete		, str_CompleteWalk			);	// 완료 이벤트
					walkInfo.Add( str_onupdate			, str_UpdateCheckTouch		);	// 업뎃 이벤트
					walkInfo.Add( str_looptype			, iTween.LoopType.none		);	// 반복 타입
					walkInfo.Add( str_easetype			, iTween.EaseType.linear	);	// 가속 타입

					iTween.MoveTo( myTF.gameObject, walkInfo );

					Game curScene = (Game)WorldManager.instance.GetCurScene();
					curScene.GetGuiManagerGame().m_GuiGameTop.SetActiveDog(false);

					// Takes the value from GetAllIndexPPMnMK times the table's dog factor, rounded
					// up. For example, 1000 × 0.25 gives 250.
					m_cash = Mathf.CeilToInt(WorldManager.instance.m_Player.GetAllIndexPPMnMK() * WorldManager.instance.m_DataManager.m_SystemTable.GetQscDogValue());
					MonoSingleton<MessageBox>.instance.CreateMgsBox( MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"),
																	 MonoSingleton<Str>.instance.GetString("HQ_popup_adscash") + "\n\n" + MonoSingleton<Str>.instance.GetString("HQ_popup_cash_2") + " " + Util.NumToCommaStr(m_cash),
																	 MSGBOX_TYPE.ADS,
																	 MsgCallBackAdsCash );
				}
			}
		}
    }
	/// <summary>
	/// A yes stores m_cash on the first ready manager before showing the reward ad, or shows a
	/// notice if neither is ready. A no does nothing, and the dog keeps running off.
	/// </summary>
	public void MsgCallBackAdsCash(MSGBOX_TYPE type, bool isYes)
	{
		if(isYes)
		{
			if(m_IronSourceManager.CheckReady())
			{
				m_IronSourceManager.SetDogCash(m_cash);
				m_IronSourceManager.ShowRewardAd(REWARD_TYPE.DOG);
			}
			else if(m_UnityAdsManager.CheckReady(REWARD_TYPE.DOG))
			{
				m_UnityAdsManager.SetDogCash(m_cash);
				m_UnityAdsManager.ShowRewardAd(REWARD_TYPE.DOG);
			}
			else
			{
				MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"),
					MonoSingleton<Str>.instance.GetString("REWARD_READY_ADS_1") + "\n\n" + MonoSingleton<Str>.instance.GetString("REWARD_READY_ADS_2"),
					MSGBOX_TYPE.OK, null );
			}
		}
	}
	public int GetIndexFloor()
	{
		return m_IndexFloor;
	}
	/// <summary>
	/// Writes the Animator parameter Speed: 2 for entry and exit runs, 1 between shops.
	/// </summary>
	void ChangeAnimatorSpeed()
	{
		m_Animator.SetFloat( "Speed", speed );
	}
	void ChangeAnimatorSpeed(float s)
	{
		m_Animator.SetFloat( "Speed", s );
	}
}
