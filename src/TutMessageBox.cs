/*
 * Shows a one-button tutorial message and reports the click to a callback that the caller
 * supplies. CreateMgsBox builds the pop-up on first use, then on every call pushes OnClickBtnOk to
 * WorldManager as the back function, sets the text, shows the box and stores the callback.
 * OnClickBtnOk pops that function and hides the box before it calls the callback with true, so a
 * callback that opens the next message, replacing m_CallBackFunc, does not have that new message
 * hidden afterwards.
 */
using UnityEngine;
using System.Collections;

public class TutMessageBox : MonoSingleton<TutMessageBox>
{
    public delegate void CallBackTutMsgBox(bool isYes);
    
    private GameObject m_TutMsgBox;

    private Transform m_Window;
    private UILabel m_LabelDesc;
    private Transform m_BtnOk;

    /// <summary>
    /// Holds only the latest callback; each CreateMgsBox call replaces it, and null means a click
    /// just closes the box.
    /// </summary>
    private CallBackTutMsgBox m_CallBackFunc;

    public void CreateMgsBox( string desc, CallBackTutMsgBox callBackFunc = null )
    {
        if( null == m_TutMsgBox )
        {
            m_TutMsgBox = GameObject.Instantiate( Resources.Load("[Prefabs]/[Gui]/TutMsgBox") as GameObject,
                                                    new Vector3(0.0f, 3.0f, 0.0f),
                                                    Quaternion.Euler(0.0f, 0.0f, 0.0f) ) as GameObject;

            m_Window = m_TutMsgBox.transform.Find( "Window" );

            m_LabelDesc = m_Window.Find( "LabelDesc" ).GetComponent<UILabel>();
            
            m_BtnOk = m_Window.Find( "BtnOK" );

            m_BtnOk.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnOk;
            
            OnOffTutMsgBox( false );
        }
        m_BtnOk.gameObject.SetActive(true);

        MonoSingleton<WorldManager>.instance.PushBackFunc( OnClickBtnOk );

        SetTutMsgBoxLabel( desc );

        OnOffTutMsgBox( true );

        m_CallBackFunc = callBackFunc;
    }

    void SetTutMsgBoxLabel( string desc )
    {
        m_LabelDesc.text = desc;
    }

    public void OnOffTutMsgBox( bool b )
    {
        m_TutMsgBox.gameObject.SetActive( b );

        if( true == b )
        {            
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);

            m_Window.localScale = new Vector3(0.75f, 0.75f, 0.75f);

            Hashtable hash = new Hashtable();
            hash.Add("scale", Vector3.one);
            hash.Add("time", 0.1f);
            hash.Add("easetype", iTween.EaseType.easeOutBack);
            hash.Add("islocal", true);

            iTween.ScaleTo( m_Window.gameObject, hash );
        }
    }

    void OnClickBtnOk( GameObject obj )
    {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        MonoSingleton<WorldManager>.instance.PopBackFunc();
 
        OnOffTutMsgBox( false );

        if(m_CallBackFunc != null)
        {
            // The only invocation in this class, and it passes true.
            m_CallBackFunc(true);
        }
    }

    public bool GetActiveTutMsgBox()
    {
        // Returns false before the first CreateMgsBox call rather than reading a null object.
        return null == m_TutMsgBox ? false : m_TutMsgBox.gameObject.activeSelf;
    }
}
