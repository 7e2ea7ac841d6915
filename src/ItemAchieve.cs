/*
 * Drives one achievement row in a list. Init caches the transform and finds the child labels,
 * sprites and slider by path. It then attaches a click listener to the button background and calls
 * UpdateItem, which reads the achievement table and the saved progress count to fill the texts,
 * progress bar and button look. UpdateItem also sets m_IsAccept once progress reaches the needed
 * amount. A click runs the gold ticket effect and Accept only while m_IsAccept is set; Accept
 * swaps the saved entry for the next achievement or a completed one, grants gold tickets and asks
 * the achievement popup to refresh. Init must run before UpdateItem, because every lookup goes
 * through myTF and the cached dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PrefData;
using UnityEngine;

public class ItemAchieve : MonoBehaviour
{
/// <summary>
/// Label keys; the names L_Count, L_Name and L_SubType are passed through ToString as child paths
/// in InitLabel, so renaming those members changes which child is looked up.
/// </summary>
private enum LABEL_TYPE {
L_ItemBtnName=0,
L_ItemGemCount=1,
L_Count=2,
L_Name=3,
L_SubType=4,
L_ItemGemCountX=5,
}
	
/// <summary>
/// Sprite keys; S_Bar is also used as a child path through ToString, so its name must match the
/// child object.
/// </summary>
private enum SPRITE_TYPE{
    S_ItemBtnBack=0,
    S_ItemGem=1,
    S_Bar=2
}
	
	 /// <summary>
	 /// Cached in Init and used for every child lookup and for renaming and hiding the row.
	 /// </summary>
	 private Transform myTF;	
	
    private bool    m_IsActive;

    private PrefAchieveInfo m_PrefAchieveInfo;

    private Dictionary<LABEL_TYPE, UILabel>     m_DicLables;
    private Dictionary<SPRITE_TYPE, UISprite>   m_DicSprites;

    private UISlider    m_UISlider;

    /// <summary>
    /// True only when the achievement is not complete and the saved count has reached the need
    /// number; it gates both OnClickAccept and Accept.
    /// </summary>
    private bool m_IsAccept;

    public void OnDestroy()
    {
        if (m_DicLables != null)
        {
            m_DicLables.Clear();
            m_DicLables = null;
        }
        if (m_DicSprites != null)
        {
            m_DicSprites.Clear();
            m_DicSprites = null;
        }
    }

    /// <summary>
    /// The order matters: the dictionaries, the slider and the listener must exist before
    /// UpdateItem writes into them.
    /// </summary>
    public void Init(PrefAchieveInfo prefAchieveInfo)
    {
		if( null == myTF )
		{
			myTF	= GetComponent<Transform>();
		}
        m_PrefAchieveInfo = prefAchieveInfo;
        InitLabel();
        InitSprite();
        InitButton();
        UpdateItem(m_PrefAchieveInfo);
    }

    /// <summary>
    /// The dictionary is built once, so later Init calls reuse the first lookups; each path is
    /// expected to exist under the row.
    /// </summary>
    private void InitLabel()
    {
        if (m_DicLables == null)
        {
            m_DicLables = new Dictionary<LABEL_TYPE, UILabel>();
            m_DicLables.Add(LABEL_TYPE.L_ItemBtnName, myTF.Find("BtnSection/L_ItemBtnName").GetComponent<UILabel>());
            m_DicLables.Add(LABEL_TYPE.L_ItemGemCount, myTF.Find("BtnSection/L_ItemGemCount").GetComponent<UILabel>());
            m_DicLables.Add(LABEL_TYPE.L_Count, myTF.Find(LABEL_TYPE.L_Count.ToString()).GetComponent<UILabel>());
            m_DicLables.Add(LABEL_TYPE.L_Name, myTF.Find(LABEL_TYPE.L_Name.ToString()).GetComponent<UILabel>());
            m_DicLables.Add(LABEL_TYPE.L_SubType, myTF.Find(LABEL_TYPE.L_SubType.ToString()).GetComponent<UILabel>());
            m_DicLables.Add(LABEL_TYPE.L_ItemGemCountX, myTF.Find("BtnSection/L_ItemGemCountX").GetComponent<UILabel>());
        }
    }

    private void InitSprite()
    {
        if (m_DicSprites == null)
        {
			
            m_DicSprites = new Dictionary<SPRITE_TYPE, UISprite>();
            m_DicSprites.Add(SPRITE_TYPE.S_ItemBtnBack, myTF.Find("BtnSection/S_ItemBtnBack").GetComponent<UISprite>());
            m_DicSprites.Add(SPRITE_TYPE.S_ItemGem, myTF.Find("BtnSection/S_ItemGem").GetComponent<UISprite>());
            m_DicSprites.Add(SPRITE_TYPE.S_Bar, myTF.Find(SPRITE_TYPE.S_Bar.ToString()).GetComponent<UISprite>());
            // The slider is a component on the same GameObject as the bar sprite.
            m_UISlider = m_DicSprites[SPRITE_TYPE.S_Bar].GetComponent<UISlider>();
        }
    }

    /// <summary>
    /// This method has no guard, so each Init adds one more UIEventListener to the button
    /// background.
    /// </summary>
    private void InitButton()
    {
        UIEventListener listener = m_DicSprites[SPRITE_TYPE.S_ItemBtnBack].gameObject.AddComponent<UIEventListener>();
        listener.onClick = OnClickAccept;
    }

    /// <summary>
    /// Each call activates the row and clears m_IsAccept before working it out again from the new
    /// info.
    /// </summary>
    public void UpdateItem(PrefAchieveInfo prefAchieveInfo)
    {
        StringBuilder stringBuilder = new StringBuilder();
        SetActive(true);
        m_IsAccept = false;
        m_PrefAchieveInfo = prefAchieveInfo;
        AchieveData achieveData = new AchieveData();
        WorldManager.instance.m_DataManager.m_AchieveTable.GetData(m_PrefAchieveInfo.achieveIndex, out achieveData);
        ACHIEVE_TYPE achieveType = WorldManager.instance.m_DataManager.m_AchieveTable.GetAchieveType(m_PrefAchieveInfo.achieveIndex);
        // The row's GameObject is renamed to the numeric achievement type.
        myTF.gameObject.name = ((int)achieveType).ToString();
        if (m_PrefAchieveInfo.isComplete)
        {
            m_DicLables[LABEL_TYPE.L_ItemGemCount].text = string.Empty;
            m_DicLables[LABEL_TYPE.L_ItemGemCountX].text = string.Empty;
        }
        else
        {
            stringBuilder.Remove(0, stringBuilder.Length);
            stringBuilder.Append(achieveData.achievement_gold);
            m_DicLables[LABEL_TYPE.L_ItemGemCount].text = stringBuilder.ToString();
            m_DicLables[LABEL_TYPE.L_ItemGemCountX].text = "X";
        }

        m_DicSprites[SPRITE_TYPE.S_ItemGem].gameObject.SetActive(!m_PrefAchieveInfo.isComplete);

        // For level 1 the saved count is used as is; above level 1 the table's total need value is
        // subtracted. For example, a saved count of 1500, a total of 1000 and level 2 give 500.
        long prefAchieveCount = PrefData.PrefManager.instance.LoadPrefAchieveCount(achieveType);
        long totalNeedValue = WorldManager.instance.m_DataManager.m_AchieveTable.GetTotalNeedValue(m_PrefAchieveInfo.achieveIndex);
        int achiveLevel = WorldManager.instance.m_DataManager.m_AchieveTable.GetAchiveLevel(m_PrefAchieveInfo.achieveIndex);
        prefAchieveCount = ((achiveLevel <= 1) ? prefAchieveCount : (prefAchieveCount - totalNeedValue));
        if (m_PrefAchieveInfo.isComplete)
        {
            m_DicLables[LABEL_TYPE.L_Count].text = "COMPLETE";
            m_DicLables[LABEL_TYPE.L_ItemGemCount].text = string.Empty;
            m_DicLables[LABEL_TYPE.L_ItemGemCountX].text = string.Empty;
        }
        else
        {
            stringBuilder.Remove(0, stringBuilder.Length);
            // The format string has a leading space, so 500 and a need of 1000 produce " 500 /
            // 1,000".
            stringBuilder.AppendFormat("{0: #,###0}", prefAchieveCount);
            stringBuilder.Append(" /");
            stringBuilder.AppendFormat("{0: #,###0}", achieveData.achievement_need_num);
            m_DicLables[LABEL_TYPE.L_Count].text = stringBuilder.ToString();
            m_DicLables[LABEL_TYPE.L_ItemGemCountX].text = "X";
        }
        m_DicLables[LABEL_TYPE.L_Name].text = achieveData.achievement_name_id;
        stringBuilder.Remove(0, stringBuilder.Length);
        stringBuilder.Append(achieveData.achievement_des_id);
        // The description's placeholder is replaced by the need number with thousands separators.
        stringBuilder.Replace("[%achievement_need_num%]", Util.NumToCommaStr(achieveData.achievement_need_num));
        m_DicLables[LABEL_TYPE.L_SubType].text = stringBuilder.ToString();
        m_DicSprites[SPRITE_TYPE.S_Bar].spriteName = achieveData.achievement_bar_img;
        // The float casts keep the division from truncating, so 500 of 1000 gives a bar value of
        // 0.5.
        m_UISlider.value = ((float)prefAchieveCount / (float)achieveData.achievement_need_num);
        if (!m_PrefAchieveInfo.isComplete)
        {
            m_IsAccept = (prefAchieveCount >= achieveData.achievement_need_num);
        }
        // A complete row always takes the third sprite name; otherwise the sprite depends on
        // m_IsAccept.
        string spriteName = (!m_IsAccept) ? "01_button10" : "01_button09";
        spriteName = ((!prefAchieveInfo.isComplete) ? spriteName : "01_button11");
        m_DicSprites[SPRITE_TYPE.S_ItemBtnBack].spriteName = spriteName;
        string btnText = prefAchieveInfo.isComplete ? "COMPLETE" : Str.instance.GetString("REWARD_popup_1");
        // The button text is white when the reward can be taken or the row is complete, and grey
        // (200,200,200) otherwise.
        Color32 color = m_IsAccept ? new Color32(0xff, 0xff, 0xff, 0xff) : new Color32(200, 200, 200, 0xff);
        color = prefAchieveInfo.isComplete ? new Color32(0xff, 0xff, 0xff, 0xff) : color;
        m_DicLables[LABEL_TYPE.L_ItemBtnName].text = btnText;
        m_DicLables[LABEL_TYPE.L_ItemBtnName].color = color;
        stringBuilder = null;
    }

    public void Release()
    {
        SetActive(false);
        
    }

    /// <summary>
    /// Keeps the ISACITVE flag in step with the GameObject's active state.
    /// </summary>
    private void SetActive(bool b)
    {
        ISACITVE = b;
        myTF.gameObject.SetActive(b);
    }

    public bool ISACITVE
    {
        set
        {
            this.m_IsActive = value;
        }
        get
        {
            return m_IsActive;
        }
    }

    public void OnClickAccept(GameObject obj)
    {
        if (m_IsAccept)
        {
            DesyroyDirGoldTicket();
            Accept();
        }
    }

    /// <summary>
    /// m_IsAccept is checked again so direct callers are gated as well as clicks.
    /// </summary>
    public void Accept()
    {
        if (m_IsAccept)
        {
            if (PrefData.PrefManager.instance.CheckPrefAchieve())
            {
                int nextAchieveKey = WorldManager.instance.m_DataManager.m_AchieveTable.GetNextAchieveKey(m_PrefAchieveInfo.achieveIndex);
                int goldTicket = WorldManager.instance.m_DataManager.m_AchieveTable.GetGoldTicket(m_PrefAchieveInfo.achieveIndex);
                // The saved list is reloaded, and this row's entry is found by achieveIndex and
                // removed before the replacement is appended.
                List<PrefAchieveInfo> prefAchieveInfos = new List<PrefAchieveInfo>();
                PrefData.PrefManager.instance.LoadPrefAchieve(ref prefAchieveInfos);
                int index = prefAchieveInfos.FindIndex(delegate (PrefAchieveInfo info) {
                    return info.achieveIndex.Equals(m_PrefAchieveInfo.achieveIndex);
                });
                prefAchieveInfos.RemoveAt(index);
                // This value is assigned field by field in both branches before it is added.
                PrefAchieveInfo newInfo;
                // When CheckIsNext holds, the entry moves on to the next key and is incomplete;
                // otherwise it keeps its index and is marked complete.
                if (WorldManager.instance.m_DataManager.m_AchieveTable.CheckIsNext(m_PrefAchieveInfo.achieveIndex))
                {
                    newInfo.achieveIndex = nextAchieveKey;
                    newInfo.isComplete = false;
                }
                else
                {
                    newInfo.achieveIndex = m_PrefAchieveInfo.achieveIndex;
                    newInfo.isComplete = true;
                }
                prefAchieveInfos.Add(newInfo);
                PrefData.PrefManager.instance.SavePrefAchieve(prefAchieveInfos);
                // The gold ticket amount is read from the table for the index being accepted, not
                // for the next key.
                WorldManager.instance.m_Player.SetGoldTicket(goldTicket, true);
                // The current scene is cast to Game to reach the achievement popup and refresh it.
                Game curScene = (Game)WorldManager.instance.GetCurScene();
                GuiPopupAchieve guiPopupAchieve = curScene.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupAchieve();
                guiPopupAchieve.UpdateNextAchieve();
            }
        }
    }

    /// <summary>
    /// Maps a world point through the game camera's viewport into the UI camera's world space and
    /// flattens z to 0. Outside the game scene it returns Define.NO_POSITION.
    /// </summary>
    public Vector3 WoroldToGui(Vector3 target)
    {
        if (WorldManager.instance.m_CurSceneType != SCENE_TYPE.SCENE_GAME)
        {
            return Define.NO_POSITION;
        }
        Game curScene = (Game)WorldManager.instance.GetCurScene();
        Vector3 position = curScene.GetCameraManager().GetCamera(CAMERATYPE.TYPE_GAME).WorldToViewportPoint(target);
        Vector3 uiPosition = curScene.GetCameraManager().GetUICamera().ViewportToWorldPoint(position);
        uiPosition.z = 0f;
        return uiPosition;
    }

    /// <summary>
    /// Plays the gold sound and spawns the gold ticket prefab at the button's origin. It then
    /// reparents the prefab to the GUI root and destroys it after 2 seconds.
    /// </summary>
    private void DesyroyDirGoldTicket()
    {
        SoundManager.instance.Play(CLIP_NAME.GOLD);
        Transform btnSection = myTF.Find("BtnSection");
        Game curScene = (Game)WorldManager.instance.GetCurScene();
        float time = 2f;
        Transform target = Util.CreateObject("[Prefabs]/[Gui]/GoldTicket", btnSection, Vector3.zero, 1f);
        target.parent = btnSection;
        target.localPosition = Vector3.zero;
        target.localScale = Vector3.one;
		// Setting Transform.parent keeps the world position, so the ticket stays over the button
		// but is no longer a child of this row.
		target.parent = curScene.GetGuiManagerGame().GetGuiManager_UITF();
        UnityEngine.Object.Destroy(target.gameObject, time);
        target = null;
    }
}
