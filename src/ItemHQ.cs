/*
 * Drives one headquarters slot in a PoolHQ list, described by an HQListData row. Init caches the
 * pool and data, finds the child labels and icon, picks the atlas from the slot's employee type
 * and adds a click listener. It also hides the lock overlay, names the object from the sort value
 * and resets the employee to an empty one with numcode 0. CheckEmployee fills the slot only when
 * the employee's duty and department match the slot and it is not already filled, then UpdateItem
 * shows that employee. OnOffItem(false) shows an empty slot as either locked, with its unlock
 * level, or open, with the slot's own texts; a click opens the description only for a filled,
 * unlocked slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemHQ : MonoBehaviour
{	

private enum LABELTYPE{
NAME=0,
SUBTYPE=1,
TYPE=2,
LEVEL=3} ;

private enum SPRITETYPE{
SPRITE_ICON=0};
	
	
    private PoolHQ m_PoolHQ;

    private HQListData m_HQListData;
    private EmployeeData m_EmployeeData;

    private EMPLOYEE_TYPE m_EmployeeType;
    private Dictionary<ItemHQ.LABELTYPE, UILabel> m_DicLabel;
    private Dictionary<ItemHQ.SPRITETYPE, UISprite> m_DicSprite;

    /// <summary>
    /// True once an employee is shown; it blocks further CheckEmployee matches and enables clicks.
    /// </summary>
    private bool m_IsAble;
    private bool m_IsLock;
    private Transform m_Lock;

    public void Init(PoolBase poolHQ ,HQListData data)
    {
        m_PoolHQ        = (PoolHQ)poolHQ;
        m_HQListData    = data;
        InitLabel();
        InitSprite();
        InitButton();
        m_Lock          = transform.Find("Lock");
        OnOffLock( false );
        m_IsAble        = false;
        // The sort value is padded to two digits, so 3 becomes "03".
        gameObject.name = m_HQListData.sort.ToString("00");
        ReleaseEmployee();
    }

    private void InitLabel()
    {
        if (m_DicLabel == null)
        {
            m_DicLabel              = new Dictionary<ItemHQ.LABELTYPE, UILabel>();
            m_DicLabel.Add( ItemHQ.LABELTYPE.NAME, transform.Find("L_Name").GetComponent<UILabel>() );
            m_DicLabel[ ItemHQ.LABELTYPE.NAME ].text    = string.Empty;
            m_DicLabel.Add( ItemHQ.LABELTYPE.TYPE, transform.Find("L_Type").GetComponent<UILabel>() );
            m_DicLabel.Add( ItemHQ.LABELTYPE.SUBTYPE, transform.Find("L_SubType").GetComponent<UILabel>() );
            m_DicLabel.Add( ItemHQ.LABELTYPE.LEVEL, transform.Find("L_Level").GetComponent<UILabel>() );
        }
    }

    private void InitSprite()
    {
        if (m_DicSprite == null)
        {
            m_DicSprite     = new Dictionary<ItemHQ.SPRITETYPE, UISprite>();
            m_DicSprite.Add( ItemHQ.SPRITETYPE.SPRITE_ICON, transform.Find("SpriteIcon").GetComponent<UISprite>() );
        }
        UIAtlas employeeAtlas = MonoSingleton<WorldManager>.instance.GetEmployeeAtlas( m_HQListData.employee_type );
        m_DicSprite[ ItemHQ.SPRITETYPE.SPRITE_ICON ].atlas  = employeeAtlas;
    }

    private void InitButton()
    {
        // The listener is added only once, even when Init runs again.
        if( null == this.gameObject.GetComponent<UIEventListener>() )
        {
            this.gameObject.AddComponent<UIEventListener>().onClick = OnClickDesc;
        }
    }

    /// <summary>
    /// OnOffItem(true) only sets m_IsAble and leaves the lock state as it was.
    /// </summary>
    public void UpdateItem()
    {
        OnOffItem( true );
        m_DicSprite[ ItemHQ.SPRITETYPE.SPRITE_ICON ].spriteName = m_EmployeeData.employee_image_file.ToString();
        m_DicLabel[ ItemHQ.LABELTYPE.NAME ].text    = m_EmployeeData.employee_str_firstname;
        m_DicLabel[ ItemHQ.LABELTYPE.TYPE ].text    = string.Empty;
        m_DicLabel[ ItemHQ.LABELTYPE.SUBTYPE ].text = string.Empty;
        m_DicLabel[ ItemHQ.LABELTYPE.LEVEL ].text   = string.Empty;
    }

    public EmployeeData GetEmployeeData()
    {
        return m_EmployeeData;
    }

    public void OnOffLock(bool b)
    {
        m_IsLock    = b;
        m_Lock.gameObject.SetActive( b );
    }

    public void OnOffItem(bool b, bool isLock = false )
    {
        m_IsAble    = b;
        if (!b)
        {
            // The slot is locked when the caller forces it or the player's level is below the
            // unlock level. For example, level 4 against an unlock level of 5 locks it and shows
            // "LV.5".
            bool pIsLevelCond   = MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() < m_HQListData.hqlist_unlock_store_level;
            m_IsLock            = isLock || pIsLevelCond;
            // The lock overlay shows only for a locked slot with no employee (numcode 0).
            OnOffLock( m_IsLock && m_EmployeeData.employee_numcode == 0 );
            if( m_IsLock )
            {
                m_DicLabel[ItemHQ.LABELTYPE.TYPE].text      = string.Empty;
                m_DicLabel[ItemHQ.LABELTYPE.SUBTYPE].text   = string.Empty;
                m_DicLabel[ItemHQ.LABELTYPE.LEVEL].text     = "LV." + m_HQListData.hqlist_unlock_store_level.ToString();
            }
            else
            {
                // An open empty slot uses the HQListData color value as its icon sprite name.
                m_DicSprite[ItemHQ.SPRITETYPE.SPRITE_ICON].spriteName    = m_HQListData.color;
                m_DicLabel[ItemHQ.LABELTYPE.NAME].text      = string.Empty;
                m_DicLabel[ItemHQ.LABELTYPE.TYPE].text      = m_HQListData.str_name_id_1;
                if( m_HQListData.employee_department == DEPARTMENT_TYPE.DP_NONE )
                {
                    m_DicLabel[ItemHQ.LABELTYPE.SUBTYPE].text = string.Empty;
                }
                else
                {
                    m_DicLabel[ItemHQ.LABELTYPE.SUBTYPE].text   = m_HQListData.str_name_id_2;
                }
                
                m_DicLabel[ItemHQ.LABELTYPE.LEVEL].text     = string.Empty;
            }
        }
    }

    public void OnClickDesc(GameObject obj)
    {
        if (!m_IsLock && m_IsAble)
        {
            m_PoolHQ.GetGuiPopupStaff().OpenGuiPopupStaffDesc(m_EmployeeData);
        }
    }

    public bool GetIsLock()
    {
        return m_IsLock;
    }

    /// <summary>
    /// An EmployeeData with numcode 0 marks the slot as empty; m_IsAble is left unchanged.
    /// </summary>
    public void ReleaseEmployee()
    {
        m_EmployeeData = new EmployeeData();
        m_EmployeeData.employee_numcode = 0;
    }

    /// <summary>
    /// The duty and department must both match the slot, and the slot must not already be filled.
    /// </summary>
    public void CheckEmployee(EmployeeData employeeData)
    {
        if (employeeData.employee_duty.Equals(m_HQListData.employee_type) && 
            employeeData.employee_department.Equals(m_HQListData.employee_department) && 
            !m_IsAble)
        {
            m_EmployeeData          = employeeData;
            m_EmployeeType          = m_EmployeeData.employee_duty;
            UpdateItem();
        }
    }

    public EMPLOYEE_TYPE GetHQListEmployeeType()
    {
        return m_HQListData.employee_type;
    }

    public DEPARTMENT_TYPE GetNeeedDepartMentType()
    {
        return m_HQListData.hqlist_unlock_dept_code;
    }
}
