/*
 * Registers the game-scene cameras under a camera-type key and looks them up on request. Init must
 * run first: it caches the UI camera, adds a controller to each child camera, and stores each
 * controller under its type. Lookups return null for any type that was not registered.
 */
using UnityEngine;
using System.Collections.Generic;
public class CameraManager : MonoBehaviour {
	
	//	참조자
	private Game							m_Game;
	
	private Dictionary<CAMERATYPE, ControlCameraBase>		m_DicCamera;
	private Camera							m_UICamera;

	public void Init(Game game){
		m_Game = game;
		
		m_UICamera = transform.Find ("Camera_UI").GetComponent<Camera>();
		// A fresh dictionary on every Init means each type is added once per Init, so
		// Dictionary.Add below never meets a duplicate key.
		m_DicCamera = new Dictionary<CAMERATYPE, ControlCameraBase> ();
		
		//	인게임 카메라를 이닛한다.
		InitCameraGame ();
	}
	
	//	인게임 카메라 초기화
	void InitCameraGame () {

		ControlCameraBase contGame = transform.Find("Camera_Game").gameObject.AddComponent<ControlCameraGame>();
		contGame.Init();
		m_DicCamera.Add(CAMERATYPE.TYPE_GAME, contGame);

		// Scroll input goes on the same game camera object but is not registered, so it cannot be
		// looked up by type.
		transform.Find("Camera_Game").gameObject.AddComponent<ScrollInput>().Init();
		
		ControlCameraBase contPreview = transform.Find ("Camera_TopPreview").gameObject.AddComponent<ControlCameraPreview> ();
		contPreview.Init ();
		m_DicCamera.Add (CAMERATYPE.TYPE_TOP_PREVIEW, contPreview);

	}

	public ControlCameraBase GetCameraType( CAMERATYPE type )	
	{
		// Returns null for an unknown type instead of throwing, as GetCamera does below.
		return m_DicCamera.ContainsKey (type) ? m_DicCamera [type] : null;
	}
	
	//	타입에 따른 카메라
	public Camera GetCamera( CAMERATYPE type)	{ return m_DicCamera.ContainsKey(type) ? m_DicCamera[type].GetCamera() : null; } 
	
	//	UI카메라
	public Camera GetUICamera(){ return m_UICamera; }
}
