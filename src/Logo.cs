using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
    private UISprite m_SpriteFade;                                  // Fade UI

    private readonly string NEXT_SCENE_NAME = "Title";              // Scene Change Name

    private void Awake()
    {
        // Load Affection Sprite
        m_SpriteFade = GameObject.Find("UI Root/SpriteFade").GetComponent<UISprite>();
        // Alpha starts at 1 to match the first tween's from value, so the sprite does not jump
        // when the tween begins.
        m_SpriteFade.alpha = 1f;
        // The first fade runs from 1 to 0 over 1 s with no delay. FadeInFinish then starts the
        // second fade.
        FadeInOutLogo(1f, 0f, 1f, FadeInFinish, 0f);
    }

    //
    //Function Name : FadeInOutLogo
    //Class Name : Logo
    //Return : void
    //Arguments : float from, float to, float duringTime, EventDelegate.Callback callBackFunc, float delay
    //Brief Setting : 로고 출력
    //
    private void FadeInOutLogo(float from, float to, float duringTime, EventDelegate.Callback callBackFunc, float delay = 0f)
    {
        // Without the sprite, no tween is created and no callback follows, so the chain stops
        // here.
        if (null != m_SpriteFade)
        {
            // Each call adds a fresh TweenAlpha, so each fade keeps its own values and finish
            // callback.
            TweenAlpha tweenAlpha = m_SpriteFade.gameObject.AddComponent<TweenAlpha>();

            tweenAlpha.from = from;
            tweenAlpha.to = to;
            tweenAlpha.duration = duringTime;
            tweenAlpha.delay = delay;

            EventDelegate onFinish = new EventDelegate(callBackFunc);
            EventDelegate.Add(tweenAlpha.onFinished, onFinish);
            tweenAlpha.ResetToBeginning();
        }
    }

    //
    //Function Name : FadeInFinish	
    //Class Name : Logo
    //Return : void
    //Arguments : void
    //Brief Setting : FadeInOutLogo 호출 끝난 후 실행 함수
    //
    public void FadeInFinish()
    {
        Debug.Log("FadeInFinish");
        // The second fade waits 1.5 s and runs for 1 s before FadeOutFinish loads Title. That is
        // about 1 + 1.5 + 1 = 3.5 s after Awake.
        FadeInOutLogo(0f, 1.5f, 1f, FadeOutFinish, 1.5f);
    }

    //
    //Function Name : FadeOutFinish
    //Class Name : Logo
    //Return : void
    //Arguments : void
    //Brief Setting : FadeInOutLogo 호출 끝난 후 실행 함수
    //
    public void FadeOutFinish()
    {
        Debug.Log("FadeOutFinish");
        SceneManager.LoadScene(NEXT_SCENE_NAME);
    }
}
