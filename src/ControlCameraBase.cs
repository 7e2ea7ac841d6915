/*
 * Base controller for the camera on its own GameObject. Init caches the Camera and the screen
 * size, and sets i_ratioFix below 1 only when the screen's width/height ratio is under the
 * reference ratio. Subclasses may override Init, activation and GetCamera.
 */
using UnityEngine;
public class ControlCameraBase : MonoBehaviour {
	
	//	카메라 
	protected Transform				myTF;
	protected bool					m_IsActiveCamera;
	protected Camera				m_Camera;
	
	protected float i_ratio;
	/// <summary>
	/// Screen size is read in Init, not when the component is created.
	/// </summary>
	protected float i_height;
	protected float i_width;
	protected float i_ratioFix = 1;
	
	public virtual void Init()
	{
		m_Camera = transform.GetComponent<Camera>();
		i_height = Screen.height;
		i_width = Screen.width;
		// Float division, since both sizes are stored as float.
		i_ratio = i_width / i_height ;
		if( i_ratio < Define.DEF_SCREEN_RATIO ){
			// A 1.5 ratio against a 2.0 reference would give 0.75; at or above the reference it
			// stays 1.
			i_ratioFix = i_ratio / Define.DEF_SCREEN_RATIO ;
		}		
	}
	
	public bool GetIsActiveCamera() { return m_IsActiveCamera; }
	public virtual void SetIsActiveCamera( bool b) { 
		m_IsActiveCamera = b; 
	}
	public virtual Camera GetCamera() { return m_Camera; }
}
