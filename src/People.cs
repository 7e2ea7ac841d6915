/*
 * Base behaviour for a pooled customer on a shop floor. Init caches child parts and a trigger
 * collider, sets WAIT_INIT and puts the figure at one edge of its floor; StopWait sets
 * WAIT_DISABLE and hides it, the state PeopleManager.GetPeople needs before reusing an instance.
 * SetAngryMode and SetExclamation share the collider, so whichever runs last decides whether the
 * figure can be touched. DestroyDirCsi is a coroutine that flies a pooled reward icon to a top-bar
 * counter and returns it to ObjectPool.
 */
using UnityEngine;
using System;
using System.Collections;

public class People : MonoBehaviour 
{
	protected enum DIRECTION
	{
		NONE 		= -1,
		LEFT		= 0,
		RIGHT		= 1,

	};

	public enum PEOPLE_STATE
	{
		WAIT_DISABLE,
		WAIT_INIT,
		WAIT,
		WALK,
		LOOK,
	};

	protected readonly float LEFT_XPOS 			= 720.0f;
	protected readonly float RIGHT_XPOS 		= -720.0f;
	protected readonly float LEFT_CHECK_XPOS 	= 360.0f;
	protected readonly float RIGHT_CHECK_XPOS 	= -360.0f;
	protected readonly float ANGRY_CHECK_RANGE 	= 100.0f;
	protected readonly float VIP_CHECK_RANGE 	= 60.0f;
	protected readonly float CENTER_CHECK_XPOS 	= 0;
	protected readonly float AUTO_TOUCH_CHECK_RANGE = 300.0f;


	protected Transform myTF;

	protected BoxCollider m_Collider;
	protected Transform m_AngryTF;
	protected Transform m_Exclamation;
	protected Transform m_Smile;
	protected UIEventListener m_EventClick;


	protected Animator m_Animator;	
	
	
	protected int m_IndexFloor;

	protected PeopleManager.PEOPLE_TYPE m_PeopleType;
	protected int m_DestShopCode;
	protected DIRECTION m_Direction;

	protected PEOPLE_STATE m_PEOPLE_STATE;
	//mood
	protected bool m_IsAngry;
	protected bool m_IsTranform;
	

	protected string m_DirRes;
	protected string m_DirResGold;
	protected string m_DirResVip;
	protected string m_DirResGoldTicket;
	/// <summary>
	/// -1 means no icon; SetExclamation maps 0 and 1 to the exclamation mark and 2 to the smile.
	/// </summary>
	protected int m_IsExclamationy = -1;

	protected float speed;


	/// <summary>
	/// Each lookup and the collider are behind null checks, so an instance reused from the pool
	/// keeps the parts it already has instead of gaining duplicates.
	/// </summary>
	public virtual void Init(int indexFloor, PeopleManager.PEOPLE_TYPE pType)
	{
		if(null == myTF)
		{
			myTF = GetComponent<Transform>();
	
			if(null == m_EventClick)
			{
				m_EventClick = myTF.gameObject.AddComponent<UIEventListener>();
			}
	
		}


		if(null == m_Collider)
		{
			m_Collider = this.gameObject.AddComponent<BoxCollider>();	
			m_Collider.isTrigger = true;
			// The trigger is 210 by 210 and its center is lifted by half its height (105), so the
			// box extends upward from the transform's origin.
			m_Collider.size = new Vector2(210.0f, 210.0f);
			m_Collider.center = new Vector2(0, m_Collider.size.y * 0.5f);	
		}


		// VIP01 skips these lookups, leaving the three icons null, so SetAngryMode and
		// SetExclamation leave them alone for the VIP.
		if(pType != PeopleManager.PEOPLE_TYPE.VIP01)
		{
			if(null == m_AngryTF)
			{
				m_AngryTF = myTF.Find("Angry");
			}


			if(null == m_Exclamation)
			{
				m_Exclamation = myTF.Find("Exclamation");	
			}

			if(null == m_Smile)
			{
				m_Smile = myTF.Find("Smile");
			}
		}

		

		if(null == m_DirRes)
		{
			m_DirRes = "Satisfaction";
		}

		if(null == m_DirResGold)
		{
			m_DirResGold = "Coin100";
		}

		if(null == m_DirResVip)
		{
			m_DirResVip = "Coin10000";
		}


		m_IndexFloor = indexFloor;
		m_PeopleType = pType;
		m_DestShopCode = -1;
		m_PEOPLE_STATE = PEOPLE_STATE.WAIT_INIT;
		
		m_Direction = DIRECTION.NONE;

		// Floors stack downward: for floor 2 the y is -(SECTION_START_POS + 2 * SECTION_SIZE_Y) -
		// PEOPLE_POS_OFFSETY.
		float ypos = (Define.SECTION_START_POS + (Define.SECTION_SIZE_Y * indexFloor)) * (-1.0f) - Define.PEOPLE_POS_OFFSETY;

		// The integer Random.Range excludes its upper bound, so this yields only 0 or 1, LEFT or
		// RIGHT, never NONE; LEFT starts at x = 720 and RIGHT at x = -720.
		m_Direction = (DIRECTION)UnityEngine.Random.Range(0, 2);

		if(m_Direction == DIRECTION.LEFT)
		{
			myTF.localPosition = new Vector3(LEFT_XPOS, ypos, 0);
		}
		else if(m_Direction == DIRECTION.RIGHT)
		{
			myTF.localPosition = new Vector3(RIGHT_XPOS, ypos, 0);
		}


		// Both calls set the collider; SetExclamation(-1) runs last and leaves it disabled, with
		// both icons hidden.
		SetAngryMode(false);
		SetExclamation(-1);

		
		if(m_Animator == null)
		{
			m_Animator = myTF.Find("Animation").GetComponent<Animator>();
		}

		myTF.gameObject.SetActive(true);
	}






	public virtual void Wait(){}
	public virtual void Walk(){}
	public virtual void Look(){}
	
	
	
	
	
	
	/// <summary>
	/// Puts the instance back in the free state that PeopleManager.GetPeople hands out and hides
	/// it; PeopleManager.StopPeople calls it after lowering the floor count.
	/// </summary>
	public virtual void StopWait()
	{
		m_DestShopCode = -1;
		m_PEOPLE_STATE = PEOPLE_STATE.WAIT_DISABLE;
		m_IsTranform = false;
		myTF.gameObject.SetActive(false);
	}
	
	public virtual void SetAngryMode(bool isAngry)
	{
		m_IsAngry = isAngry;

		if(null != m_Collider)
		{
			m_Collider.enabled = m_IsAngry;
		}

		if(null != m_AngryTF)
		{
			m_AngryTF.gameObject.SetActive(m_IsAngry);
		}
	
			
	}


	public virtual void SetExclamation(int exclamation)
	{
		m_IsExclamationy = exclamation;

		if(null != m_Collider)
		{
			// Any value from 0 up, the smile (2) included, makes the figure touchable; -1 disables
			// the collider even if SetAngryMode enabled it.
			m_Collider.enabled = m_IsExclamationy >= 0;
		}
		
		if(null != m_Exclamation)
		{
				m_Exclamation.gameObject.SetActive(m_IsExclamationy == 0 || m_IsExclamationy == 1);
		}


		if(null != m_Smile)
		{		
			m_Smile.gameObject.SetActive(m_IsExclamationy == 2);
		}
		

	}

	/// <summary>
	/// Maps a world point through the game camera's viewport coordinates onto the UI camera, so an
	/// icon under the UI root appears over the figure; outside the game scene it returns
	/// Define.NO_POSITION.
	/// </summary>
	public Vector3 WoroldToGui(Vector3 target)
	{
		if(MonoSingleton<WorldManager>.instance.m_CurSceneType != SCENE_TYPE.SCENE_GAME)
		{
			return Define.NO_POSITION;
		}

		Game gameScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
		

		Vector3 viewportPoint 	= new Vector3();
		
		viewportPoint = gameScene.GetCameraManager().GetCamera(CAMERATYPE.TYPE_GAME).WorldToViewportPoint(target);
		
		Vector3 dirPos = gameScene.GetCameraManager().GetUICamera().ViewportToWorldPoint(viewportPoint);;
		
		dirPos.z = 0;
		return dirPos;
	}
	
	

	/// <summary>
	/// While time is paused (timeScale 0) the coroutine ends at once and no icon appears. The VIP
	/// flag wins over the gold flag; with neither, the satisfaction icon is used. It reads
	/// m_Collider, so Init must have run first.
	/// </summary>
	protected IEnumerator DestroyDirCsi(GameObject popleObj, float delayTime, bool isGold = false, bool isVip = false)
	{
		if(Time.timeScale == 0.0f)
		{
			yield break;
		}

		if(MonoSingleton<WorldManager>.instance.m_CurSceneType == SCENE_TYPE.SCENE_GAME)
		{
			
			Game gameScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();

			float dirTime = 1.0f;
			
			Transform temp;
			
			if(isVip)
			{
				temp 	= MonoSingleton<ObjectPool>.instance.PopFromPool(m_DirResVip).transform;
			}
			else
			{
				temp 	= isGold ? MonoSingleton<ObjectPool>.instance.PopFromPool(m_DirResGold).transform : MonoSingleton<ObjectPool>.instance.PopFromPool(m_DirRes).transform;	
			}


			temp.parent = gameScene.GetGuiManagerGame().GetGuiManager_UITF();
			// localPosition and then position both take the converted point, so the world-space
			// assignment is the one that remains.
			temp.localPosition 	= WoroldToGui(popleObj.transform.position);	
			temp.localScale 	= Vector3.one;
			temp.position 		= WoroldToGui(popleObj.transform.position);
			
			
			Vector3 pos = temp.localPosition;

			// Raises the icon by half the collider height, 105 with the 210 box.
			pos.y += m_Collider.size.y * 0.5f;
			temp.localPosition = pos;

			yield return new WaitForSeconds(delayTime);

			temp.gameObject.SetActive(true);

			if(isGold)
			{
				
				// Coin sounds cycle through six clips, COIN_0 to COIN_5, as clipNum wraps after
				// 5.
				MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.COIN_0 + clipNum);	
				clipNum++;
				if(clipNum > 5)
				{
					clipNum = 0;
				}
			}
			else
			{

				MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.BUBBLE);
			}
			
			Hashtable ht	;
			
			ht = new Hashtable();
			// Timeline with dirTime = 1: pop to scale 1.2 (gold) or 1.6 and rise 70 to 109 units
			// during 0 to 0.3 s, then from 0.4 s shrink back to 1 by 0.9 s and fly to the counter
			// by 1.0 s.
			ht.Add(str_scale,Vector3.one * (isGold ? 1.2f : 1.6f));
			ht.Add(str_time,dirTime * 0.3f);
			ht.Add(str_easetype,iTween.EaseType.easeOutBack);
			ht.Add(str_islocal,true);
			iTween.ScaleTo(temp.gameObject,ht);
			
			ht = new Hashtable();

			Vector3 upPos = temp.localPosition;
			upPos.y += UnityEngine.Random.Range(70, 110);

			
			ht.Add(str_position,upPos);
			ht.Add(str_time,dirTime * 0.3f);
			ht.Add(str_easetype,iTween.EaseType.easeInOutCubic);
			ht.Add(str_islocal,true);
			iTween.MoveTo(temp.gameObject,ht);


			
			ht = new Hashtable();
			ht.Add(str_scale,Vector3.one);
			ht.Add(str_delay,dirTime * 0.4f);
			ht.Add(str_time,dirTime * 0.5f);
			ht.Add(str_easetype,iTween.EaseType.linear);
			ht.Add(str_islocal,true);
			iTween.ScaleTo(temp.gameObject,ht);


			Vector3 destPos = isGold ? gameScene.GetGuiManagerGame().GetTopMoneyPos() : gameScene.GetGuiManagerGame().GetTopGetSatisfactionPos();
			
			ht = new Hashtable();
			ht.Add(str_position,destPos);
			ht.Add(str_delay,dirTime * 0.4f);
			ht.Add(str_time,dirTime * 0.6f);
			ht.Add(str_easetype,iTween.EaseType.easeInOutCubic);
			ht.Add(str_islocal,true);
			iTween.MoveTo(temp.gameObject,ht);
			
			
			yield return new WaitForSeconds(dirTime);
			{

				Util.DirOnClickUI(temp.gameObject, 0.3f);
			}
			
			yield return new WaitForSeconds(dirTime * 0.2f);
			// Returned to the pool under the object's name, 1.2 s after it appeared.
			MonoSingleton<ObjectPool>.instance.PushToPool(temp.name, temp.gameObject);
			temp 	= null;		
		}
		else
		{
			yield return null;
		}
		
	}



	int clipNum = 0;

	public PEOPLE_STATE GetPeopleState()
	{
		return m_PEOPLE_STATE;
	}
	

	/// <summary>
	/// Argument keys for the iTween Hashtables; each must match the key name iTween reads.
	/// </summary>
	protected string str_scale 			= "scale";
	protected string str_delay 			= "delay";
	protected string str_time 			= "time";
	protected string str_easetype 		= "easetype";
	protected string str_islocal 		= "islocal";
	protected string str_ignoretimescale = "ignoretimescale";
	protected string str_position 		= "position";
	protected string str_onstart 		= "onstart";
	protected string str_oncomplete 	= "oncomplete";
	protected string str_onupdate 		= "onupdate";
	protected string str_looptype 		= "looptype";
	protected string str_CompleteDestWalk 		= "CompleteDestWalk";
	protected string str_CompleteWalk 		= "CompleteWalk";
	protected string str_UpdateCheckAngry 		= "UpdateCheckAngry";
	protected string str_UpdateCheckTouch 		= "UpdateCheckTouch";
	protected string str_ChangeAnimatorSpeed 		= "ChangeAnimatorSpeed";
	
};
