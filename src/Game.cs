using UnityEngine;

public class Game : SceneSuper {

    private GuiManager_Game m_GuiManager_Game;
    private CameraManager m_CameraManager;
    private SectionTop m_SectionTop;
    private SectionManager m_SectionManager;
    private MarketingIconManager m_MarketingIconManager;



    public override void InitScene()
    {
        Debug.Log("Game Init Start");

        MonoSingleton<SoundManager>.instance.InitSoundManager();

        m_CameraManager = GameObject.Find("CameraManager").gameObject.AddComponent<CameraManager>();
        m_CameraManager.Init (this);

        m_GuiManager_Game = GameObject.Find("UI Root").GetComponent<GuiManager_Game> ();
		m_GuiManager_Game.Init(this);

        m_SectionManager = this.gameObject.AddComponent<SectionManager>();
        m_SectionManager.InitSectionManager(this);



        m_SectionTop = this.gameObject.AddComponent<SectionTop>();
        m_SectionTop.InitSectionTop(this);



        m_MarketingIconManager = this.gameObject.AddComponent<MarketingIconManager>();
        m_MarketingIconManager.InitMarketingIconManager();


        MonoSingleton<PeopleManager>.instance.InitStack();

        m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupStaff().StartStaffTimeCheck();
		m_GuiManager_Game.m_GuiGameBottom.InitLoad();
		MonoSingleton<LoadingManager>.instance.StartScreenIn();

        if (Define.IS_TUT)
        {
            MonoSingleton<TutWindowManager>.instance.ProcessTut();
            m_GuiManager_Game.m_GuiGameTop.SetSP();
        }

        Debug.Log("Game Init End");
    }



    public GuiManager_Game GetGuiManagerGame() { return m_GuiManager_Game; }
    public CameraManager GetCameraManager() { return m_CameraManager; }

    public SectionManager GetSectionManager() { return m_SectionManager; }
    public MarketingIconManager GetMarketingIconManager() { return m_MarketingIconManager; }
    public SectionTop GetSectionTop() { return m_SectionTop; }



    public void AddSection()
    {
        m_SectionManager.AddSection(false);
    }



    public void StopGameCamera( bool b = true )
    {
        ControlCameraGame cameraGame = (ControlCameraGame)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
        cameraGame.SetIsActiveCamera(!b);
    }

    public void ResetCamera()
    {
        ControlCameraPreview cameraPreview = (ControlCameraPreview)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_TOP_PREVIEW);
        cameraPreview.SetIsActiveCamera( false );
        ControlCameraGame cameraGame = (ControlCameraGame)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
        cameraGame.SetIsActiveCamera(true);
    }

    public override void PushBackFunc(UIEventListener.VoidDelegate func = null)
    {
        base.PushBackFunc(func);
    }

    public override void PopBackFunc()
    {
        base.PopBackFunc();
    }



    public override void InputAndroidEscape()
    {
        if (m_StackBackFunc == null || m_StackBackFunc.Count == 0)
        {
            if (MonoSingleton<WorldManager>.instance.GetTutSeq() > 6)
            {
                m_GuiManager_Game.m_GuiGameTop.OnClickOption(this.gameObject);
            }
        }
        else if (m_StackBackFunc != null && m_StackBackFunc.Count > 0)
        {
            if (MonoSingleton<WorldManager>.instance.GetTutSeq() > 6)
            {
                UIEventListener.VoidDelegate func = m_StackBackFunc.Peek();
                func(null);
            }
        }
    }

    public void ClosePopup()
    {
        if (m_StackBackFunc == null || m_StackBackFunc.Count == 0)
        {
        }
		else if (m_StackBackFunc != null && m_StackBackFunc.Count > 0)
		{
			UIEventListener.VoidDelegate func = m_StackBackFunc.Peek();
			func(null);
		}
    }

    private void QuitBackMsgBox(MSGBOX_TYPE type, bool isYes)
    {
        if (isYes)
        {
            #if UNITY_ANDROID
                AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call<bool>("moveTaskToBack", true);
            #endif
        }
    }
}
