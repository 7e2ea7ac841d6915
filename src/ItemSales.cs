/*
 * Shows one staff row in a pooled scroll list and keeps its timer and expiry state current each
 * frame. Init binds the DataStaff, its employee row and the PoolSales, resets the flags, finds the
 * children and sets the icon atlas by duty. UpdateItem hides every status child and then picks a
 * view by the staff time: -1 gives the lifetime view and a positive value the countdown view. It
 * then shows the store mark, icon and name and asks the pool to place the row. While the row is
 * active, LateUpdate runs TimeCheck every frame, which refreshes the expiry mark and either writes
 * the remaining time or asks the staff popup to check for expiry.
 */
using UnityEngine;

public class ItemSales : MonoBehaviour 
{
    private enum LABELTYPE
    {
        NAME = 0
       ,TIME
    }

    private enum SPRITETYPE
    {
        SPRITE_ICON = 0
      , S_TIME
      , S_TIME_TIMER
      , S_STORE
      , SPRITE_EXPIRE
    }

    /// <summary>
    /// Set by a cast in Init, so a pool that is not a PoolSales throws there.
    /// </summary>
    private PoolSales m_PoolSales = null;
    private DataStaff m_DataStaff = null;
    private EmployeeData m_EmployeeData = new EmployeeData();
    private EMPLOYEE_TYPE m_EmployeeType = new EMPLOYEE_TYPE();

    private System.Collections.Generic.Dictionary<LABELTYPE, UILabel> m_DicLabel;
    private System.Collections.Generic.Dictionary<SPRITETYPE, UISprite> m_DicSprite;
    
    private bool m_IsStore = false;
    /// <summary>
    /// True once the lifetime view is in use, i.e. the countdown label is hidden.
    /// </summary>
    private bool m_IsTime = false;
    /// <summary>
    /// Mirrors DataStaff.GetActive after TimeCheck has run and decides whether the expire mark
    /// shows; it stays false from Init until then.
    /// </summary>
    private bool m_IsActive = false;

    public void Init(DataStaff dataStaff, PoolBase poolSales)
    {
        m_DataStaff = dataStaff;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out m_EmployeeData);
        m_EmployeeType = m_EmployeeData.employee_duty;

        m_PoolSales = (PoolSales)poolSales;

        m_IsStore = false;
        m_IsTime = false;
        m_IsActive = false;

        InitLabel();
        InitSprite();
        InitButton();
    }

    private void InitLabel()
    {
        m_DicLabel = new System.Collections.Generic.Dictionary<LABELTYPE, UILabel>();
        m_DicLabel.Add(LABELTYPE.NAME, transform.Find("L_Name").GetComponent<UILabel>());
        m_DicLabel.Add(LABELTYPE.TIME, transform.Find("L_Time").GetComponent<UILabel>());
    }

    private void InitSprite()
    {
        m_DicSprite = new System.Collections.Generic.Dictionary<SPRITETYPE, UISprite>();
        m_DicSprite.Add(SPRITETYPE.SPRITE_ICON, transform.Find("SpriteIcon").GetComponent<UISprite>());
        m_DicSprite.Add(SPRITETYPE.S_TIME, transform.Find("STime").GetComponent<UISprite>());
        m_DicSprite.Add(SPRITETYPE.S_TIME_TIMER, transform.Find("STimeTimer").GetComponent<UISprite>());
        m_DicSprite.Add(SPRITETYPE.S_STORE, transform.Find("SStore").GetComponent<UISprite>());
        m_DicSprite.Add(SPRITETYPE.SPRITE_EXPIRE, transform.Find("SpriteExpire").GetComponent<UISprite>());

        // The atlas is set only here, once per Init; UpdateItem only changes the sprite name
        // within it.
        UIAtlas atlas = MonoSingleton<WorldManager>.instance.GetEmployeeAtlas(m_EmployeeType);
        m_DicSprite[SPRITETYPE.SPRITE_ICON].atlas = atlas;
    }

    private void InitButton()
    {
        // The existing-listener check keeps a pooled row that is initialised again from getting a
        // second click handler.
        if (null == gameObject.GetComponent<UIEventListener>())
        {
            gameObject.AddComponent<UIEventListener>().onClick = OnClickDesc;
        }
    }

    public void UpdateItem()
    {
        // Everything is hidden first, so a staff time of 0, which matches neither branch, leaves
        // all time children hidden.
        m_DicSprite[SPRITETYPE.S_STORE].gameObject.SetActive(false);
        m_DicSprite[SPRITETYPE.S_TIME_TIMER].gameObject.SetActive(false);
        m_DicSprite[SPRITETYPE.S_TIME].gameObject.SetActive(false);
        m_DicSprite[SPRITETYPE.SPRITE_EXPIRE].gameObject.SetActive(false);
        m_DicLabel[LABELTYPE.TIME].gameObject.SetActive(false);

        // For a positive time this already applies the countdown view, and the branch below
        // applies it again.
        OnOffItem(true);

        if (-1 == m_DataStaff.GetTime())
        {
            UpdateItemLifeTime();
        }
		else if (0 < m_DataStaff.GetTime())
        {
            UpdateItemTime();
        }

        UpdateItemStore();
        m_DicSprite[SPRITETYPE.SPRITE_ICON].spriteName = m_EmployeeData.employee_image_file.ToString();
        m_DicLabel[LABELTYPE.NAME].text = m_EmployeeData.employee_str_firstname;

        m_PoolSales.ChangeScrollView(this.transform, m_DataStaff);
    }

    public void UpdateItemStore()
    {
        m_IsStore = m_DataStaff.GetUsed();
        m_DicSprite[SPRITETYPE.S_STORE].gameObject.SetActive(m_IsStore);
    }

    /// <summary>
    /// Countdown view: label and timer sprite on, lifetime sprite off; the expire mark follows
    /// m_IsActive as last read.
    /// </summary>
    public void UpdateItemTime()
    {
        m_IsTime = false;
        m_DicLabel[LABELTYPE.TIME].gameObject.SetActive(!m_IsTime);
        m_DicSprite[SPRITETYPE.S_TIME_TIMER].gameObject.SetActive(!m_IsTime);
        m_DicSprite[SPRITETYPE.S_TIME].gameObject.SetActive(m_IsTime);
        m_DicSprite[SPRITETYPE.SPRITE_EXPIRE].gameObject.SetActive(!m_IsActive);
    }

    private void TimeCheck()
    {
        m_IsActive = m_DataStaff.GetActive();
        m_DicSprite[SPRITETYPE.SPRITE_EXPIRE].gameObject.SetActive(!m_IsActive);

        if (-1 == m_DataStaff.GetTime())
        {
            return;
        }

        // The countdown runs only while the pool is active, this row is active and its time label
        // is visible.
        if (m_PoolSales.GetActive() && gameObject.activeSelf && m_DicLabel[LABELTYPE.TIME].gameObject.activeSelf)
        {
            // Remaining seconds come from a one-day length and the staff's stored time.
            int remainTime = Util.GetRemainTime(Define.ONEDAY_SECOND, m_DataStaff.GetTime());

            // At zero or below, a staff still marked active is sent to the popup's expiry check
            // instead of showing a time.
            if (0 >= remainTime && m_DataStaff.GetActive())
            {
                AutoExpire();
            }
            else
            {
                m_DicLabel[LABELTYPE.TIME].text = Util.GetTimeStringHHMMSS(remainTime);
            }  

            // Once the staff is inactive the label and timer are hidden, so later frames skip the
            // countdown and only refresh the expire mark.
            m_DicLabel[LABELTYPE.TIME].gameObject.SetActive(m_IsActive);
            m_DicSprite[SPRITETYPE.S_TIME_TIMER].gameObject.SetActive(m_IsActive);
        }
    }

    public void UpdateItemLifeTime()
    {
        // The first call sets both flags true; later calls only reapply the lifetime view, with
        // the expire mark hidden until TimeCheck reads the staff state.
        if (!m_IsTime)
        {
            m_IsTime = true;
            m_IsActive = true;
        }
        m_DicLabel[LABELTYPE.TIME].gameObject.SetActive(!m_IsTime);
        m_DicSprite[SPRITETYPE.S_TIME].gameObject.SetActive(m_IsTime);
        m_DicSprite[SPRITETYPE.S_TIME_TIMER].gameObject.SetActive(!m_IsTime);
        m_DicSprite[SPRITETYPE.SPRITE_EXPIRE].gameObject.SetActive(!m_IsActive);
    }

    public void OnOffItem(bool b)
    {
        gameObject.SetActive(b);

        // Reapplies the countdown view each time the row is shown, as long as it has timed staff.
        if (b && m_DataStaff != null && 0 < m_DataStaff.GetTime())
        {
            UpdateItemTime();
        }
    }

    public EmployeeData GetEmployeeData()
    {
        return m_EmployeeData;
    }

    public DataStaff GetDataStaff()
    {
        return m_DataStaff;
    }

    public void OnClickDesc(GameObject obj)
    {
        m_PoolSales.GetGuiPopupStaff().OpenGuiPopupStaffDesc(m_DataStaff);
    }

    private void AutoFire()
    {
        m_PoolSales.GetGuiPopupStaff().AutoFireCheck(m_DataStaff);
    }

    private void AutoExpire()
    {
        m_PoolSales.GetGuiPopupStaff().AutoExpireCheck(m_DataStaff);
    }

    #region MonoBehaviourMethod
    private void LateUpdate()
    {
        // TimeCheck runs every frame while the row is active.
        if (null != gameObject && gameObject.activeSelf)
        {
            TimeCheck();
        }
    }
    #endregion
}
