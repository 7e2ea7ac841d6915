/*
 * Shows a button that opens the HQ screen on click. Init hides it until SetSectionAddPos(float)
 * moves it to a given height and shows it.
 */
using UnityEngine;
using DataTable;

public class SectionAdd : MonoBehaviour {

	private Transform myTF;
	Game m_Game = null;

	public void Init(Game guiGame){

		myTF = GetComponent<Transform> ();

		m_Game = guiGame;
		
		InitButton ();

		// Stays hidden until SectionManager.AddSection places it below the newest floor.
		OnOffSectionAdd (false);
	}

	void InitButton()
	{
		Transform trButton = transform.Find ("BtnAddSection");
		trButton.gameObject.AddComponent<UIEventListener>().onClick = OnClickAddSection;
	}

	public void OnClickAddSection(GameObject obj)
	{		
		Util.DirOnClickUI (obj);
		
		m_Game.GetGuiManagerGame().m_GuiGameBottom.OnClickHQ (null);		
	}

	void OnOffSectionAdd(bool b)
	{
		this.gameObject.SetActive (b);
	}

	public void SetSectionAddPos(int index)
	{
	}
	public void SetSectionAddPos(float yPos)
	{
		myTF.localPosition = new Vector3 (0f, yPos, 0f);
		OnOffSectionAdd (true);
	}
}
