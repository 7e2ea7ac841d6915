/*
 * A persistent singleton that forwards screen fade-in and fade-out requests to ScreenOut.instance,
 * logs each request and returns the float that ScreenOut gives back. Awake keeps it alive across
 * scene loads and instantiates the LoadingWait prefab from Resources once.
 */
using UnityEngine;

public class LoadingManager : MonoSingleton<LoadingManager> {

	const float BASE_PLAY_TIME = 0.25f;

	private GameObject m_loadingWaitPrefab = null;

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		if(m_loadingWaitPrefab == null)
		{
			m_loadingWaitPrefab = Instantiate(Resources.Load("[Prefabs]/[Gui]/LoadingWait")) as GameObject;
		}
	}

	public void ReleaseManager()
	{ 
	}

	public float StartScreenIn()
	{
		Debug.Log("Start Screen In.");
		return ScreenOut.instance.StartScreenIn();
	}
	public void SetScreenType(SCREEN_OUT_TYPE type = SCREEN_OUT_TYPE.SCREEN_LOADIMAGE)
	{
		ScreenOut.instance.SetScreenType(type);
	}

	public float StartScreenOut(SCREEN_OUT_TYPE type = SCREEN_OUT_TYPE.SCREEN_LOADIMAGE)
	{
		Debug.Log("Start Screen Out.");
		return ScreenOut.instance.StartScreenOut(type);
	}
	
	public float StartScreenIn(float playTime)
	{
		Debug.Log("Start Screen In.");
		return ScreenOut.instance.StartScreenIn(playTime);
	}

	/// <summary>
	/// ScreenOut.StartScreenOut takes the type first and the play time second, so the arguments are
	/// passed in the reverse of this method's order.
	/// </summary>
	public float StartScreenOut(float playTime, SCREEN_OUT_TYPE type = SCREEN_OUT_TYPE.SCREEN_LOADIMAGE)
	{
		Debug.Log("Start Screen Out.");
		return ScreenOut.instance.StartScreenOut(type, playTime);
	}

	public void SetActiveProgressBar(bool b, bool showImage)
	{
	}

	void OnDestroy()
	{
		m_loadingWaitPrefab = null;
	}





}
