/*
 * Drives one applicant slot in a PoolApplicant list, which switches between two states. With an
 * applicant, set by UpdateItem, the slot shows the employee texts, a gold or cash price button and
 * a countdown run by the TimeProcess coroutine. In the ready state, set by SetReady, it shows only
 * the disabled button, a random icon and a dot animation run by Recruiting. Both coroutines are
 * started and stopped by name string, are only started while the pool reports itself active, and
 * are restarted in OnEnable because deactivating a GameObject stops its coroutines. Clicking a
 * slot that has an applicant hands the item to the pool's EmployeeApplicant.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ItemApplicant : MonoBehaviour
{
private enum LABELTYPE
{
DESC01=0,
DESC02=1,
DESC03=2,
TIME=3
}

	
private enum SPRITETYPE{
SPRITE_ICON=0}
	
    /// <summary>
    /// Six growing "waiting" strings. If the base text is S, the entries are S plus ". ", S plus ".
    /// . ", and so on up to six pairs, because Append returns the same builder each time.
    /// </summary>
    private string[] RECRUITINGS;

    private PoolApplicant m_PoolApplicant;

    private EmployeeData m_EmployeeData;

    private EMPLOYEE_TYPE m_EmployeeType;

    /// <summary>
    /// The Unix time at which the applicant was shown; 0 marks the ready state and ends the
    /// TimeProcess loop.
    /// </summary>
    private int m_StartTime;

    private Dictionary<ItemApplicant.LABELTYPE, UILabel> m_DicLabel;
    private Dictionary<ItemApplicant.SPRITETYPE, UISprite> m_DicSprite;

    private bool m_HasApplicant;

    /// <summary>
    /// Index 0 is the gold button, 1 the cash button and 2 the disabled button.
    /// </summary>
    private GameObject[] BtnGoldCash;

    public void OnDestroy()
    {
        if (m_DicLabel != null)
        {
            m_DicLabel.Clear();
            m_DicLabel = null;
        }
        if (m_DicSprite != null)
        {
            m_DicSprite.Clear();
            m_DicSprite = null;
        }
    }

    public void Awake()
    {
        if( RECRUITINGS == null )
        {
            StringBuilder builder   = new StringBuilder();
            builder.Append( Str.instance.GetString( "STAFF_popup_wating" ) );
            RECRUITINGS             = new string[ 6 ];
            for( int i = 0; i < RECRUITINGS.Length; i++ )
            {
                RECRUITINGS[ i ]    = builder.Append( ". " ).ToString();
            }
        }
        
    }

    /// <summary>
    /// m_EmployeeType must be set before InitSprite, because the icon atlas is chosen by it. The
    /// object name becomes "&lt;now&gt;__&lt;numcode&gt;".
    /// </summary>
    public void Init(EmployeeData employeeData, PoolApplicant poolApplicant)
    {
        m_EmployeeData      = employeeData;
        m_PoolApplicant     = poolApplicant;
        m_EmployeeType      = m_EmployeeData.employee_duty;
        InitLabel();
        InitSprite();
        InitButton();
        gameObject.name     = string.Format("{0}__{1}", Util.GetNowUnixTimeInt(), m_EmployeeData.employee_numcode);
        m_HasApplicant = false;
        UpdateItem();
    }

    private void InitLabel()
    {
        if (m_DicLabel == null)
        {
            m_DicLabel      = new Dictionary<ItemApplicant.LABELTYPE, UILabel>();
            m_DicLabel[ItemApplicant.LABELTYPE.DESC01]  = transform.Find("L_Desc01").GetComponent<UILabel>();
            m_DicLabel[ItemApplicant.LABELTYPE.DESC02]  = transform.Find("L_Desc02").GetComponent<UILabel>();
            m_DicLabel[ItemApplicant.LABELTYPE.DESC03]  = transform.Find("L_Desc03").GetComponent<UILabel>();
            m_DicLabel[ItemApplicant.LABELTYPE.TIME]    = transform.Find("L_Time").GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// The atlas is reassigned on every call, even when the dictionary is cached, because each Init
    /// may bring a different employee type.
    /// </summary>
    private void InitSprite()
    {
        if (m_DicSprite == null)
        {
            m_DicSprite      = new Dictionary<ItemApplicant.SPRITETYPE, UISprite>();
            m_DicSprite[ItemApplicant.SPRITETYPE.SPRITE_ICON] = transform.Find("SpriteIcon").GetComponent<UISprite>();
        }
        UIAtlas employeeAtlas       = MonoSingleton<WorldManager>.instance.GetEmployeeAtlas( m_EmployeeType );
        m_DicSprite[ItemApplicant.SPRITETYPE.SPRITE_ICON].atlas     = employeeAtlas;
    }

    /// <summary>
    /// All three buttons route to OnClickEmployee; in the ready state that handler returns at once.
    /// </summary>
    private void InitButton()
    {
        if (BtnGoldCash == null)
        {
            BtnGoldCash     = new GameObject[ 3 ];
            BtnGoldCash[0]  = transform.Find("BtnGold").gameObject;
            BtnGoldCash[1]  = transform.Find("BtnCash").gameObject;
            BtnGoldCash[2]  = transform.Find("BtnDisable").gameObject;
            for( int i = 0; i < BtnGoldCash.Length; i++ )
            {
                if( null == BtnGoldCash[i].GetComponent<UIEventListener>())
                {
                    BtnGoldCash[i].gameObject.AddComponent<UIEventListener>().onClick = OnClickEmployee;
                }
            }            
        }
    }

    /// <summary>
    /// Puts the item in the hiring state: a live applicant that can be clicked.
    /// </summary>
    private void UpdateItem()
    {
        m_HasApplicant = true;
        // Resetting the start time restarts the countdown for the new applicant.
        SetStartTime();
        StopCoroutine("Recruiting");
        StopCoroutine("TimeProcess");
        Vector3 localPosition   = m_DicLabel[ItemApplicant.LABELTYPE.DESC02].transform.localPosition;
        // The name label moves up to y 11 to make room for the duty and description labels;
        // SetReady moves it back to 0.
        localPosition.y = 11f;
        m_DicLabel[ItemApplicant.LABELTYPE.DESC02].transform.localPosition = localPosition;
        m_DicLabel[ItemApplicant.LABELTYPE.DESC01].gameObject.SetActive(true);
        m_DicLabel[ItemApplicant.LABELTYPE.DESC03].gameObject.SetActive(true);
        m_DicLabel[ItemApplicant.LABELTYPE.DESC01].text = m_EmployeeData.employee_str_duty;
        m_DicLabel[ItemApplicant.LABELTYPE.DESC02].text = m_EmployeeData.employee_str_firstname + " " + m_EmployeeData.employee_str_lastname;
        int nRemainTime                         = Util.GetRemainTime(m_EmployeeData.employee_apply_time, m_StartTime);
        m_DicLabel[ItemApplicant.LABELTYPE.TIME].text   = Util.GetTimeStringHHMMSS(nRemainTime);
        // With a positive autogain time, a red NGUI color tag and the auto-cash text are appended.
        // For example, a value of 30 ends the text with " / 30 SEC".
        if( 0 < m_EmployeeData.employee_autogain_time )
        {
            m_DicLabel[ItemApplicant.LABELTYPE.DESC03].text = MonoSingleton<WorldManager>.instance.GetEmployeeDesc(m_EmployeeData) 
                                                            + "[ff0000] + " + Str.instance.GetString("SYSTEM_AUTOCASH") + " / " + m_EmployeeData.employee_autogain_time.ToString() + " SEC";
        }
        else
        {
            m_DicLabel[ItemApplicant.LABELTYPE.DESC03].text = MonoSingleton<WorldManager>.instance.GetEmployeeDesc(m_EmployeeData);
        }

        m_DicSprite[ItemApplicant.SPRITETYPE.SPRITE_ICON].spriteName    = m_EmployeeData.employee_image_file.ToString();
        // All buttons are hidden first, so only one price button shows: gold for HQ positions and
        // cash otherwise, with no decimal places.
        for(int i = 0; i < BtnGoldCash.Length; i++ )
        {
            BtnGoldCash[i].gameObject.SetActive( false );
        }
        if( m_EmployeeData.employee_position == EMPLOYEE_POSITION.HQ )
        {
            BtnGoldCash[ 0 ].gameObject.SetActive( true );
            int nPrice      = m_EmployeeData.employee_price_gold;
            BtnGoldCash[ 0 ].transform.Find( "L_Money" ).GetComponent<UILabel>().text   = string.Format( "{0: #,###0}", nPrice );
        }
        else
        {
            BtnGoldCash[ 1 ].gameObject.SetActive( true );
            double nPrice   = m_EmployeeData.employee_price_cash;
            BtnGoldCash[ 1 ].transform.Find( "L_Money" ).GetComponent<UILabel>().text   = string.Format( "{0: #,###0}", nPrice );
        }
        SetActiveItem(true);
        // When the pool is inactive the countdown is left to OnEnable.
        if (m_PoolApplicant.GetIsActive())
        {
            StartCoroutine("TimeProcess");            
        }
    }

    public void SetStartTime()
    {
        m_StartTime     = Util.GetNowUnixTimeInt();
    }

    /// <summary>
    /// Returns 0 in the ready state whatever the stored times give.
    /// </summary>
    public int GetRemainTime()
    {
        int nRemainTime = Util.GetRemainTime( m_EmployeeData.employee_apply_time, m_StartTime );
        return m_HasApplicant ? nRemainTime : 0;
    }

    public void SetActiveItem(bool b)
    {
        gameObject.SetActive(b);
    }

    /// <summary>
    /// Zeroing m_StartTime makes GetRemainTime return 0, marks the slot as ready and would end any
    /// TimeProcess loop still running.
    /// </summary>
    public void SetReady()
    {
        m_HasApplicant = false;
        m_StartTime = 0;
        StopCoroutine("TimeProcess");
        Vector3 localPosition = m_DicLabel[ItemApplicant.LABELTYPE.DESC02].transform.localPosition;
        localPosition.y = 0f;
        m_DicLabel[ItemApplicant.LABELTYPE.DESC02].transform.localPosition = localPosition;
        m_DicLabel[ItemApplicant.LABELTYPE.TIME].text = string.Empty;
        for( int i = 0; i < BtnGoldCash.Length; i++ )
        {
            BtnGoldCash[i].gameObject.SetActive( false );
        }
        BtnGoldCash[2].gameObject.SetActive( true );
        m_DicLabel[ItemApplicant.LABELTYPE.DESC01].gameObject.SetActive(false);
        m_DicLabel[ItemApplicant.LABELTYPE.DESC03].gameObject.SetActive(false);

        // The icon is set to a fixed placeholder sprite name and the object is renamed to a fixed
        // string.
        m_DicSprite[ItemApplicant.SPRITETYPE.SPRITE_ICON].spriteName = "00_char_random";
        gameObject.name     = "zzzzz";
        SetActiveItem(true);
        if (m_PoolApplicant.GetIsActive())
        {
            StopCoroutine("Recruiting");
            StartCoroutine("Recruiting");
        }
    }

    /// <summary>
    /// Clicks in the ready state are ignored. Coroutines are stopped before the pool takes the
    /// item, so no countdown keeps writing to it.
    /// </summary>
    public void OnClickEmployee(GameObject obj)
    {
        if (!m_HasApplicant)
        {
            return;
        }
        StopAllCoroutines();
        m_PoolApplicant.EmployeeApplicant(this);

        // During the tutorial, at step 3 only, hiring also closes the staff popup and advances the
        // tutorial.
        if( true == Define.IS_TUT )
        {
            if( 3 == MonoSingleton<WorldManager>.instance.GetTutSeq() )
            {
                Game curScene = ( Game )MonoSingleton<WorldManager>.instance.GetCurScene();
                GuiPopupStaff p_GuiPopupStaff   = curScene.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff();
                p_GuiPopupStaff.OnClickClose( null );
                MonoSingleton<TutWindowManager>.instance.NextTut( true );
            }
        }
    }

    public EmployeeData GetEmployeeData()
    {
        return m_EmployeeData;
    }

    /// <summary>
    /// Unity calls this whenever the object becomes active. The ready state restarts the dots,
    /// while an applicant restarts the countdown only if a start time is set and time remains.
    /// </summary>
    public void OnEnable()
    {
        if (!m_HasApplicant)
        {
            StopCoroutine("Recruiting");
            StartCoroutine("Recruiting");
        }
        else
        {
            StopCoroutine("TimeProcess");
            if (0 != m_StartTime)
            {
                int nRemainTime = Util.GetRemainTime(m_EmployeeData.employee_apply_time, m_StartTime);
                if (nRemainTime > 0)
                {
                    StartCoroutine("TimeProcess");
                }
            }
        }
    }

    /// <summary>
    /// The index runs from 0 to 5 and wraps to 0. While labels exist, each text stays for about 0.6
    /// seconds because of the two 0.3-second waits; without labels the loop only waits.
    /// </summary>
    IEnumerator Recruiting()
    {
        int nIndex = 0;

        while (true)
        {
            if (m_DicLabel != null)
            {
                m_DicLabel[ItemApplicant.LABELTYPE.DESC02].text = RECRUITINGS[nIndex];
                yield return new WaitForSeconds(0.3f);
                if (nIndex < RECRUITINGS.Length - 1)
                {
                    nIndex++;
                }
                else
                {
                    nIndex = 0;
                }

            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// For employee numcode 10511000 the time label is cleared and the loop exits at once.
    /// Otherwise the label updates every 0.3 seconds until m_StartTime becomes 0; reaching zero
    /// remaining time does not end the loop.
    /// </summary>
    IEnumerator TimeProcess()
    {
        if( 10511000 == m_EmployeeData.employee_numcode)
        {
            m_DicLabel[ItemApplicant.LABELTYPE.TIME].text   = string.Empty;
            yield return null;
        }
        while (0 != m_StartTime)
        {
            if( 10511000 == m_EmployeeData.employee_numcode)
            {
                yield break;
            }
            int nRemainTime             = Util.GetRemainTime( m_EmployeeData.employee_apply_time, m_StartTime );
            m_DicLabel[ItemApplicant.LABELTYPE.TIME].text = Util.GetTimeStringHHMMSS(nRemainTime);
            yield return new WaitForSeconds(0.3f);
        }
    }
}
