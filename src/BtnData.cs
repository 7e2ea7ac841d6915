using UnityEngine;
using System.Globalization;

/// <summary>
/// Wraps one menu button; the first constructor path shows a point label, BtnDataSprite instead
/// binds a sprite, and either one shows the button at once.
/// </summary>
public class BtnData
{
	private Transform myTF = null;
	private UILabel lablePoint;

	private UISprite sprite;			// use for item button
	private bool isActive = false;		// refresh button.

	private string spriteName = string.Empty;

	public BtnData( Transform myTF, UILabel lablePoint = null)
	{
		this.myTF		= myTF;
		this.lablePoint = lablePoint;
		
		OnOffBtn(true);
	}

	public void BtnDataSprite( Transform myTF, UISprite sprite)
	{
		this.myTF 		= myTF;
		this.sprite		= sprite;

		spriteName		= sprite.spriteName;

		OnOffBtn(true);
	}

	public void SetPoint( double point)
	{
		if( null != lablePoint)
		{
			// "N0" puts in group separators and rounds to no decimals, e.g. 12345.6 shows as
			// "12,346" in the current culture.
			lablePoint.text = point.ToString("N0");
		}
	}
	
	public void SetBtnOnclickEvent( UIEventListener.VoidDelegate func)
	{
		if( null != myTF)
		{
			myTF.gameObject.AddComponent<UIEventListener>().onClick = func;
		}
		else
		{
		}
	}
	
	public void OnOffBtn( bool b)
	{
		if( null != myTF)
		{
			isActive = b;
			myTF.gameObject.SetActive( b);
		}
	}

	public void OnOffSprite( bool b)
	{
		if( null!= myTF)
		{
			if( false == b)
			{
				// Switching the sprite name swaps in the gray look; the name saved by BtnDataSprite
				// is put back when b is true.
				sprite.spriteName = "01_button10";	// gray Sprite name
			}
			else
			{
				sprite.spriteName = spriteName;
			}
		}
	}

    public bool BTN_ACTIVE
    {
        get
        {
            return isActive;
        }
    }

	public int GetPoint()
	{
		// Reads back what SetPoint wrote, so NumberStyles.Number is needed to accept the group
		// separators; a value past int range throws.
		return int.Parse( lablePoint.text, NumberStyles.Number);
	}
}
