/*
 * Drives the store area at the top of the game screen. InitSectionTop stores the Game and builds a
 * nested TopStore. The TopStore constructor finds its scene objects by absolute path, sets the
 * seven store-day sprites for the player's level from the top-store level table, and clones one
 * cloud sprite into ten looping tweens. The outer public methods only forward to that TopStore, so
 * they need InitSectionTop to have run first; until then m_TopSore is null.
 */
using System.Collections;
using UnityEngine;

public class SectionTop : MonoBehaviour
{
    private Game m_Game = null;

    /// <summary>
    /// Inits the section when the game starts.
    /// </summary>
    /// <param name="game">Game.</param>
    public void InitSectionTop(Game game)
    {
        m_Game = game;

        // 상점.
        m_TopSore = new TopStore();
        // Runs after TopStore is built, so the construction marker starts parked away and the
        // store-day view is shown.
        OnOffConsructionTF(false);
    }

    // TopStore

    // TopStore.
    private TopStore m_TopSore = null;
    public class TopStore
    {
        /// <summary>
        /// Shop.
        /// </summary>
        private UISprite m_TopStore = null;
        private Transform m_ConsructionTF = null;
        private Transform[] m_TopClouds = null;
        private Transform m_TopStoreDayTF = null;
        public UISprite m_SpriteStore = null;
        public UISprite[] m_SpriteObjects = null;
        public UILabel m_RemainTime = null;

        /// <summary>
        /// Cloud
        /// </summary>
        private readonly int CLOUD_MAX = 10;
        /// <summary>
        /// With CLOUD_MIN_POS, this sets the range of local y positions for the cloned clouds, from
        /// -140 to -40.
        /// </summary>
        private readonly float CLOUD_MAX_POS = -40;
        private readonly float CLOUD_MIN_POS = -140;

        public TopStore()
        {
            m_TopStore = GameObject.Find("UI Root/S_01_Panel/TopStore/SpriteCenterBack").GetComponent<UISprite>();
            m_ConsructionTF = GameObject.Find("UI Root/S_01_Panel/TopStore/SpriteConsruction").transform;
            m_RemainTime = GameObject.Find("UI Root/S_01_Panel/TopStore/SpriteConsruction/UpgradeTime/L_Time").GetComponent<UILabel>();

            InitTopStoreDay();
            InitTopCloud();
        }

        public void InitTopStoreDay()
        {
            m_TopStoreDayTF = GameObject.Find("UI Root/S_01_Panel/TopStore/StoreDay").transform;

            if (null != m_TopStoreDayTF)
            {
                m_SpriteStore = m_TopStoreDayTF.Find("SpriteStore").GetComponent<UISprite>();
                // Seven fixed slots whose nodes are named with two digits; i = 0 looks up
                // "SpriteObject01" and i = 6 looks up "SpriteObject07".
                m_SpriteObjects = new UISprite[7];

                for (int i = 0; i < m_SpriteObjects.Length; i++)
                {
                    m_SpriteObjects[i] = m_TopStoreDayTF.Find("SpriteObject" + (i + 1).ToString("00")).GetComponent<UISprite>();
                }
            }

            // Applies the current player level straight away so the store matches the player's
            // progress from the start.
            UpdateTopStoreLevel(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel());
        }

        public void InitTopCloud()
        {
            Transform parTF = GameObject.Find("UI Root/S_01_Panel/TopStore").transform;
            Transform spriteTF = GameObject.Find("UI Root/S_01_Panel/TopStore/Sprite").transform;

            m_TopClouds = new Transform[CLOUD_MAX];
            // Slot 0 reuses the scene's own cloud sprite, and slots 1 to 9 are clones. Clone i
            // starts at x = 800 + 20i, so slot 1 starts at 820 and slot 9 at 980, with a random y
            // in the cloud range.
            m_TopClouds[0] = spriteTF;
            for (int i = 1; i < CLOUD_MAX; i++)
            {
                Transform tf = Object.Instantiate(spriteTF);

                tf.parent = parTF;
                tf.localScale = Vector3.one;
                tf.localPosition = new Vector3((800 + (i * 20)), Random.Range(CLOUD_MIN_POS, CLOUD_MAX_POS));

                m_TopClouds[i] = tf;
            }

            TweenCloud();
        }

        /// <summary>
        /// 상점 레벨에 맞게 상점을 활성한다.
        /// </summary>
        /// <param name="lv">Lv.</param>
        public void UpdateTopStoreLevel(int lv)
        {
            TopStoreLvData topListData;
            MonoSingleton<WorldManager>.instance.m_DataManager.m_TopStoreLvTable.GetTopStoreData(lv, out topListData);

            m_SpriteStore.spriteName = topListData.SpriteStoreName;
            // Resizes the sprite to its atlas size before it is positioned from the table's
            // coordinates.
            m_SpriteStore.MakePixelPerfect();
            m_SpriteStore.transform.localPosition = new Vector2(topListData.SpriteStoreX, topListData.SpriteStoreY);

            for (int i = 0; i < m_SpriteObjects.Length; i++)
            {
                // A coordinate of 9999 or more on either axis marks the slot as unused for this
                // level, so its sprite is hidden. Other slots take their name and position from
                // the same index in the level's arrays.
                if (topListData.Object_XPos[i] >= 9999 || topListData.Object_YPos[i] >= 9999)
                {
                    m_SpriteObjects[i].gameObject.SetActive(false);
                }
                else
                {
                    m_SpriteObjects[i].gameObject.SetActive(true);
                    m_SpriteObjects[i].spriteName = topListData.Object_Name[i];
                    m_SpriteObjects[i].MakePixelPerfect();
                    m_SpriteObjects[i].transform.localPosition = new Vector2(topListData.Object_XPos[i], topListData.Object_YPos[i]);
                }
            }
        }

        /// <summary>
        /// On / Off ConsructionTF.
        /// </summary>
        /// <param name="b">If set to <c>true</c> b.</param>
        public void OnOffConsructionTF(bool b)
        {
            // The store-day view is shown exactly when the construction marker is hidden, and
            // hidden when the marker is shown.
            OnOffTopStore(!b);

            if (null != m_ConsructionTF)
            {
                // The marker is shown at a fixed local position and hidden by moving it to
                // Define.NO_POSITION rather than deactivating it.
                m_ConsructionTF.localPosition = b ? new Vector3(5, -231, 0) : Define.NO_POSITION;
            }
        }

        public void OnOffTopStore(bool b)
        {
            if (null != m_TopStoreDayTF)
                m_TopStoreDayTF.gameObject.SetActive(b);
        }

        private void TweenCloud()
        {
            for (int i = 0; i < CLOUD_MAX; i++)
            {
                // Each cloud moves in local space to x = -800 in a linear loop. Its time is 90 to
                // 119 seconds, since the integer Random.Range excludes its maximum. Its delay is
                // its index times 10 to 19 seconds, so cloud 0 starts at once and cloud 3 with a
                // factor of 15 waits 45 seconds.
                Hashtable ht = iTween.Hash(
                                   "x", -800f
                                   , "time", Random.Range(90, 120)
                                   , "delay", i * Random.Range(10, 20)
                                   , "islocal", true
                                   , "ignoretimescale", false
                                   , "easetype", iTween.EaseType.linear
                                   , "looptype", iTween.LoopType.loop);

                iTween.MoveTo(m_TopClouds[i].gameObject, ht);
            }
        }
    }
    // end class TopStore

    /// <summary>
    /// 상점 건설 중에 On / Off 한다.
    /// </summary>
    /// <param name="b">If set to <c>true</c> b.</param>
    public void OnOffConsructionTF(bool b)
    {
        m_TopSore.OnOffConsructionTF(b);
    }

    /// <summary>
    /// 현재 레벨에 맞는 상점 UI로 바꿔준다.
    /// </summary>
    /// <param name="lv">Lv.</param>
    public void UpdateTopStoreLevel(int lv)
    {
        m_TopSore.UpdateTopStoreLevel(lv);
    }

    /// <summary>
    /// 상점 진화 Timer UI 갱신
    /// </summary>
    /// <param name="s">S.</param>
    public void UpdateRemainTime(string s)
    {
        // The caller passes the finished timer text, and it is written to the label as given.
        m_TopSore.m_RemainTime.text = s;
    }
}
