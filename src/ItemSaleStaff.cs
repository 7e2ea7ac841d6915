/*
 * Shows one staff candidate in the sales popup and hands it to that popup when tapped. Init stores
 * the owning GuiPopupSales and builds the name, point, icon and expire lookups, so it must run
 * before UpdateItem. UpdateItem loads the staff's employee row and shows its portrait, expiry
 * mark, first name and ability text. A tap plays the touch sound and passes the DataStaff stored
 * by the last UpdateItem to EmploySales.
 */
using System.Text;
using UnityEngine;

public class ItemSaleStaff : MonoBehaviour
{
    private enum LABELTYPE
    {
        NAME = 0
        ,POINT
    }
    private enum SPRITETYPE // SpriteIcon / SpriteExpire
    {
        SPRITE_ICON = 0
        ,SPRITE_EXPIRE
    }

    private GuiPopupSales m_GuiPopupSales = null;
    private DataStaff m_DataStaff = null;
    private EmployeeData m_EmployeeData = new EmployeeData();
    private EMPLOYEE_TYPE m_EmployeeType = new EMPLOYEE_TYPE();

    private System.Collections.Generic.Dictionary<LABELTYPE, UILabel> m_DicLabel;
    private System.Collections.Generic.Dictionary<SPRITETYPE, UISprite> m_DicSprite;

    public void Init(GuiPopupSales guiPopupSales)
    {
        m_GuiPopupSales = guiPopupSales;
        InitLabel();
        InitSprite();
        InitButton();
    }

    private void InitLabel()
    {
        m_DicLabel = new System.Collections.Generic.Dictionary<LABELTYPE, UILabel>();
        m_DicLabel.Add(LABELTYPE.NAME, transform.Find("L_Name").GetComponent<UILabel>());
        m_DicLabel.Add(LABELTYPE.POINT, transform.Find("L_Point").GetComponent<UILabel>());
    }

    private void InitSprite()
    {
        m_DicSprite = new System.Collections.Generic.Dictionary<SPRITETYPE, UISprite>();
        m_DicSprite.Add(SPRITETYPE.SPRITE_ICON, transform.Find("SpriteIcon").GetComponent<UISprite>());
        m_DicSprite.Add(SPRITETYPE.SPRITE_EXPIRE, transform.Find("SpriteExpire").GetComponent<UISprite>());
    }

    private void InitButton()
    {
        // Adds a new listener on every Init call.
        gameObject.AddComponent<UIEventListener>().onClick = OnClickItemSaleStaff;
    }

    public void UpdateItem(DataStaff dataStaff) // 1 판매원
    {
        m_DataStaff = dataStaff;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out m_EmployeeData);
        m_EmployeeType = m_EmployeeData.employee_duty;

        // The atlas is chosen by the employee's duty before the sprite name is set, because the
        // name is looked up inside that atlas.
        m_DicSprite[SPRITETYPE.SPRITE_ICON].atlas = MonoSingleton<WorldManager>.instance.GetEmployeeAtlas(m_EmployeeType);
        m_DicSprite[SPRITETYPE.SPRITE_ICON].spriteName = m_EmployeeData.employee_image_file.ToString();
        // The expire mark is shown only while the staff is not active.
        m_DicSprite[SPRITETYPE.SPRITE_EXPIRE].enabled = !m_DataStaff.GetActive();
        m_DicLabel[LABELTYPE.NAME].text = m_EmployeeData.employee_str_firstname;
        
        // Builds the ability text, e.g. ability type "Sales" with value 5 gives "Sales 5% ▲".
        StringBuilder sb = new StringBuilder();
        sb.Append(m_EmployeeData.employee_ability_type);
        sb.Append(" ");
        sb.Append(m_EmployeeData.employee_value);
        sb.Append("%");
        sb.Append(" ");
        sb.Append("▲");
        m_DicLabel[LABELTYPE.POINT].text = sb.ToString();
        sb.Remove(0, sb.Length);
        sb = null;
    }

    public void OnOffItem(bool b)
    {
        gameObject.SetActive(b);
    }

    public void OnClickItemSaleStaff(GameObject obj)
    {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
        // m_DataStaff is null until UpdateItem has run once, so this passes null for a tap before
        // that.
        m_GuiPopupSales.EmploySales(m_DataStaff);
    }
}
