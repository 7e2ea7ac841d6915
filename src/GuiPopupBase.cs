/*
 * Init stores its own transform and the game GUI manager, then runs the label, button and sprite
 * setup steps before wiring button events.
 */
using UnityEngine;

public class GuiPopupBase : MonoBehaviour {
	private Transform myTF;
	private GuiManager_Game m_GuiManager_Game;

	private readonly string root = "Anchor_Center/Window/";


	public void Init(GuiManager_Game guiGame){
		myTF = gameObject.GetComponent<Transform> ();
		m_GuiManager_Game = guiGame;

		InitUI ();
		InitButtonEvent ();
	}


	private void InitUI(){
		InitLabelSection ();
		InitBtnSection ();
		InitSpriteSection ();
	}

	private void InitLabelSection(){
	}
	private void InitBtnSection(){
	}

	private void InitSliceSection(){

	}

	private void InitSpriteSection(){

	}

	private void InitButtonEvent(){

	}

}
