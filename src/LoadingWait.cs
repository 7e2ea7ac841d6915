/*
 * Manages the loading wait overlay. Init moves it under the "ScreenOut Root" object with a reset
 * local transform, and SetActive toggles it together with the ScreenOut camera.
 */
using UnityEngine;

public class LoadingWait : MonoBehaviour
{
    private const float ANI_TIME = 0.15f;
    private const int TEXT_BOX_SIZE_ADD = 15;
    private Transform m_loadingGroup;
	
    public void Init()
    {
        // GameObject.Find returns null if no active object has that name, and .transform then
        // throws.
        this.transform.parent = GameObject.Find("ScreenOut Root").transform;
        this.transform.localRotation = Quaternion.identity;
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
		this.transform.name = "LoadingWait";
        m_loadingGroup = this.transform.Find("Loading");
    }
    
    public void SetActive(bool isSwitch, bool isShow)
    {
        MonoSingleton<ScreenOut>.instance.SetCameraActive(isShow);
        this.gameObject.SetActive(isSwitch);
        // isShow also drives the ScreenOut camera, while the inner loading group only changes
        // while the overlay is switched on.
        if (true == isSwitch)
        {
            m_loadingGroup.gameObject.SetActive(isShow);
        }
    }
    
    private void OnDestroy()
    {
        m_loadingGroup = null;
    }
}
