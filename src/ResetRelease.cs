using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class ResetRelease : MonoBehaviour
{
    private bool m_IsResetRelease;                                  // 로딩체크용 bool 변수
    private readonly string NEXT_SCENE_NAME = "Title";              // Scene Change Name

    //
    //Function Name : Start
    //Class Name : ResetRelease
    //Return : IEnumerator
    //Arguments : void
    //Brief Setting : ResetRelease 씬 시작 코루틴..1 (초기화,씬 넘기기)
    //
    private IEnumerator Start()
    {
        // WaitForSeconds below uses scaled time, so a timeScale of 0 left by the previous scene
        // would stall this coroutine.
        Time.timeScale = 1.0f;
        Util.ReleaseDontDestroyOnLoad();

        m_IsResetRelease = false;

        // The body runs only once, because the flag is set before the scene load.
        while (!m_IsResetRelease)
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            Resources.UnloadUnusedAssets();
            yield return new WaitForSeconds(0.5f);
            m_IsResetRelease = true;
            SceneManager.LoadScene(NEXT_SCENE_NAME);
        }
    }
}
