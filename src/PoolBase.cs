/*
 * Base for the staff popup's scrolling lists. Init stores the popup and calls InitScrollView and
 * then InitPoolItem, which subclasses override to find their grid and build rows. UpdateScroll,
 * OnOffPool and GetIsActive read m_Grid, so they work only after InitScrollView has set it.
 */
using UnityEngine;

public class PoolBase : MonoBehaviour
{
	protected Transform myTF;
	protected GuiPopupStaff m_GuiPopupStaff;
	protected UIScrollView m_ScrollView;
	protected UIGrid m_Grid;
	protected EMPLOYEE_TYPE m_EmplyeeType;
	/// <summary>
	/// Row prefab, loaded by each subclass before it instantiates rows.
	/// </summary>
	protected GameObject res;

	public virtual void Init(GuiPopupStaff guiPopupStaff)
	{
		myTF = GetComponent<Transform>();
		m_GuiPopupStaff = guiPopupStaff;

		InitScrollView();
		InitPoolItem();
	}

	public virtual void InitScrollView()
	{}
	public virtual void InitPoolItem()
	{}

	public virtual void UpdateItem()
	{}

	public virtual void UpdateScroll()
	{
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();
	}

	public virtual void OnOffPool(bool b)
	{
		m_Grid.gameObject.SetActive(b);
	}

	public virtual bool GetIsActive()
	{
		return m_Grid.gameObject.activeSelf;
	}

	public virtual void Employee(EmployeeData data)
	{
	}
	public virtual void Fire(EmployeeData data)
	{
	}
	public virtual void Employee(DataStaff data)
	{
	}
	public virtual void Fire(DataStaff data)
	{
	}

	public GuiPopupStaff GetGuiPopupStaff()
	{
		return m_GuiPopupStaff;
	}
}
