/*
 * Drives one VIP customer on a floor as a small state machine. Init sets the facing, hooks the
 * click handler and calls Wait, which picks a random occupied shop; Walk then tweens the customer
 * toward one of that shop's slots with iTween. Arrival calls Look, which plays a touch animation
 * that CheckEndAni polls until it ends. After that the customer picks another shop, or walks off
 * once the shared VIP energy is spent. While walking, UpdateCheckTouch runs on every tween update
 * to toggle tapping and may start auto-clicking, and each paid click drains energy and adds cash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; // list 사용

public class People_Vip : People {

	private bool 				m_IsTouch 			= false;
	private bool				m_CanTouch			= false;
	private bool 				m_IsFirstMove		= true;
	private bool				m_IsAutoTouch 		= false;

	private float 				destPosX			= 0f;
	private float 				lastDestPosX		= 0f;

	private UISprite			m_Health			= null ;
	private UISprite			m_Icon 				= null ;

	private readonly float		SPEED_TIME_MIN		= 144f ;
	private readonly float		SPEED_TIME_MAX		= 144f ;

	public override void Init (int indexFloor, PeopleManager.PEOPLE_TYPE pType)
	{
		base.Init (indexFloor, pType);

		if( DIRECTION.LEFT == m_Direction )
		{
			myTF.localRotation = Quaternion.Euler(0,180,0) ;
		}
		else if( DIRECTION.RIGHT == m_Direction )
		{
			myTF.localRotation = Quaternion.Euler(0,0,0) ;
		}

		// Assigns the handler only when none is set, so repeated Init calls don't replace it.
		if( null == m_EventClick.onClick ){ m_EventClick.onClick = OnClickVipPeople; }
		// Resets the per-customer flags so the next Walk is treated as a first move, measured from
		// the entry edge.
		m_IsTouch 				= false ;
		m_CanTouch				= false ;
		m_IsFirstMove			= true ;
		m_IsAutoTouch			= false ;
		lastDestPosX			= 0f ;
		if( null == m_Animator ){ m_Animator = GetComponentInChildren<Animator>(); }
		m_Health 				= myTF.Find("Bar/S_Health").GetComponent<UISprite>() ;
		// The bar shows shared VIP energy as a fraction of Define.VIP_SECOND.
		m_Health.fillAmount		= (float)MonoSingleton<PeopleManager>.instance.GetVipEnergy() / (float)Define.VIP_SECOND ;
		m_Icon					= myTF.Find("Icon/S_Cash").GetComponent<UISprite>();

		// Raising the centre by half the height puts the bottom edge of the 360×210 box on the
		// pivot.
		m_Collider.size 		= new Vector2( 360, 210 );
		m_Collider.center 		= new Vector2( 0, m_Collider.size.y*0.5f );

		
		Wait();
	}

	public override void Wait()
	{
		m_PEOPLE_STATE = PEOPLE_STATE.WAIT;

		if( PEOPLE_STATE.WAIT == m_PEOPLE_STATE )
		{
			// Only shops with a positive section code are offered; if there are none, the customer
			// stops through CompleteWalk instead of walking.
			List<DataShopInfo> listNumCode = GetListNumCode() ;
			if( listNumCode.Count > 0 )
			{
				int uIndex = Random.Range(0,listNumCode.Count);
				DataShopInfo dataShopInfo = listNumCode[uIndex];
				if( dataShopInfo.section_numcode > 0 )
				{
					m_DestShopCode = dataShopInfo.section_numcode;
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

	IEnumerator DelayWalkStart(int numCode)
	{
		yield return new WaitForSeconds(0);
		m_DestShopCode = numCode;
		Walk();
	}

	public override void Walk()
	{
		iTween.Stop(myTF.gameObject) ;

		// If the player data no longer has the current destination on this floor, Walk picks a new
		// random shop and calls itself again; every branch returns right away, so the tween below
		// is set up only once.
		if(MonoSingleton<WorldManager>.instance.m_Player.GetIsContain(m_IndexFloor,m_DestShopCode) == false)
		{
			List<DataShopInfo> listNumCode = GetListNumCode() ;
			if( listNumCode.Count > 0 )
			{
				int uIndex = Random.Range(0,listNumCode.Count);
				DataShopInfo dataShopInfo = listNumCode[uIndex];
				if( dataShopInfo.section_numcode > 0 )
				{
					m_DestShopCode = dataShopInfo.section_numcode;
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

		Hashtable args = new Hashtable();

		float delayTime = 0 ;
		int startShopIndex = MonoSingleton<WorldManager>.instance.m_Player.GetDataShopInfoByShopCode(m_IndexFloor,m_DestShopCode).startIndex;
		SectionData sectionData ;
		MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionTable.GetSectionData(MonoSingleton<WorldManager>.instance.m_Player.GetDataShopInfoByShopCode(m_IndexFloor,m_DestShopCode).section_numcode,out sectionData);
		int shopSize = sectionData.section_size ;
		// These are the left edges of the slots, and adding 72 gives centres of -288, -144, 0, 144
		// and 288. A shop starting at index 1 with size 2 yields -144 or 0, so startIndex plus
		// size must stay at most 5.
		int[] shopPosX = { -360, -216, -72, 72, 216 };
		if( m_IsFirstMove )
		{
			// The first move targets the outer slot on the entry side: index 0 (-288) when facing
			// right, index 4 (288) when facing left.
			destPosX = shopPosX[ ( DIRECTION.RIGHT == m_Direction ? 0 : 4 )] +72;
			lastDestPosX = destPosX;
		}
		else
		{
			destPosX = (shopPosX[startShopIndex+Random.Range(0,shopSize)]+72) ;
		}

		Vector3 destPos = new Vector3(destPosX,myTF.localPosition.y,0);

		// Turns the customer around when the new target lies behind its current direction.
		if( !m_IsFirstMove )
		{
			if( lastDestPosX > destPosX && m_Direction == DIRECTION.RIGHT )
			{
				m_Direction = DIRECTION.LEFT ;
				myTF.localRotation = Quaternion.Euler(0,180,0) ;
			}
			else if( lastDestPosX < destPosX && m_Direction == DIRECTION.LEFT )
			{
				m_Direction = DIRECTION.RIGHT ;
				myTF.localRotation = Quaternion.Euler(0,0,0) ;
			}
		}
		float destTime = 0;
		// Duration is the distance divided by 144 units per second, so going from -288 to 0 takes
		// 2 seconds; the first move measures from the entry edge instead of the last target.
		if( m_IsFirstMove )
		{
			destTime = (Mathf.Abs(destPosX-( DIRECTION.LEFT == m_Direction ? LEFT_XPOS : RIGHT_XPOS ))/SPEED_TIME_MIN);
		}
		else
		{
			destTime = (Mathf.Abs(destPosX-lastDestPosX)/SPEED_TIME_MAX);
			
		}
		// The same target as last time means no movement, so the duration is zero.
		if( !m_IsFirstMove && destPosX == lastDestPosX )
		{
			destTime = 0;
		}
		m_IsFirstMove = false;
		lastDestPosX = destPosX ;

		args.Add(str_position,destPos);
		args.Add(str_time,destTime);
		args.Add(str_delay,delayTime);
		args.Add(str_islocal,true);
		// iTween calls these methods by name: CompleteDestWalk on arrival and UpdateCheckTouch on
		// every update of the move.
		args.Add(str_oncomplete,str_CompleteDestWalk);
		args.Add(str_onupdate,str_UpdateCheckTouch);
		args.Add(str_looptype,iTween.LoopType.none);
		args.Add(str_easetype,iTween.EaseType.linear);

		iTween.MoveTo(myTF.gameObject,args);

		m_PEOPLE_STATE = PEOPLE_STATE.WALK ;
	}

	public void CompleteDestWalk()
	{
		Look();
	}

	public override void Look()
	{
		m_PEOPLE_STATE = PEOPLE_STATE.LOOK ;
		SetAniTouch(true);
	}

	public void CompleteWalk()
	{
		StopWait();
	}
	public void UpdateCheckTouch()
	{
		if(MonoSingleton<WorldManager>.instance.m_CurSceneType != SCENE_TYPE.SCENE_GAME)
		{
			return;
		}
		if( PEOPLE_STATE.WALK == m_PEOPLE_STATE )
		{
			// The tap window is the check range widened by VIP_CHECK_RANGE on each side, while
			// OnClickVipPeople pays only inside the unwidened range.
			if( myTF.transform.localPosition.x <= LEFT_CHECK_XPOS+VIP_CHECK_RANGE && myTF.transform.localPosition.x >= RIGHT_CHECK_XPOS-VIP_CHECK_RANGE )
			{
				SetTouchMode(true);
			}
			else
			{
				SetTouchMode(false);
			}

			// 自动点击
			if( myTF.transform.localPosition.x >= CENTER_CHECK_XPOS-AUTO_TOUCH_CHECK_RANGE && myTF.transform.localPosition.x <= CENTER_CHECK_XPOS+AUTO_TOUCH_CHECK_RANGE )
			{
				// The flag stops the auto-click coroutine from starting twice; it stays set until
				// energy runs out in CheckEndAni.
				if( !m_IsAutoTouch )
				{
					Game game = (Game)MonoSingleton<WorldManager>.instance.GetCurScene() ;
					GuiPopupStaff guiPopupStaff = game.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff() ;
					if(guiPopupStaff.CheckAutoVipTouch())
					{
						if( MonoSingleton<PeopleManager>.instance.GetVipEnergy() > 0 )
						{
							m_IsAutoTouch = true ;
							StartCoroutine(AutoTouchVipPeople()) ;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The button and icon appear only when isCol is true and energy remains, but m_CanTouch
	/// follows isCol alone; the health bar refreshes whenever the icon is shown.
	/// </summary>
	public void SetTouchMode(bool isCol)
	{
		if( null != m_Collider ){ m_Collider.enabled = true ; }
		Game game = (Game)MonoSingleton<WorldManager>.instance.GetCurScene() ;
		game.GetGuiManagerGame().m_GuiGameBottom.OnOffVipBtn(isCol&&MonoSingleton<PeopleManager>.instance.GetVipEnergy() > 0) ;

		if( isCol && MonoSingleton<PeopleManager>.instance.GetVipEnergy() > 0 )
		{
			m_Icon.gameObject.SetActive(true) ;
			UpdateEnergy();
		}
		else
		{
			m_Icon.gameObject.SetActive(false) ;
		}
		m_CanTouch = isCol;
	}

	public override void StopWait()
	{
		base.StopWait() ;
		iTween.Stop(myTF.gameObject) ;
		// After the base stop, halts any tween and moves the customer to Define.NO_POSITION.
		myTF.localPosition = Define.NO_POSITION ;
	}

	private List<DataShopInfo> GetListNumCode()
	{
		List<DataShopInfo> listNumCode = new List<DataShopInfo>() ;

		DataShopInfo[] dataShopInfos = MonoSingleton<WorldManager>.instance.m_Player.GetIndexShop(m_IndexFloor);
		for( int uIndex = 0; uIndex < dataShopInfos.Length ; ++uIndex )
		{
			if( dataShopInfos[uIndex].section_numcode > 0 )
			{
				listNumCode.Add(dataShopInfos[uIndex]);
			}
		}

		return listNumCode;
	}

	public void OnClickVipPeople(GameObject obj)
	{
		if(MonoSingleton<WorldManager>.instance.m_CurSceneType != SCENE_TYPE.SCENE_GAME || !m_CanTouch)
		{
			return;
		}

		// With no energy left, tapping is switched off and nothing is paid.
		if( MonoSingleton<PeopleManager>.instance.GetVipEnergy() <= 0 )
		{
			SetTouchMode(false);
			return;
		}

		if( PEOPLE_STATE.WALK == m_PEOPLE_STATE || PEOPLE_STATE.LOOK == m_PEOPLE_STATE )
		{
			if( myTF.transform.localPosition.x <= LEFT_CHECK_XPOS && myTF.transform.localPosition.x >= RIGHT_CHECK_XPOS && !m_IsTouch )
			{
				// Each paid tap costs Define.VIP_DROP_SECOND energy. The payout is ceil(base ×
				// VIP_GAIN_CASH × 0.01 × roll), with roll between 0.8 and 1.2; for example, a base
				// of 1000, a gain of 5 and a roll of 1.1 give 55.
				int vipEnergy = MonoSingleton<PeopleManager>.instance.GetVipEnergy() - Define.VIP_DROP_SECOND ;
				MonoSingleton<PeopleManager>.instance.SetVipEnergy(vipEnergy);
				float cashRandom = Random.Range(0.8f, 1.2f);
				int totCost = Mathf.CeilToInt( MonoSingleton<WorldManager>.instance.m_Player.GetAllIndexPPMnMK() * Define.VIP_GAIN_CASH*0.01f * cashRandom) ;
				MonoSingleton<WorldManager>.instance.m_Player.SetTotalMoney(totCost,true,true);
				StartCoroutine( DestroyDirCsi( myTF.gameObject, 0f, true, true ) );
			}
		}
	}

	public void SetAniTouch(bool isAniTouch, bool isTouch = false)
	{
		m_Animator.SetBool( "IsTouch", isAniTouch ) ;

		// Starts the coroutine by name; the coroutine later calls SetAniTouch(false), which sets
		// the animator flag without starting it again.
		if( isAniTouch ){ StartCoroutine("CheckEndAni") ; } 
	}
	
	IEnumerator CheckEndAni()
	{
		// Polls roughly once a second, refreshing energy each time, until layer 0 is not in a
		// transition and the current state has played past one full cycle (normalizedTime > 1).
		while(true)
		{
			UpdateEnergy();
			yield return new WaitForSeconds(1);
			if( !m_Animator.IsInTransition(0) )
			{
				if( m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 )
				{
					SetAniTouch(false);
					break ;
				}
			}
			yield return null;
		}

		// With energy left, Wait sends the customer to another shop. Otherwise auto-touch is
		// cleared and the customer tweens to the edge opposite the one its direction entered from,
		// ending in CompleteWalk.
		if( MonoSingleton<PeopleManager>.instance.GetVipEnergy() > 0 )
		{
			Wait();
		}
		else if( MonoSingleton<PeopleManager>.instance.GetVipEnergy() <= 0 )
		{
			SetTouchMode(false);
			m_IsAutoTouch = false ;
			Hashtable args = new Hashtable();
			destPosX = ( DIRECTION.LEFT == m_Direction ? RIGHT_XPOS : LEFT_XPOS );
			Vector3 destPos = new Vector3(destPosX,myTF.localPosition.y,0);
			// Distance is measured from the last shop target, at the same 144 units per second.
			float destTime = (Mathf.Abs(destPosX-lastDestPosX)/SPEED_TIME_MAX);
			args.Add(str_position,destPos);
			args.Add(str_time,destTime);
			args.Add(str_islocal,true);
			args.Add(str_oncomplete,str_CompleteWalk);
			args.Add(str_onupdate,str_UpdateCheckTouch);
			args.Add(str_looptype,iTween.LoopType.none);
			args.Add(str_easetype,iTween.EaseType.linear);
			iTween.MoveTo(myTF.gameObject,args);
		}
	}

	public void UpdateEnergy()
	{
		// Recalculates the shared energy before reading it, so the bar uses the updated value.
		MonoSingleton<PeopleManager>.instance.CalVipEnergy();
		m_Health.fillAmount	= (float)MonoSingleton<PeopleManager>.instance.GetVipEnergy() / (float)Define.VIP_SECOND ;
	}

	public int GetIndexFloor()
	{
		return m_IndexFloor ;
	}
	
	IEnumerator AutoTouchVipPeople()
	{
		// Clicks every 0.1 seconds while m_IsAutoTouch holds; OnClickVipPeople itself ignores
		// clicks outside the pay range or while tapping is off.
		while(m_IsAutoTouch)
		{
			OnClickVipPeople(gameObject) ;
			yield return new WaitForSeconds(0.1f);
		}
		yield break;
	}
}
