/*
 * Drives the title screen: Start initialises the world manager, Init finds and hides the
 * "LabelClick" label and hooks a click on "SpriteTitle", and a click once the Title reports ready
 * starts a black screen-out and switches to the game scene.
 */
using UnityEngine;

public class GuiManager_Title : MonoBehaviour {
	private Title m_Title;
	private Transform myTF;

	private UILabel m_LabelClick;

	public void Start(){

		MonoSingleton<WorldManager>.instance.InitWorldManager ();

	}

	public void Init(Title title){
		m_Title = title;
		myTF = gameObject.GetComponent<Transform> ();
	
		InitUI ();
		InitButtonEvent ();
	}

	private void InitUI(){
		m_LabelClick = myTF.Find ("LabelClick").gameObject.GetComponent<UILabel> ();
		OnOffLabelClick (false);
	}


	private void InitButtonEvent(){

		UIEventListener buttonEvent;

		buttonEvent = myTF.Find ("SpriteTitle").gameObject.AddComponent<UIEventListener> ();
		buttonEvent.onClick = OnClickTitle;

	}

	private void OnClickTitle(GameObject obj){
	
		// Clicks before the scene is ready do nothing and leave the collider on for a later try.
		if (m_Title.GetSceneReady ()) {
			Debug.Log ("OnClickTitle");

			MonoSingleton<LoadingManager>.instance.StartScreenOut (SCREEN_OUT_TYPE.SCREEN_BALCK_OUT);

			// Collider OFF
			obj.gameObject.GetComponent<Collider> ().enabled = false;

			MonoSingleton<WorldManager>.instance.ChangeScene (SCENE_TYPE.SCENE_GAME);
		}

	}

	public void OnOffLabelClick(bool b){
		
		m_LabelClick.gameObject.SetActive (b);
		m_LabelClick.gameObject.GetComponent<TweenAlpha> ().enabled = b;
	}

	public void SetLabelText(string text){
		m_LabelClick.text = text;
	}

}
