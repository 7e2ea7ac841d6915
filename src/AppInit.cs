/*
 * Logs on Awake, then Start waits half a second of scaled game time before loading the Logo scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class AppInit : MonoBehaviour {

    private readonly string NEXT_SCENE_NAME = "Logo";

    void Awake()
    {
        Debug.Log("AppInit Awake");
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(NEXT_SCENE_NAME);
    }
}
