/*
 * Drives a numbered tutorial by highlighting a rectangle of the screen and chaining TutMessageBox
 * messages. ProcessTut reads the saved step from WorldManager and runs that step's action. NextTut
 * increments and saves the step, then calls ProcessTut again, and CallBackTut, handed to the
 * message boxes, calls NextTut on OK, so each such message moves the tutorial on by one step.
 * UpdateTutWinow creates the overlay when needed and sets its anchor side, position, arrow, target
 * size and back-sprite alpha; CloseTutWindow either resets the overlay or hides it and destroys
 * this manager's GameObject.
 */
using UnityEngine;

public class TutWindowManager : MonoSingleton<TutWindowManager>
{
    public delegate void CallBackClick();

    private GameObject m_TutWindow;

    private Transform m_WindowTF;
    private Transform m_ArrowTF;
    private UIAnchor m_Anchor;
    private UISprite m_TargetSprite;
    private UISprite[] m_Back;

    private CallBackClick m_CallBackFunc;

    public void CreateTutWindow()
    {
        if( null == m_TutWindow )
        {
            m_TutWindow = GameObject.Instantiate( Resources.Load("[Prefabs]/[Gui]/TutWindow") as GameObject );

            m_WindowTF = m_TutWindow.transform.Find("Anchor/Window");
            m_ArrowTF = m_TutWindow.transform.Find("Anchor/Window/Arrow");
            m_Anchor = m_TutWindow.transform.Find("Anchor").GetComponent<UIAnchor>();
            m_TargetSprite = m_WindowTF.Find("Target").GetComponent<UISprite>();

            m_Back = new UISprite[4];
            m_Back[0] = m_WindowTF.Find("Top").GetComponent<UISprite>();
            m_Back[1] = m_WindowTF.Find("Bottom").GetComponent<UISprite>();
            m_Back[2] = m_WindowTF.Find("Left").GetComponent<UISprite>();
            m_Back[3] = m_WindowTF.Find("Right").GetComponent<UISprite>();
        }

        OnOffTutWindow( true );
    }

    public void ProcessTut()
    {
        // Nothing happens unless Define.IS_TUT is true, so every step below is skipped outside
        // tutorial mode.
        if ( true == Define.IS_TUT )
        {
            Game game = ((Game)MonoSingleton<WorldManager>.instance.GetCurScene());

            switch (MonoSingleton<WorldManager>.instance.GetTutSeq())
            {
                case 1:
                    // Alpha 0 leaves the four back sprites fully transparent while the message is
                    // read; CallBackTut then moves to step 2 on OK.
                    MonoSingleton<TutWindowManager>.instance.UpdateTutWinow( new Vector3(-138, 0, 0), 130, 200, new Vector2(0.0f, 90.0f), 0.0f, UIAnchor.Side.Bottom );
                    OnOffTutArrow(false);
                    MonoSingleton<TutMessageBox>.instance.CreateMgsBox( MonoSingleton<Str>.instance.Get( "TUTORIAL_1" ), CallBackTut );                    
                    break;

                case 2:
                    // Deferred through Invoke instead of called directly; TutoTwo shows
                    // TUTORIAL_2, and OK leads through TUTORIAL_2_1 and TUTORIAL_2_2 before
                    // CallBackTut moves on to step 3.
                    Invoke("TutoTwo", 0.0f);
                    break;

                case 3:
                    // Invoke's half-second delay runs on scaled time; TutoThree only moves the
                    // highlight and opens no message, so nothing here advances step 3.
                    Invoke("TutoThree", 0.5f);
                    break;
                    
                case 4:
                    MonoSingleton<TutWindowManager>.instance.UpdateTutWinow( new Vector3(-288, -566, 0), 144, 210, new Vector2(0.0f, 50.0f), 0.0f, UIAnchor.Side.Top );
                    OnOffTutArrow(false);
                    MonoSingleton<TutMessageBox>.instance.CreateMgsBox( MonoSingleton<Str>.instance.Get( "TUTORIAL_3" ), CallBackTut );                   
                    break;

                case 5:
                    // Called directly, unlike steps 2 and 3; like TutoThree it sets no callback,
                    // so nothing in this method advances step 5.
                    TutoFour();
                    break;
                
                case 6:
                    MonoSingleton<TutWindowManager>.instance.UpdateTutWinow( new Vector3(200, -116, 0), 200, 150, new Vector2(0.0f, 0.0f), 0.0f );
                    OnOffTutArrow(false);
                    MonoSingleton<TutMessageBox>.instance.CreateMgsBox( MonoSingleton<Str>.instance.Get( "TUTORIAL_4" ), CallBackTut );                   
                    break;

                case 7:
                    // With false, this hides the overlay and destroys the GameObject this manager
                    // sits on.
                    CloseTutWindow(false);
                    break;

                case 8:
                    game.GetGuiManagerGame().m_GuiGameTop.OnOffCashArrow(false);
                    game.GetGuiManagerGame().m_GuiGameTop.OnOffAddArrow(true);
                    // Example: at step 8 with player level 2, NextTut(false) saves step 9 and
                    // re-enters ProcessTut, whose case 9 turns the add arrow off again at once; at
                    // level 1 the add arrow stays on at step 8.
                    if(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() > 1)
                    {
                        NextTut(false);
                    }
                    break;

                case 9:
                    game.GetGuiManagerGame().m_GuiGameTop.OnOffAddArrow(false);
                    break;

                case 10:
                    break;

                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                    break;
            }
        }
    }

    public void TutoTwo()
    {
        MonoSingleton<TutWindowManager>.instance.UpdateTutWinow( new Vector3(-138, 0, 0), 130, 200, new Vector2(0.0f, 90.0f), 0.0f, UIAnchor.Side.Bottom );
        OnOffTutArrow(false);
        MonoSingleton<TutMessageBox>.instance.CreateMgsBox( MonoSingleton<Str>.instance.Get( "TUTORIAL_2" ), CallBackTutTwoOne);
    }

    public void TutoThree()
    {
        Game game = ((Game)MonoSingleton<WorldManager>.instance.GetCurScene());

        // Although named arrowPos, this value is passed as the window position; with isIphoneX its
        // y becomes 50 plus ADD_IPHONEX_POS.
        Vector3 arrowPos = new Vector3(-138, 50, 0);
        if (true == game.GetGuiManagerGame().m_GuiGameBottom.isIphoneX)
        {
            arrowPos = new Vector3(arrowPos.x, arrowPos.y + game.GetGuiManagerGame().m_GuiGameBottom.ADD_IPHONEX_POS, arrowPos.z);
        }

        MonoSingleton<TutWindowManager>.instance.UpdateTutWinow( arrowPos , 130, 100, new Vector2(0.0f, 90.0f), 0.45f, UIAnchor.Side.Bottom  );
    }

    public void TutoFour()
    {
        MonoSingleton<TutWindowManager>.instance.UpdateTutWinow( new Vector3(-288, -566, 0), 144, 210, new Vector2(0.0f, 50.0f), 0.45f, UIAnchor.Side.Top  );
    }

    public void TutSection()
    {
        MonoSingleton<TutWindowManager>.instance.UpdateTutWinow( new Vector3(-72, -46, 0), 120, 76, new Vector2(0.0f, 50.0f), 0.45f );
    }

    public void TutClickEmployee()
    {
        MonoSingleton<TutWindowManager>.instance.UpdateTutWinow( new Vector3(223, 254, 0), 120, 92, new Vector2(0.0f, 50.0f), 0.45f );
    }

    public void TutEmployeeApplicant()
    {
        MonoSingleton<TutWindowManager>.instance.CloseTutWindow();

        int tutIdx = MonoSingleton<WorldManager>.instance.GetTutSeq();
        MonoSingleton<WorldManager>.instance.SetSaveTut( ++tutIdx );
        ProcessTut();
    }

    public void TutClickTipBox()
    {
        MonoSingleton<TutWindowManager>.instance.UpdateTutWinow( new Vector3(270, -256, 0), 150, 150, new Vector2(0.0f, 50.0f), 0.45f, UIAnchor.Side.Top );
    }

    public void NextTut(bool closeWindow = true)
    {
        // With false, the current highlight stays in place while the step advances, as step 8 uses
        // it.
        if(closeWindow == true)
        {
            MonoSingleton<TutWindowManager>.instance.CloseTutWindow();
        }

        int tutIdx = MonoSingleton<WorldManager>.instance.GetTutSeq();
        // The step is saved before ProcessTut runs, so GetTutSeq there returns the new step.
        MonoSingleton<WorldManager>.instance.SetSaveTut( ++tutIdx );

        ProcessTut();
    }

    public void CallBackTut(bool isYes)
    {
        if (isYes == true) {
            NextTut();
        }
    }
    
    public void CallBackTutTwoOne(bool isYes)
    {
        if (isYes == true) 
        {
            MonoSingleton<TutMessageBox>.instance.CreateMgsBox( MonoSingleton<Str>.instance.Get( "TUTORIAL_2_1" ), CallBackTutTwoTwo);
        }
    }

    public void CallBackTutTwoTwo(bool isYes)
    {
        if (isYes == true) 
        {
            MonoSingleton<TutMessageBox>.instance.CreateMgsBox( MonoSingleton<Str>.instance.Get( "TUTORIAL_2_2" ), CallBackTut);
        }
    }

    public void UpdateTutWinow( Vector3 pos, int width, int height, Vector2 arrowPos, float alpha = 0.45f, UIAnchor.Side side = UIAnchor.Side.Center, CallBackClick callback = null )
    {
        CreateTutWindow();

        // Set on every update and null by default, so each call drops the previous callback.
        m_CallBackFunc = callback;

        m_Anchor.side = side;
        // Turning the anchor off and on again makes UIAnchor run again with the new side instead
        // of keeping its earlier placement.
        m_Anchor.enabled = false;
        m_Anchor.enabled = true;

        m_WindowTF.localPosition = pos;
        m_ArrowTF.localPosition = arrowPos;
        m_TargetSprite.SetDimensions( width, height );

        for( int i = 0 ; i < m_Back.Length ; ++i )
        {
            m_Back[i].alpha = alpha;
        }

        // Every update turns the arrow on; callers that want no arrow switch it off right after,
        // as steps 1, 2, 4 and 6 do.
        m_ArrowTF.gameObject.SetActive(true);
    }

    public void CloseTutWindow(bool isOnlyBack = true)
    {
        // Returns at once if the overlay was never created, so closing does nothing then.
        if( null == m_TutWindow )
            return;

        m_ArrowTF.gameObject.SetActive(false);

        // Shrinking the target to 0 by 0 removes the highlighted area without hiding the overlay.
        m_TargetSprite.SetDimensions(0, 0);

        if ( true == isOnlyBack )
        {
            for( int i = 0 ; i < m_Back.Length ; ++i )
            {
                // With isOnlyBack, the overlay stays active and the back sprites return to 0.45,
                // the default alpha of UpdateTutWinow.
                m_Back[i].alpha = 0.45f;
            }
        }
        else
        {
            OnOffTutWindow( false );
            Destroy( this.gameObject );
        }
    }

    void OnOffTutWindow( bool b )
    {
        m_TutWindow.gameObject.SetActive( b );
    }

    void OnOffTutArrow( bool b )
    {
        m_ArrowTF.gameObject.SetActive( b );
    }
}
