using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
public class Title : SceneSuper
{
    private GuiManager_Title m_GuiManagerTitle;         // GUIManager_Title
    private bool m_IsSceneReady;                       // Title 준비 체크 bool 변수


    public override void InitScene()
    {
        Debug.Log("Title Init Start");
        m_GuiManagerTitle = GameObject.Find("UI Root").GetComponent<GuiManager_Title>();
        m_GuiManagerTitle.Init(this);
        m_GuiManagerTitle.OnOffLabelClick(true);
        // The loading text stays until CheckSceneReady swaps in the start text.
        m_GuiManagerTitle.SetLabelText(Str.instance.GetString("SYSTEM_LOADING"));
        m_IsSceneReady = false;
        // The coroutine is started by name, so StopCoroutine("CheckSceneReady") can stop it.
        StartCoroutine("CheckSceneReady");
        Debug.Log("Title Init End");
    }

    //
    //Function Name : CheckSceneReady
    //Class Name : Title
    //Return : IEnumerator
    //Arguments : void
    //Brief Setting : 타이틀 화면 로딩..1
    //
    private IEnumerator CheckSceneReady()
    {
        // Even a zero wait moves the rest of this method past the end of InitScene.
        yield return new WaitForSeconds(0f);
        GPGSManager.instance.LoginGPGS();
        // Ready is set as soon as LoginGPGS returns. Nothing here waits for a sign-in result.
        m_IsSceneReady = true;
        m_GuiManagerTitle.SetLabelText(Str.instance.GetString("SYSTEM_START"));
    }

    //
    //Function Name : GetSceneReady
    //Class Name : Title
    //Return : bool
    //Arguments : void
    //Brief Setting : 타이틀 화면 로딩..2
    //
    public bool GetSceneReady()
    {
        // Stays false until CheckSceneReady has run past its first yield.
        return m_IsSceneReady;
    }

    //
    //Function Name : RestoreScene
    //Class Name : Title
    //Return : void
    //Arguments : void
    //Brief Setting : 함수 Shadow
    //
    public override void RestoreScene()
    {

    }
}
