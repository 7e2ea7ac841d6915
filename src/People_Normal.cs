/*
 * Drives an ordinary customer on one floor. It walks from its entry edge to a random slot inside a
 * random shop section, pauses, then walks off to the opposite edge. CompleteWalk then returns it
 * to PeopleManager through StopPeople. During both tweens, UpdateCheckAngry watches the x
 * position. Entering a check band may make the customer angry or give it a ticket mark, each
 * drawing on counters in the top GUI bar, and leaving the band clears that state. Clicking an
 * angry or marked customer pays out satisfaction, a gold ticket or cash.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class People_Normal : People {

	// 움직이는 경로
	private float destPosX;
	/// <summary>
	/// Slot x that the entry tween ends at. Look measures the exit distance from it.
	/// </summary>
	private float lastDestPosX;

	public override void Init ( int indexFloor, PeopleManager.PEOPLE_TYPE pType )
	{
		base.Init(indexFloor, pType);

		if(m_Direction == DIRECTION.LEFT)
		{
			myTF.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}
		else if(m_Direction == DIRECTION.RIGHT)
		{
			myTF.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}

		// Assigned only when empty, so a reused customer keeps a single click handler.
		if(m_EventClick.onClick == null)
		{
			m_EventClick.onClick = this.OnClickNormalPeople;
		}

		// Wait picks the shop and starts the entry walk straight away.
		Wait();
	}
	public override void Wait()
	{
		m_PEOPLE_STATE = PEOPLE_STATE.WAIT;

		if( m_PEOPLE_STATE == PEOPLE_STATE.WAIT  )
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
    /// Retries once per second until Util.GetRandomResult succeeds for Define.PEOPLE_START_OFFSET,
    /// then walks to numCode.
    /// </summary>
    IEnumerator DelayWalkStart(int numCode)
	{
		while(true)
		{
			if(Util.GetRandomResult(Define.PEOPLE_START_OFFSET))
			{
				m_DestShopCode = numCode;
				Walk();
				yield break;
			}
			else
			{
                yield return new WaitForSeconds(1f);
			}
		}
	}
	public override void Walk ()
	{
		iTween.Stop(myTF.gameObject);

		// 미리 상점을 방문한 손님이 들어왔는지 체크
		if(!WorldManager.instance.m_Player.GetIsContain(m_IndexFloor, m_DestShopCode))
		{
			// When GetIsContain is false, a new random section is drawn and Walk restarts. An
			// empty list sends the customer off through CompleteWalk.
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

		int startIndex		=	WorldManager.instance.m_Player.GetDataShopInfoByShopCode( m_IndexFloor, m_DestShopCode ).startIndex;
		SectionData sData;
		WorldManager.instance.m_DataManager.m_SectionTable.GetSectionData( WorldManager.instance.m_Player.GetDataShopInfoByShopCode( m_IndexFloor, m_DestShopCode ).section_numcode,
																		   out sData );
		int sectionSize		= 	sData.section_size;
		int[] mapArrIndex 	= 	{-360, -216, -72, 72, 216};

		// Uses the same slot grid as the dog (centers -288 to 288) plus an integer jitter from -10
		// to 9. startIndex plus the random offset must stay within 0..4. Example: startIndex 2
		// with section_size 1 gives 0 plus jitter.
		destPosX = mapArrIndex[startIndex + UnityEngine.Random.Range(0, sectionSize)] + 72 + UnityEngine.Random.Range(-10, 10);
		// Stored so Look measures the exit run from this slot.
		lastDestPosX = destPosX;

		Vector3 destPos = new Vector3(destPosX, myTF.localPosition.y, 0f);

		// 속도 기본값 설정
		speed = UnityEngine.Random.Range(1f, 1.2f);
		// speed is drawn from 1 to 1.2 and also feeds ChangeAnimatorSpeed. Seconds = distance from
		// the entry edge / 86.4 / speed, so 432 units at speed 1.2 gives 5 / 1.2 ≈ 4.2 seconds.
		float destTime			=		Mathf.Abs(destPosX - ((m_Direction == DIRECTION.LEFT) ? LEFT_XPOS : RIGHT_XPOS))/86.4f/speed;

		walkInfo.Add( str_position			, destPos 					);	// 이동 경로
		walkInfo.Add( str_time				, destTime						);	// 이동 시간
		walkInfo.Add( str_delay				, time						);	// 딜레이 시간
		walkInfo.Add( str_islocal			, true						);	// local 좌표이동
		walkInfo.Add( str_onstart			, str_ChangeAnimatorSpeed	);	// 애니메이 속도 바꾸기
		walkInfo.Add( str_oncomplete		, str_CompleteDestWalk		);	// 완료 이벤트
		walkInfo.Add( str_onupdate			, str_UpdateCheckAngry		);	// 업뎃 이벤트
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
	/// Leaves the shop. After a pause of 0.5 / speed seconds, the customer tweens to the edge
	/// opposite its entry, and the visit ends when the tween completes.
	/// </summary>
	public override void Look ()
	{
		base.Look();

		m_PEOPLE_STATE = PEOPLE_STATE.LOOK;
		Hashtable walkInfo = new Hashtable();
		float time = 0.5f/speed;

		destPosX = (m_Direction == DIRECTION.LEFT) ? RIGHT_XPOS : LEFT_XPOS;
		Vector3 destPos = new Vector3(destPosX, myTF.localPosition.y, 0);

		// The animator runs at half speed through the pause, and speed is then raised by 1.2 for
		// the exit. Example: speed 1 gives a 0.5 second pause with the animator at 0.5, then the
		// exit at 1.2.
		ChangeAnimatorSpeed(speed * 0.5f);

		speed = speed * 1.2f;
		// Exit time uses the raised speed, so 432 units at 1.2 take 432 / 86.4 / 1.2 ≈ 4.2
		// seconds.
		float destTime = Mathf.Abs(destPosX - lastDestPosX)/86.4f/speed;
		lastDestPosX = destPosX;

		walkInfo.Add( str_position		, destPos 						);	// 이동 경로
		walkInfo.Add( str_time			, destTime							);	// 이동 시간
		walkInfo.Add( str_delay			, time							);	// 딜레이 시간
		walkInfo.Add( str_islocal		, true							);	// local 좌표이동
		walkInfo.Add( str_onstart		, str_ChangeAnimatorSpeed		);	// 애니메이 속도 바꾸기
		walkInfo.Add( str_oncomplete	, str_CompleteWalk				);	// 완료 이벤트
		walkInfo.Add( str_onupdate		, str_UpdateCheckAngry			);	// 업뎃 이벤트
		walkInfo.Add( str_looptype		, iTween.LoopType.none			);	// 반복 타입
		walkInfo.Add( str_easetype		, iTween.EaseType.linear		);	// 가속 타입

		iTween.MoveTo( myTF.gameObject, walkInfo );
	}
	/// <summary>
	/// Hands the customer back to PeopleManager for this floor and type. Wait and Walk also call it
	/// when there is no shop to visit.
	/// </summary>
	public void CompleteWalk()
	{
		MonoSingleton<PeopleManager>.instance.StopPeople( m_IndexFloor, m_PeopleType, this );
	}
	/// <summary>
	/// Runs on each tween update in the game scene while walking or looking. Heading left, x from
	/// LEFT_CHECK_XPOS up to that value plus ANGRY_CHECK_RANGE triggers the checks. x at or below
	/// RIGHT_CHECK_XPOS minus the range clears them. Heading right mirrors this.
	/// </summary>
	public void UpdateCheckAngry()
	{
		if(WorldManager.instance.m_CurSceneType != SCENE_TYPE.SCENE_GAME)
		{
			return;
		}

		if( m_PEOPLE_STATE == PEOPLE_STATE.WALK || m_PEOPLE_STATE == PEOPLE_STATE.LOOK )
		{
			// 현재 가는 방향이 왼쪽이고 x 좌표가 체크 범위 내일때
			if(m_Direction == DIRECTION.LEFT)
			{
				if( myTF.transform.localPosition.x >= LEFT_CHECK_XPOS )
				{
					// CheckAngryMode sets m_IsTranform when it fires, so the repeated guard keeps
					// CheckExclamationy from also firing in the same update.
					if( myTF.transform.localPosition.x <= LEFT_CHECK_XPOS + ANGRY_CHECK_RANGE )
					{
						// 화남 상태 체크
						if(!m_IsAngry && m_IsExclamationy == -1 && !m_IsTranform)
							CheckAngryMode();

						// 느낌표 상태 체크
						if(!m_IsAngry && m_IsExclamationy == -1 && !m_IsTranform)
							CheckExclamationy();
					}
				}
			}

			// 현재 가는 방향이 왼쪽을 벗어났다면
			if(m_Direction == DIRECTION.LEFT)
			{
				// Past the far side of the band, an angry customer calms down; otherwise any
				// ticket mark is removed. m_IsTranform is not reset here, so no new check fires.
				if( myTF.transform.localPosition.x <= RIGHT_CHECK_XPOS - ANGRY_CHECK_RANGE )
				{
					if(m_IsAngry)
						SetAngryMode(false);
					else if(m_IsExclamationy >= 0)
						SetExclamation(-1);
				}
			}
                
			if(m_Direction == DIRECTION.RIGHT)
			{
				if( myTF.transform.localPosition.x <= RIGHT_CHECK_XPOS )
				{
					if( myTF.transform.localPosition.x >= RIGHT_CHECK_XPOS - ANGRY_CHECK_RANGE )
					{
						// 화남 상태 체크
						if(!m_IsAngry && m_IsExclamationy == -1 && !m_IsTranform)
							CheckAngryMode();

						// 느낌표 상태 체크
						if(!m_IsAngry && m_IsExclamationy == -1 && !m_IsTranform)
							CheckExclamationy();
					}
				}
			}
			if(m_Direction == DIRECTION.RIGHT)
			{
				if( myTF.transform.localPosition.x >= LEFT_CHECK_XPOS + ANGRY_CHECK_RANGE )
				{
					if(m_IsAngry)
						SetAngryMode(false);
					else if(m_IsExclamationy >= 0)
						SetExclamation(-1);
				}
			}

			// Within AUTO_TOUCH_CHECK_RANGE of the centre, an angry customer is clicked
			// automatically when the staff popup's CheckAutoAngryTouch allows it.
			if( myTF.transform.localPosition.x >= (CENTER_CHECK_XPOS - AUTO_TOUCH_CHECK_RANGE) )
			{
				if( myTF.transform.localPosition.x <= (CENTER_CHECK_XPOS + AUTO_TOUCH_CHECK_RANGE) )
				{
					if(m_IsAngry)
					{
						Game curScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
						GuiPopupStaff guiPopupStaff = curScene.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff();

						if(guiPopupStaff.CheckAutoAngryTouch())
						{
							OnClickNormalPeople(this.gameObject);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Consumes one from the top bar's counter read by GetUscNum. With none left, nothing happens.
	/// </summary>
	public void CheckAngryMode()
	{
		Game curScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();

		if(curScene.GetGuiManagerGame().m_GuiGameTop.GetUscNum() > 0)
		{
			curScene.GetGuiManagerGame().m_GuiGameTop.SetDecreaseUscNum();

			// 화남 모드로 전환
			SetAngryMode(true);
			m_IsTranform = true;

			// 만족도 감소 연출
			int csrDropCsi = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetCsrDropCsi();
			GuiPopupStaff guiPopupStaff = curScene.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff();
			int totalAddCustomCsi = guiPopupStaff.GetAddTotalCustomCsi();
			// The staff bonus reduces the satisfaction drop, floored at 0. A drop of 10 with a
			// bonus of 4 subtracts 6; a bonus of 12 subtracts nothing.
			csrDropCsi = Mathf.Max(0, csrDropCsi - totalAddCustomCsi);
			curScene.GetGuiManagerGame().m_GuiGameTop.SetCsiNum(-csrDropCsi);
			GameObject ChangeObg = curScene.GetGuiManagerGame().m_GuiGameTop.GetTopGetSatisfactionObj();
			Util.DirOnClickUI(ChangeObg,0.3f);

			TweenColor tc;
			// Flashes the satisfaction display from reddish to white over one second.
			// ResetToBeginning starts it from the red end.
			tc = TweenColor.Begin(ChangeObg, 1f, new Vector4( 1f, 0.4f, 0.4f, 1f ));
			tc.method = UITweener.Method.EaseInOut;
			tc.from = new Vector4( 1f, 0.4f, 0.4f, 1f );
			tc.to = new Vector4( 1f, 1f, 1f, 1f );
			tc.delay = 0f;
			tc.duration = 1f;
			tc.ResetToBeginning();
		}
	}
	/// <summary>
	/// Gold tickets are used first. Otherwise the larger of the cash and satisfaction pools is
	/// drawn from, with ties going to cash, and the other pool is used when that one is empty.
	/// Example: CASH 2 and CSI 3 takes a satisfaction ticket, leaving 2 and 2. With both at 0, no
	/// mark is set.
	/// </summary>
	public void CheckExclamationy()
	{
		Game curScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();

		if(curScene.GetGuiManagerGame().m_GuiGameTop.QSC_GOLD > 0)
		{
			curScene.GetGuiManagerGame().m_GuiGameTop.QSC_GOLD--;

			// 황금 티켓 모드로 전환
			SetExclamation(0);
			m_IsTranform = true;
		}
		else
		{
			if(curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CASH >= curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CSI)
			{
				if(curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CASH > 0)
				{
					curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CASH-=1;

					// 현금 티켓 모드로 전환
					SetExclamation(1);
					m_IsTranform = true;
				}
				else if(curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CSI > 0)
				{
					curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CSI-=1;

					// 만족도 티켓 모드로 전환
					SetExclamation(2);
					m_IsTranform = true;
				}
			}
			else if(curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CASH < curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CSI)
			{
				if(curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CSI > 0)
				{
					curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CSI-=1;

					// 만족도 티켓 모드로 전환
					SetExclamation(2);
					m_IsTranform = true;
				}
				else if(curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CASH > 0)
				{
					curScene.GetGuiManagerGame().m_GuiGameTop.QSC_CASH-=1;

					// 현금 티켓 모드로 전환
					SetExclamation(1);
					m_IsTranform = true;
				}
			}
		}
	}
	/// <summary>
	/// Stops the tween before moving off-screen so it cannot keep moving the customer.
	/// </summary>
	public override void StopWait()
	{
		base.StopWait();
		iTween.Stop( myTF.gameObject );
		myTF.localPosition = Define.NO_POSITION;
	}

	/// <summary>
	/// Returns the shops on this floor with a positive section_numcode. The list is empty when none
	/// qualify, which ends the visit.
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
	/// Pays out according to the customer's state. A calm, unmarked customer yields nothing.
	/// </summary>
	public void OnClickNormalPeople( GameObject obj )
	{
		if(m_IsAngry)
		{
			// Cleared before the scene check, so anger is removed even outside the game scene,
			// where the reward is skipped.
			SetAngryMode(false);

			if (WorldManager.instance.m_CurSceneType != SCENE_TYPE.SCENE_GAME)
			{
				return;
			}

			if( m_PEOPLE_STATE == PEOPLE_STATE.WALK || m_PEOPLE_STATE == PEOPLE_STATE.LOOK  )
			{
				WorldManager.instance.m_Player.SetAchieveCount(ACHIEVE_TYPE.CUSTOMER_COUNT, 1);
				Game curScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();

				int defAddCsi = WorldManager.instance.m_DataManager.m_SystemTable.GetDefAddCsi();
				curScene.GetGuiManagerGame().m_GuiGameTop.SetCsiNum(defAddCsi);	// 만족도 수치 증가

				// Three effects are started 0.3 seconds apart.
				StartCoroutine(DestroyDirCsi(myTF.gameObject, 0f));
				StartCoroutine(DestroyDirCsi(myTF.gameObject, 0.3f));
				StartCoroutine(DestroyDirCsi(myTF.gameObject, 0.6f));
			}
		}
		else
		{
			if(m_IsExclamationy == 0)
			{
				SetExclamation(-1);
				WorldManager.instance.m_Player.SetGoldTicket(WorldManager.instance.m_DataManager.m_SystemTable.GetQscGoldVAlue());
				DesyroyDirGoldTicket();
			}
			else if(m_IsExclamationy == 1)
			{
				// Cash = ppm × table value × 0.01 × a random factor from 0.8 to 1.2, rounded up.
				// For example, ppm 1000 with value 5 gives 50, scaled to 40–60.
				float qscCashRandom = UnityEngine.Random.Range(0.8f, 1.2f);
                int ppm = WorldManager.instance.m_Player.GetAllIndexPPMnMK();
                float qscCashValue
                    = WorldManager.instance.m_DataManager.m_SystemTable.GetQscCashValue();
                int cash = Mathf.CeilToInt(ppm * qscCashValue * 0.01f * qscCashRandom);
				WorldManager.instance.m_Player.SetTotalMoney(cash, true, true);

				StartCoroutine(DestroyDirCsi(myTF.gameObject, 0f, true));
				SetExclamation(-1);
			}
			else if(m_IsExclamationy == 2)
			{
				Game curScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
				curScene.GetGuiManagerGame().m_GuiGameTop.SetCsiNum(WorldManager.instance.m_DataManager.m_SystemTable.GetQscCsiValue());

				StartCoroutine(DestroyDirCsi(myTF.gameObject, 0f));
				StartCoroutine(DestroyDirCsi(myTF.gameObject, 0.3f));
				SetExclamation(-1);
			}
		}
	}

	/// <summary>
	/// Plays the gold sound and spawns the GoldTicket prefab under the GUI root at the customer's
	/// screen position, raised 100 units. The prefab is destroyed after 2 seconds.
	/// </summary>
	private void DesyroyDirGoldTicket()
	{
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.GOLD);

		float effectTime = 2f;

		Game curScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
		Transform popupObj = Util.CreateObject("[Prefabs]/[Gui]/GoldTicket", curScene.GetGuiManagerGame().GetGuiManager_UITF());
		popupObj.localPosition = new Vector3(0, 0, 0);
		popupObj.position = WoroldToGui(this.gameObject.transform.position);
		popupObj.localPosition = popupObj.localPosition + new Vector3(0, 100f, 0);
		popupObj.localScale = Vector3.one;
		UnityEngine.Object.Destroy(popupObj.gameObject, effectTime);
		popupObj = null;
	}

	void ChangeAnimatorSpeed()
	{
		m_Animator.SetFloat( "Speed", speed );
	}
	/// <summary>
	/// Lets Look set a different animator rate without changing speed.
	/// </summary>
	void ChangeAnimatorSpeed(float s)
	{
		m_Animator.SetFloat( "Speed", s );
	}
}
