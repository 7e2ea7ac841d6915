/*
 * Builds the game scene's GUI when Init is called with the Game: it caches its own transform and
 * the "S_01_UIPanel" child, creates a layer manager, adds the bottom and top bar components to its
 * own object, then instantiates the section, sales, construction and upgrade popup prefabs under
 * itself. Each part receives this manager in its Init. Other code then reads the stored
 * transforms, or the top bar's money, gold ticket and satisfaction positions, which are forwarded
 * to the top bar, so Init must run first.
 */
using UnityEngine;

public class GuiManager_Game : MonoBehaviour {

	private Transform myTF;
	private Transform UITF;

	public Game m_Game;
	public GameLayerManager m_GameLayer;

	public GuiGameBottom m_GuiGameBottom;
	public GuiGameTop m_GuiGameTop;

	public GuiPopupConstruction m_GuiPopupConstruction;
	public GuiPopupUpgrade m_GuiPopupUpgrade;
	public GuiPopupSection m_GuiPopupSection;
	public GuiPopupSales m_GuiPopupSales;

	public void Init(Game game){
		Debug.Log ("Init GuiManager_Game");

		myTF = gameObject.GetComponent<Transform> ();
		// Transform.Find matches a direct child by name here; if no child matches, UITF stays null
		// and GetGuiManager_UITF returns null.
		UITF = myTF.Find ("S_01_UIPanel");
		m_Game = game;

		// Created before the bars and popups so it already exists when their Init receives this
		// manager.
		m_GameLayer = new GameLayerManager ();
		m_GameLayer.Init (this);

		InitUI ();
		InitButtonEvent ();

		InitPopupSection ();
		InitGuiPopupSales ();
		InitPopupConstruction ();
		InitPopupUpgrade ();
	}

	private void InitUI(){
		m_GuiGameBottom = gameObject.AddComponent<GuiGameBottom> ();
		m_GuiGameBottom.Init (this);
		m_GuiGameTop = gameObject.AddComponent<GuiGameTop> ();
		m_GuiGameTop.Init (this);
	}

	private void InitButtonEvent(){
	}

		
	private void InitPopupSection(){
		GameObject goPopupSection = GameObject.Instantiate (Resources.Load ("[Prefabs]/[Gui]/UIPopup_S10_Section")) as GameObject;
		// Setting parent this way keeps the world scale, so the local scale is reset to one
		// afterward.
		goPopupSection.transform.parent = myTF;
		goPopupSection.transform.localScale = Vector3.one;
		m_GuiPopupSection = goPopupSection.AddComponent<GuiPopupSection> ();
		m_GuiPopupSection.Init (this);
	}

	private void InitGuiPopupSales(){
		GameObject goPopupSales = GameObject.Instantiate (Resources.Load ("[Prefabs]/[Gui]/UIPopup_S10_Sales")) as GameObject;
		goPopupSales.transform.parent = myTF;
		goPopupSales.transform.localScale = Vector3.one;
		m_GuiPopupSales = goPopupSales.AddComponent<GuiPopupSales> ();
		m_GuiPopupSales.Init (this);
	}

	private void InitPopupConstruction(){
		GameObject goPopupConstruction = GameObject.Instantiate (Resources.Load ("[Prefabs]/[Gui]/UIPopup_S10_Construction")) as GameObject;
		goPopupConstruction.transform.parent = myTF;
		goPopupConstruction.transform.localScale = Vector3.one;
		m_GuiPopupConstruction = goPopupConstruction.AddComponent<GuiPopupConstruction> ();
		m_GuiPopupConstruction.Init (this);
	}

	private void InitPopupUpgrade(){
		GameObject goPopupUpgrade = GameObject.Instantiate (Resources.Load ("[Prefabs]/[Gui]/UIPopup_S10_Upgrade")) as GameObject;
		goPopupUpgrade.transform.parent = myTF;
		goPopupUpgrade.transform.localScale = Vector3.one;
		m_GuiPopupUpgrade = goPopupUpgrade.AddComponent<GuiPopupUpgrade>();
		m_GuiPopupUpgrade.Init (this);
	}

	public Transform GetGuiManager_GameTF(){
		return myTF;
	}
	public Transform GetGuiManager_UITF(){
		return UITF;
	}

	public Vector3 GetTopMoneyPos(){
		
		return m_GuiGameTop.GetTopMoneyPos ();
	}
	public Vector3 GetTopGoldTicketPos(){
	
		return m_GuiGameTop.GetTopGoldTicketPos ();
	}
	public Vector3 GetTopGetSatisfactionPos(){
		return m_GuiGameTop.GetTopGetSatisfactionPos ();
	}


}
