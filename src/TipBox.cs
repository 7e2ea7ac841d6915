/*
 * Shows a pop-up of tips taken from the tip table, one row at a time, with four positioned labels
 * and one image per row. CreateTipBox builds the pop-up once from a prefab, caches its child
 * widgets and rows 0 to MAX_TIP_IDX - 1, then clamps the requested index, fills the widgets and
 * shows the pop-up. In help mode the Left and Right buttons step m_CurIndex through the rows with
 * wrap-around. The OK button pops the back function pushed on show, hides the pop-up and sets
 * Time.timeScale back to 1.
 */
using UnityEngine;
using System.Collections;

public class TipBox : MonoSingleton<TipBox>
{
    // Tip indexes, in the order of the tip table's rows.
    public enum TIPBOX_KIND { SEAT_SET, MENU_SET, EMPLOYEE_BASIC, EMPLOYEE_RANDOM, LSC_SERVICE, SEATING_CHART, CSI_MANAGEMENT, VIP_CUSTOMER, CASH_ADVERTISEMENT, COMBO_MEUNU }

    /// <summary>
    /// Root of the instantiated prefab; it stays null until the first CreateTipBox call, and that
    /// null check is how later calls know the build step is done.
    /// </summary>
    private GameObject m_TipBox;

    private Transform m_Window;
    private UISprite m_SpriteImage;
    private UILabel m_LabelDesc_1;
    private UILabel m_LabelDesc_2;
    private UILabel m_LabelDesc_3;
    private UILabel m_LabelDesc_4;
    private Transform m_BtnOk;
    private Transform m_BtnLeft;
    private Transform m_BtnRight;

    /// <summary>
    /// One entry per table row, filled only in the first CreateTipBox call, so later calls reuse
    /// these rows without reading the table again.
    /// </summary>
    private TipboxData[] m_TipboxData;
    /// <summary>
    /// Row currently shown; CreateTipBox and the Left and Right handlers keep it within 0 to
    /// MAX_TIP_IDX - 1 so it can index m_TipboxData directly.
    /// </summary>
    private int m_CurIndex = 0;

    public void CreateTipBox( int index, bool isHelp = false )
    {
        if( null == m_TipBox )
        {
            m_TipBox = GameObject.Instantiate( Resources.Load("[Prefabs]/[Gui]/TipBox") as GameObject,
                                                    new Vector3(0.0f, 2.0f, 0.0f),
                                                    Quaternion.Euler(0.0f, 0.0f, 0.0f) ) as GameObject;

            m_TipboxData = new TipboxData[Define.MAX_TIP_IDX];
            for (int i = 0; i < Define.MAX_TIP_IDX; ++i) {
                MonoSingleton<WorldManager>.instance.m_DataManager.m_TipboxTable.GetData(i, out m_TipboxData[i]);
            }

            m_Window = m_TipBox.transform.Find( "Window" );

            m_SpriteImage = m_Window.Find( "S_Image" ).GetComponent<UISprite>();

            m_LabelDesc_1 = m_Window.Find( "L_Desc_1" ).GetComponent<UILabel>();
            m_LabelDesc_2 = m_Window.Find( "L_Desc_2" ).GetComponent<UILabel>();
            m_LabelDesc_3 = m_Window.Find( "L_Desc_3" ).GetComponent<UILabel>();
            m_LabelDesc_4 = m_Window.Find( "L_Desc_4" ).GetComponent<UILabel>();

            m_BtnOk = m_Window.Find( "BtnOK" );
            m_BtnLeft = m_Window.Find( "BtnLeft" );
            m_BtnRight = m_Window.Find( "BtnRight" );

            m_BtnOk.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnOk;
            m_BtnLeft.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnLeft;
            m_BtnRight.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnRight;

            // Starts hidden; with false, OnOffTipBox neither pushes the back function nor plays
            // the sound, so those happen only for the show at the end of this method.
            OnOffTipBox( false );
        }

        // Out-of-range indexes wrap instead of throwing: any negative index becomes
        // MAX_TIP_IDX - 1, and MAX_TIP_IDX or more becomes 0. This is not a modulo, so
        // MAX_TIP_IDX + 1 yields 0, not 1.
        m_CurIndex = index;
        if (0 > m_CurIndex) {
            m_CurIndex = Define.MAX_TIP_IDX - 1;
        }
        else if (Define.MAX_TIP_IDX <= m_CurIndex) {
            m_CurIndex = 0;
        }

        SetTipBoxLabel( m_CurIndex );
        SetTipBoxSprite( m_CurIndex );

        // Left and Right appear only when isHelp is true; otherwise the player sees one tip and
        // can only close it.
        m_BtnLeft.gameObject.SetActive(isHelp);
        m_BtnRight.gameObject.SetActive(isHelp);

        OnOffTipBox( true );
    }

    /// <summary>
    /// Each of the four labels is set the same way: text from the Str lookup by the row's string
    /// id, local position from its X and Y with z at 0, width and height from its size fields, and
    /// alignment where 0 gives Center and any other value gives Left, so 1 and 2 both give Left.
    /// index must already be in range, since nothing is checked here.
    /// </summary>
    private void SetTipBoxLabel( int index )
    {
        m_LabelDesc_1.text = MonoSingleton<Str>.instance.GetString(m_TipboxData[index].tipbox_desc_1_id);
        m_LabelDesc_1.transform.localPosition = new Vector3(m_TipboxData[index].tipbox_desc_1_positionX, m_TipboxData[index].tipbox_desc_1_positionY, 0.0f);
        m_LabelDesc_1.width = m_TipboxData[index].tipbox_desc_1_sizeX;
        m_LabelDesc_1.height = m_TipboxData[index].tipbox_desc_1_sizeY;
        m_LabelDesc_1.alignment = 0 == m_TipboxData[index].tipbox_desc_1_aligment ? NGUIText.Alignment.Center : NGUIText.Alignment.Left;

        m_LabelDesc_2.text = MonoSingleton<Str>.instance.GetString(m_TipboxData[index].tipbox_desc_2_id);
        m_LabelDesc_2.transform.localPosition = new Vector3( m_TipboxData[index].tipbox_desc_2_positionX, m_TipboxData[index].tipbox_desc_2_positionY, 0.0f);
        m_LabelDesc_2.width = m_TipboxData[index].tipbox_desc_2_sizeX;
        m_LabelDesc_2.height = m_TipboxData[index].tipbox_desc_2_sizeY;
        m_LabelDesc_2.alignment = 0 == m_TipboxData[index].tipbox_desc_2_aligment ? NGUIText.Alignment.Center : NGUIText.Alignment.Left;

        m_LabelDesc_3.text = MonoSingleton<Str>.instance.GetString(m_TipboxData[index].tipbox_desc_3_id);
        m_LabelDesc_3.transform.localPosition = new Vector3( m_TipboxData[index].tipbox_desc_3_positionX, m_TipboxData[index].tipbox_desc_3_positionY, 0.0f);
        m_LabelDesc_3.width = m_TipboxData[index].tipbox_desc_3_sizeX;
        m_LabelDesc_3.height = m_TipboxData[index].tipbox_desc_3_sizeY;
        m_LabelDesc_3.alignment = 0 == m_TipboxData[index].tipbox_desc_3_aligment ? NGUIText.Alignment.Center : NGUIText.Alignment.Left;

        m_LabelDesc_4.text = MonoSingleton<Str>.instance.GetString(m_TipboxData[index].tipbox_desc_4_id);
        m_LabelDesc_4.transform.localPosition = new Vector3( m_TipboxData[index].tipbox_desc_4_positionX, m_TipboxData[index].tipbox_desc_4_positionY, 0.0f);
        m_LabelDesc_4.width = m_TipboxData[index].tipbox_desc_4_sizeX;
        m_LabelDesc_4.height = m_TipboxData[index].tipbox_desc_4_sizeY;
        m_LabelDesc_4.alignment = 0 == m_TipboxData[index].tipbox_desc_4_aligment ? NGUIText.Alignment.Center : NGUIText.Alignment.Left;
    }

    private void SetTipBoxSprite( int index )
    {
        m_SpriteImage.spriteName = m_TipboxData[index].tipbox_img;
    }

    public void OnOffTipBox( bool b )
    {
        // CreateTipBox must have run first, since m_TipBox is null before that.
        m_TipBox.gameObject.SetActive( b );

        if( true == b )
        {
            // Pushed on every show and popped in OnClickBtnOk, so showing and then closing through
            // that handler keep WorldManager's pushes and pops in step.
            MonoSingleton<WorldManager>.instance.PushBackFunc( OnClickBtnOk );
            
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);

            // Resetting to 0.75 before each tween makes every show grow from the same size to full
            // scale over 0.1 seconds with an overshooting ease-out.
            m_Window.localScale = new Vector3(0.75f, 0.75f, 0.75f);

            Hashtable hash = new Hashtable();
            hash.Add("scale", Vector3.one);
            hash.Add("time", 0.1f);
            hash.Add("easetype", iTween.EaseType.easeOutBack);
            hash.Add("islocal", true);
            // ignoretimescale lets the grow animation run in real time, so it still plays when
            // Time.timeScale is 0.
            hash.Add("ignoretimescale", true);

            iTween.ScaleTo( m_Window.gameObject, hash );
        }
    }

    void OnClickBtnOk( GameObject obj )
    {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        MonoSingleton<WorldManager>.instance.PopBackFunc();

        OnOffTipBox( false );

        // Whatever Time.timeScale was while the box was up, closing puts the game back to normal
        // speed.
        Time.timeScale = 1.0f;
    }

    void OnClickBtnLeft( GameObject obj )
    {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        // Stepping left from row 0 wraps to MAX_TIP_IDX - 1, so the rows loop.
        --m_CurIndex;
        if (0 > m_CurIndex)
        {
            m_CurIndex = Define.MAX_TIP_IDX - 1;
        }

        SetTipBoxLabel( m_CurIndex );
        SetTipBoxSprite( m_CurIndex );
    }

    void OnClickBtnRight( GameObject obj )
    {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        ++m_CurIndex;
        // Stepping right from MAX_TIP_IDX - 1 wraps back to row 0.
        if (Define.MAX_TIP_IDX <= m_CurIndex) {
            m_CurIndex = 0;
        }

        SetTipBoxLabel( m_CurIndex );
        SetTipBoxSprite( m_CurIndex );
    }

    public bool GetActiveTipBox()
    {
        // Returns false before the pop-up exists instead of touching a null object; activeSelf
        // reads only the pop-up's own flag, not its parents'.
        return null == m_TipBox ? false : m_TipBox.gameObject.activeSelf;
    }
}
