/*
 * Stores and restores game state in Unity PlayerPrefs as string values, one entry per PrefKey
 * constant. Most entries are JSON written by LitJson; achievement counters are stored as plain
 * decimal strings instead. Save methods build a serializable value, usually delete the old key,
 * and write through PrefSave. Load methods check HasKey, parse through prefLoad, and return a
 * fixed default or leave the caller's data untouched when the key is absent. Saving achievement
 * data or counts also refreshes the game screen's red-dot indicator when the game scene is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrefData
{
	/// <summary>
	/// These strings are the PlayerPrefs keys themselves, so changing one leaves data saved under
	/// the old string unreachable.
	/// </summary>
	public class PrefKey
	{
		public const string FLOOR_SHOP = "floor/shop";
		public const string FLOOR_STAFF = "floor/staff";
		public const string FLOOR_TIME = "floor/time";
		public const string GAME_INIT = "common/gameinit";
		public const string STAFF_HQ = "staff/hq";
		public const string STAFF_SALES = "staff/sales";
		public const string HQ_START_TIME = "hq/starttime";
		public const string IDLE_START_TIME = "hq/idlestarttime";
		public const string LAST_IDLE_TIME = "hq/lastidletime";
		public const string ACHIEVE_DATA = "achieve/achievedata";
		public const string ACHIEVE_SECTION_COUNT = "achieve/section_count";
		public const string ACHIEVE_CUSTOMER_COUNT = "achieve/customer_count";
		public const string ACHIEVE_SPACE_COUNT = "achieve/space_count";
		public const string ACHIEVE_CASH_COUNT = "achieve/cash_count";
		public const string ACHIEVE_EMPLOYEE_COUNT = "achieve/employee_count";
		public const string ACHIEVE_SECTION_UPGRADE_COUNT = "achieve/section_upgrage_count";
		public const string ACHIEVE_MARKET_COUNT = "achieve/market_count";
		public const string ACHIEVE_STAR_SECTION_COUNT = "achieve/star_section_count";
		public const string ACHIEVE_CHECK_SNS_REWARD = "hq/check_sns_reward";
		public const string MARKETING_DATA = "marketing/marketingdata";
		public const string CSI_DATA = "csi/csidata";
		public const string LANGUAGE = "option/language";
        public const string BGM = "option/bgm";
        public const string SE = "option/se";
		public const string TUT_SEQ = "tut/seq";
	}

	/// <summary>
	/// Holds no fields of its own; every value lives in PlayerPrefs, and the instance is reached
	/// through MonoSingleton.
	/// </summary>
	public class PrefManager : MonoSingleton<PrefManager> 
	{
		public PrefManager()
		{

		}

		/// <summary>
		/// True once any achievement list has been saved, even if that list was empty.
		/// </summary>
		public bool CheckPrefAchieve()
		{
			if (PlayerPrefs.HasKey(PrefKey.ACHIEVE_DATA))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Copies the list into an array inside PrefAchieveData before serializing; a list of 3
		/// infos gives a 3-element m_DataShopInfo.
		/// </summary>
		public void SavePrefAchieve(List<PrefAchieveInfo> achieveInfo)
		{
			PrefAchieveData achieveData = new PrefAchieveData();
			achieveData.m_DataShopInfo = new PrefAchieveInfo[achieveInfo.Count];
			for (int i=0; i<achieveInfo.Count; i++)
			{
				achieveData.m_DataShopInfo[i] = achieveInfo[i];
			}

			CheckResetHaskey(PrefKey.ACHIEVE_DATA);

			string json = LitJson.JsonMapper.ToJson(achieveData);
			PrefSave(PrefKey.ACHIEVE_DATA, json);

			// 해당 퀘스트가 완료되었는지 검사해서
			// 도전과제 아이콘에 Red Dot을 표시해줄것인지 결정, CheckRedDotAchieve 함수
			if (MonoSingleton<WorldManager>.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
			{
				Game game = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
				game.GetGuiManagerGame().m_GuiGameBottom.OnOffCheckRedDot();
			}
		}

		/// <summary>
		/// Appends to the caller's list without clearing it, so loading twice into the same list
		/// duplicates every entry; an absent key leaves the list unchanged.
		/// </summary>
		public void LoadPrefAchieve(ref List<PrefAchieveInfo> listInfo)
		{
			if (PlayerPrefs.HasKey(PrefKey.ACHIEVE_DATA))
			{
				string readInfo = PlayerPrefs.GetString(PrefKey.ACHIEVE_DATA);
				PrefAchieveData readData = prefLoad<PrefAchieveData>(PrefKey.ACHIEVE_DATA, readInfo);

				for (int i = 0; i < readData.m_DataShopInfo.Length; i++)
				{
					listInfo.Add(readData.m_DataShopInfo[i]);
				}
			}
		}

		/// <summary>
		/// Writes the count as a decimal string, not JSON, so LoadPrefAchieveCount can read it back
		/// with long.Parse; an unmapped type only logs an error and saves nothing.
		/// </summary>
		public void SavePrefAchieveCount(long count, ACHIEVE_TYPE type)
		{
			string key = GetAchieveKey(type);
			if (!key.Equals(string.Empty))
			{
				PrefSave(key, count.ToString());

				if (MonoSingleton<WorldManager>.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
				{
					Game game = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
					game.GetGuiManagerGame().m_GuiGameBottom.OnOffCheckRedDot();
				}
			}
			else
			{
				Debug.LogError("SavePrefAcieveCount Error");
			}
		}

		/// <summary>
		/// Returns 0 when nothing is stored for the type's key.
		/// </summary>
		public long LoadPrefAchieveCount(ACHIEVE_TYPE type)
		{
			long count = 0;
			string key = GetAchieveKey(type);
			if (PlayerPrefs.HasKey(key))
			{				
				string strCount = PlayerPrefs.GetString(key);				
				// long.Parse throws if the stored text is not a whole number that fits in a long.
				count = long.Parse( strCount );
			}
			return count;
		}

		/// <summary>
		/// Maps the eight listed achievement types to their keys; any other type gets string.Empty,
		/// which SavePrefAchieveCount treats as an error.
		/// </summary>
		string GetAchieveKey(ACHIEVE_TYPE type)
		{
			string key = string.Empty;
			switch(type)
			{
			case ACHIEVE_TYPE.SECTION_COUNT:
				key = PrefKey.ACHIEVE_SECTION_COUNT;
				break;
			case ACHIEVE_TYPE.CUSTOMER_COUNT:
				key = PrefKey.ACHIEVE_CUSTOMER_COUNT;
				break;
			case ACHIEVE_TYPE.SPACE_COUNT:
				key = PrefKey.ACHIEVE_SPACE_COUNT;
				break;
			case ACHIEVE_TYPE.CASH_COUNT:
				key = PrefKey.ACHIEVE_CASH_COUNT;
				break;
			case ACHIEVE_TYPE.EMPLOYEE_COUNT:
				key = PrefKey.ACHIEVE_EMPLOYEE_COUNT;
				break;
			case ACHIEVE_TYPE.SECTION_UPGRADE_COUNT:
				key = PrefKey.ACHIEVE_SECTION_UPGRADE_COUNT;
				break;
			case ACHIEVE_TYPE.MARKET_COUNT:
				key = PrefKey.ACHIEVE_MARKET_COUNT;
				break;
			case ACHIEVE_TYPE.STAR_SECTION_COUNT:
				key = PrefKey.ACHIEVE_STAR_SECTION_COUNT;
				break;
			}
			return key;
		}

		/// <summary>
		/// Walks the saved achievement list and returns true at the first entry that is not already
		/// complete and whose progress has reached its required number; an empty or unsaved list
		/// returns false.
		/// </summary>
		public bool CheckRedDotAchieve()
		{
			bool isComplete = false;
			List<PrefAchieveInfo> listInfos = new List<PrefAchieveInfo>();
            MonoSingleton<PrefManager>.instance.LoadPrefAchieve(ref listInfos);

            for (int i = 0; i < listInfos.Count; i++)
			{
				AchieveData data = new AchieveData();
				// Fills data with the table row for this achievement; only its
				// achievement_need_num is used below.
				MonoSingleton<WorldManager>.instance.m_DataManager.m_AchieveTable.GetData(listInfos[i].achieveIndex, out data);

				ACHIEVE_TYPE type = MonoSingleton<WorldManager>.instance.m_DataManager.m_AchieveTable.GetAchieveType(listInfos[i].achieveIndex);

				long count = MonoSingleton<PrefManager>.instance.LoadPrefAchieveCount(type);
				long totalNeedValue = MonoSingleton<WorldManager>.instance.m_DataManager.m_AchieveTable.GetTotalNeedValue(listInfos[i].achieveIndex);

				int level = MonoSingleton<WorldManager>.instance.m_DataManager.m_AchieveTable.GetAchiveLevel(listInfos[i].achieveIndex);
				// Above level 1, the total need value is subtracted, so progress counts only from
				// the previous level's threshold: level 2, stored count 150, total need 100 gives
				// 50; level 1 with count 30 stays 30.
				count = ( level <= 1 ) ? count : (count - totalNeedValue);

				// Entries already marked complete always count as not pending, so finished
				// achievements never light the red dot; with count 50 and need 50 the result is
				// true.
				isComplete = ( listInfos[i].isComplete ) ? false : ( count >= data.achievement_need_num );

				// Stops at the first pending achievement, since one is enough to show the dot.
				if( isComplete )
				{
					break;
				}
			}

			return isComplete;
		}

		/// <summary>
		/// True when a marketing list has been saved under its key.
		/// </summary>
		public bool CheckPrefMarketing()
		{
			if(PlayerPrefs.HasKey(PrefKey.MARKETING_DATA))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Copies the list into PrefMarketingData's array and overwrites the entry; unlike the
		/// achievement save, no red-dot refresh follows.
		/// </summary>
		public void SavePrefMarketing(List<PrefMarketingInfo> marketingInfo)
		{
			PrefMarketingData marketingData = new PrefMarketingData();
			marketingData.m_DataMarketingInfos = new PrefMarketingInfo[marketingInfo.Count];
			for (int i=0; i<marketingInfo.Count; i++)
			{
				marketingData.m_DataMarketingInfos[i] = marketingInfo[i];
			}

			string json = LitJson.JsonMapper.ToJson(marketingData);
			PrefSave(PrefKey.MARKETING_DATA, json);
		}

		/// <summary>
		/// Clears the caller's list before refilling it, but only when saved data exists; without a
		/// saved entry the list keeps whatever it held.
		/// </summary>
		public void LoadPrefMarketing(ref List<PrefMarketingInfo> listInfo)
		{
			if(CheckPrefMarketing())
			{
				listInfo.Clear();

				string readInfo = PlayerPrefs.GetString(PrefKey.MARKETING_DATA);
				PrefMarketingData readData = prefLoad<PrefMarketingData>(PrefKey.MARKETING_DATA, readInfo);

				for(int i = 0; i < readData.m_DataMarketingInfos.Length; i++)
				{
					listInfo.Add(readData.m_DataMarketingInfos[i]);
				}
			}
		}

		/// <summary>
		/// Every save in this class goes through this single SetString call, which replaces any
		/// existing value under the key.
		/// </summary>
		public void PrefSave(string saveKey, string saveData)
		{
			PlayerPrefs.SetString(saveKey, saveData);
		}

		/// <summary>
		/// Parses readData into T with LitJson; nothing here catches errors, so malformed text
		/// raises an exception to the caller.
		/// </summary>
		public T prefLoad<T>( string readKey, string readData )
		{
			return LitJson.JsonMapper.ToObject<T>(readData);
		}

		/// <summary>
		/// Serializes the whole GameInit object as one JSON entry, replacing any earlier one.
		/// </summary>
		public void SavePrefGameInit(GameInit gameInit)
		{
			if (PlayerPrefs.HasKey(PrefKey.GAME_INIT))
			{
				PlayerPrefs.DeleteKey(PrefKey.GAME_INIT);
			}
			string json = LitJson.JsonMapper.ToJson(gameInit);
			PrefSave (PrefKey.GAME_INIT,json);
		}

		/// <summary>
		/// With a saved entry, restores money, gold tickets, level and total gained money onto the
		/// player. Without one, it seeds money and gold from the system table and sets level 1. The
		/// two branches pass different flag arguments to the setters, and only the restore branch
		/// sets total gained money.
		/// </summary>
		public void LoadPrefGameInit()
		{
			if(PlayerPrefs.HasKey(PrefKey.GAME_INIT))
			{
				string readInfo = PlayerPrefs.GetString(PrefKey.GAME_INIT);
				GameInit loadGameInit = prefLoad<GameInit>(PrefKey.GAME_INIT, readInfo);

                MonoSingleton<WorldManager>.instance.m_Player.SetTotalMoney(loadGameInit.money, true, false);
                MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket(loadGameInit.goldTicket, false);
                MonoSingleton<WorldManager>.instance.m_Player.SetPlayerLevel(loadGameInit.level, false);
                MonoSingleton<WorldManager>.instance.m_Player.SetTotalGainMoney(loadGameInit.gainMoney);
            }
            else
			{
                MonoSingleton<WorldManager>.instance.m_Player.SetTotalMoney(MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetFitstMoney(), false, true);
                MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket(MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetFirstGold(), true);
                MonoSingleton<WorldManager>.instance.m_Player.SetPlayerLevel(1, true);
            }
        }

		/// <summary>
		/// Serializes the list directly as a JSON array, so LoadPrefFloorShop reads it back as a
		/// List.
		/// </summary>
		public void SavePrefFloorShop(List<PrefFloorShop> prefFloorShop)
		{
			if(PlayerPrefs.HasKey(PrefKey.FLOOR_SHOP))
			{
				PlayerPrefs.DeleteKey(PrefKey.FLOOR_SHOP);
			}

			string json = LitJson.JsonMapper.ToJson(prefFloorShop);
			PrefSave (PrefKey.FLOOR_SHOP,json);
		}

		/// <summary>
		/// Appends each stored shop entry to the caller's list without clearing it first; an absent
		/// key adds nothing.
		/// </summary>
		public void LoadPrefFloorShop(ref List<PrefFloorShop> listFloorShop)
		{
			if(PlayerPrefs.HasKey(PrefKey.FLOOR_SHOP))
			{
				string readInfo = PlayerPrefs.GetString(PrefKey.FLOOR_SHOP);
				List<PrefFloorShop> temp = prefLoad<List<PrefFloorShop>>(PrefKey.FLOOR_SHOP, readInfo);
			
				for(int i = 0; i < temp.Count; i++)
				{
					PrefFloorShop data = new PrefFloorShop();
					data = temp[i];

					listFloorShop.Add(data);
				}
			}
		}

		/// <summary>
		/// Replaces the floor staff entry with the list serialized as a JSON array.
		/// </summary>
		public void SavePrefFloorStaff(List<PrefFloorStaff> prefFloorStaff)
		{
			if(PlayerPrefs.HasKey(PrefKey.FLOOR_STAFF))
			{
				PlayerPrefs.DeleteKey(PrefKey.FLOOR_STAFF);
			}
			string json = LitJson.JsonMapper.ToJson(prefFloorStaff);			
			PrefSave(PrefKey.FLOOR_STAFF,json);
		}

		/// <summary>
		/// Appends stored floor staff entries to the caller's list; the list is not cleared.
		/// </summary>
		public void LoadPrefFloorStaff(ref List<PrefFloorStaff> listFloorStaff)
		{
			if(PlayerPrefs.HasKey(PrefKey.FLOOR_STAFF))
			{
				string readInfo = PlayerPrefs.GetString(PrefKey.FLOOR_STAFF);
				List<PrefFloorStaff> temp = prefLoad<List<PrefFloorStaff>>(PrefKey.FLOOR_STAFF, readInfo);
			
				for(int i = 0; i < temp.Count; i++)
				{
					PrefFloorStaff data = new PrefFloorStaff();
					data = temp[i];

					listFloorStaff.Add(data);
				}
			}
		}

		/// <summary>
		/// Replaces the floor time entry with the list serialized as a JSON array.
		/// </summary>
		public void SavePrefFloorTime(List<PrefFloorTime> prefFloorTime)
		{
			if(PlayerPrefs.HasKey(PrefKey.FLOOR_TIME))
			{
				PlayerPrefs.DeleteKey(PrefKey.FLOOR_TIME);
			}

			string json = LitJson.JsonMapper.ToJson(prefFloorTime);
			PrefSave (PrefKey.FLOOR_TIME,json);
		}

		/// <summary>
		/// Appends stored floor time entries to the caller's list; an absent key leaves it
		/// unchanged.
		/// </summary>
		public void LoadPrefFloorTime(ref List<PrefFloorTime> listFloorTime)
		{
			if(PlayerPrefs.HasKey(PrefKey.FLOOR_TIME))
			{
				string readInfo = PlayerPrefs.GetString(PrefKey.FLOOR_TIME);
				List<PrefFloorTime> temp = prefLoad<List<PrefFloorTime>>(PrefKey.FLOOR_TIME, readInfo);

				for(int i = 0; i < temp.Count; i++)
				{
					PrefFloorTime data = new PrefFloorTime();
					data = temp[i];

					listFloorTime.Add(data);
				}
			}
		}

		/// <summary>
		/// Staff data is saved as PrefStaff records but loaded back as DataStaff objects.
		/// </summary>
		public void SavePrefDataStaff( List<PrefStaff> data )
		{            
			CheckResetHaskey(PrefKey.STAFF_SALES);

			string json = LitJson.JsonMapper.ToJson( data );
			PrefSave(PrefKey.STAFF_SALES, json );
		}

		/// <summary>
		/// Builds one DataStaff from each stored record's codes, time, used flag and active flag,
		/// appending to the caller's list.
		/// </summary>
		public void LoadPrefDataStaff(ref List<DataStaff> data)
		{
			if( PlayerPrefs.HasKey( PrefKey.STAFF_SALES))
			{
				string readInfo = PlayerPrefs.GetString(PrefKey.STAFF_SALES);
				List<PrefStaff> temp = prefLoad<List<PrefStaff>>(PrefKey.STAFF_SALES, readInfo);

				for(int i = 0; i < temp.Count; i++)
				{
					DataStaff dataStaff = new DataStaff( temp[i].staffCodes, temp[i].time, temp[i].isUsed, temp[i].isActive );
					data.Add( dataStaff );
				}
			}
		}

		/// <summary>
		/// Stores full PrefEmployeeData records under the HQ staff key.
		/// </summary>
		public void SavePrefDataHQ( List<PrefEmployeeData> data )
		{
			CheckResetHaskey(PrefKey.STAFF_HQ);

			string json = LitJson.JsonMapper.ToJson( data );
			PrefSave(PrefKey.STAFF_HQ, json );
		}

		/// <summary>
		/// Reads back only each record's employee_numcode, so other fields saved in
		/// PrefEmployeeData are not returned.
		/// </summary>
		public void LoadPrefDataHQ(ref List<int> data)
		{
			if( PlayerPrefs.HasKey( PrefKey.STAFF_HQ))
			{
				string readInfo = PlayerPrefs.GetString(PrefKey.STAFF_HQ);
				List<PrefEmployeeData> temp = prefLoad<List<PrefEmployeeData>>(PrefKey.STAFF_HQ, readInfo);

				for(int i = 0; i < temp.Count; i++)
				{
					data.Add(  temp[i].employee_numcode );
				}
			}
		}

		/// <summary>
		/// Wraps the int in a struct, so the entry is a JSON object rather than a bare number.
		/// </summary>
		public void SavePrefHQStartTime( int startTime )
		{
			PrefHQStartTime data;
			data.m_UpgrageStartTime = startTime;

			CheckResetHaskey( PrefKey.HQ_START_TIME );

			string json = LitJson.JsonMapper.ToJson( data );
			PrefSave(PrefKey.HQ_START_TIME, json );
		}

		/// <summary>
		/// Returns 0 when no start time has been saved.
		/// </summary>
		public int LoadPrefHQStartTime()
		{
			int startTime = 0;
			if( PlayerPrefs.HasKey( PrefKey.HQ_START_TIME))
			{
				PrefHQStartTime temp;
				string readInfo = PlayerPrefs.GetString(PrefKey.HQ_START_TIME);
				temp = prefLoad<PrefHQStartTime>(PrefKey.HQ_START_TIME, readInfo);
				startTime = temp.m_UpgrageStartTime;
			}
			return startTime;
		}

		/// <summary>
		/// Stored as a JSON object holding a single int field.
		/// </summary>
		public void SavePrefIdleStartTime( int startTime )
		{
			PrefIdleStartTime data;
			data.m_IdleStartTime = startTime;

			CheckResetHaskey( PrefKey.IDLE_START_TIME );

			string json = LitJson.JsonMapper.ToJson( data );
			PrefSave(PrefKey.IDLE_START_TIME, json );
		}

		/// <summary>
		/// Defaults to the current Unix time, so with no saved value the idle start reads as now.
		/// </summary>
		public int LoadPrefIdleStartTime()
		{
			int startTime = Util.GetNowUnixTimeInt();
			if( PlayerPrefs.HasKey( PrefKey.IDLE_START_TIME))
			{
				PrefIdleStartTime temp;
				string readInfo = PlayerPrefs.GetString(PrefKey.IDLE_START_TIME);
				temp = prefLoad<PrefIdleStartTime>(PrefKey.IDLE_START_TIME, readInfo);
				startTime = temp.m_IdleStartTime;
			}
			return startTime;
		}

		/// <summary>
		/// Stored as a JSON object holding a single int field.
		/// </summary>
		public void SavePrefLastIdleTime( int lastTime )
		{
			PrefLastIdleTime data;
			data.m_LastIdleTime = lastTime;

			CheckResetHaskey( PrefKey.LAST_IDLE_TIME );

			string json = LitJson.JsonMapper.ToJson( data );
			PrefSave(PrefKey.LAST_IDLE_TIME, json );
		}
		
		/// <summary>
		/// Defaults to the current Unix time when nothing is saved, like LoadPrefIdleStartTime.
		/// </summary>
		public int LoadPrefLastIdleTime()
		{
			int lastTime = Util.GetNowUnixTimeInt();
			if( PlayerPrefs.HasKey( PrefKey.LAST_IDLE_TIME))
			{
				PrefLastIdleTime temp;
				string readInfo = PlayerPrefs.GetString(PrefKey.LAST_IDLE_TIME);
				temp = prefLoad<PrefLastIdleTime>(PrefKey.LAST_IDLE_TIME, readInfo);
				lastTime = temp.m_LastIdleTime;
			}
			return lastTime;
		}

		/// <summary>
		/// The caller's data is changed only when a saved entry exists; then all four reward flags
		/// are copied from it, otherwise the caller's values stay as they were.
		/// </summary>
		public void LoadPrefCheckSnsReward( ref PrefCheckSnsReward data )
		{
			PrefCheckSnsReward tempData;
			tempData.checkRewardFacebook	= true;
			tempData.checkRewardInstagram	= true;
			tempData.checkRewardTwitter		= true;
			tempData.checkRewardRateUs		= true;

			if( PlayerPrefs.HasKey( PrefKey.ACHIEVE_CHECK_SNS_REWARD ) )
			{
				string readInfo = PlayerPrefs.GetString(PrefKey.ACHIEVE_CHECK_SNS_REWARD );
				tempData = prefLoad<PrefCheckSnsReward>(PrefKey.ACHIEVE_CHECK_SNS_REWARD, readInfo);

				data.checkRewardFacebook	= tempData.checkRewardFacebook;
				data.checkRewardInstagram	= tempData.checkRewardInstagram;
				data.checkRewardTwitter		= tempData.checkRewardTwitter;
				data.checkRewardRateUs		= tempData.checkRewardRateUs;
			}
		}

		/// <summary>
		/// Serializes the four reward flags as one JSON object under the SNS reward key.
		/// </summary>
		public void SavePrefCheckSnsReward( PrefCheckSnsReward data )
		{
			PrefCheckSnsReward tempData;
			tempData.checkRewardFacebook	= data.checkRewardFacebook;
			tempData.checkRewardInstagram	= data.checkRewardInstagram;
			tempData.checkRewardTwitter		= data.checkRewardTwitter;
			tempData.checkRewardRateUs		= data.checkRewardRateUs;

			CheckResetHaskey( PrefKey.ACHIEVE_CHECK_SNS_REWARD );

			string json = LitJson.JsonMapper.ToJson( data );
			PrefSave(PrefKey.ACHIEVE_CHECK_SNS_REWARD, json );
		}

		/// <summary>
		/// Stores the CSI number inside a one-field struct.
		/// </summary>
		public void SavePrefCsiData( int csiNum )
		{
			PrefCsiData data;
			data.m_CsiNum = csiNum;

			CheckResetHaskey( PrefKey.CSI_DATA );

			string json = LitJson.JsonMapper.ToJson( data );
			PrefSave(PrefKey.CSI_DATA, json );
		}

		/// <summary>
		/// Returns 0 when no CSI value has been saved.
		/// </summary>
		public int LoadPrefCsiData()
		{
			int csiNum = 0;
			if( PlayerPrefs.HasKey( PrefKey.CSI_DATA))
			{
				PrefCsiData readData;
				string readInfo = PlayerPrefs.GetString(PrefKey.CSI_DATA);
				readData = prefLoad<PrefCsiData>(PrefKey.CSI_DATA, readInfo);
				csiNum = readData.m_CsiNum;
			}
			return csiNum;
		}

        /// <summary>
        /// Stored as a JSON object with one bool field.
        /// </summary>
        public void SavePrefOnOffBGM(bool b_OnOffBGM)
        {
            PrefOnOffBGM data;
            data.b_OnOffBGM = b_OnOffBGM;

            CheckResetHaskey(PrefKey.BGM);

            string json = LitJson.JsonMapper.ToJson(data);
            PrefSave(PrefKey.BGM, json);
        }

        /// <summary>
        /// Background music counts as on (true) until a value has been saved.
        /// </summary>
        public bool LoadPrefOnOffBGM()
        {
            bool isPlay = true;
            if (PlayerPrefs.HasKey(PrefKey.BGM))
            {
                PrefOnOffBGM readData;
                string readInfo = PlayerPrefs.GetString(PrefKey.BGM);
                readData = prefLoad<PrefOnOffBGM>(PrefKey.BGM, readInfo);
                isPlay = readData.b_OnOffBGM;
            }
            return isPlay;
        }

        /// <summary>
        /// Stored as a JSON object with one bool field.
        /// </summary>
        public void SavePrefOnOffSE(bool b_OnOffSE)
        {
            PrefOnOffSE data;
            data.b_OnOffSE = b_OnOffSE;

            CheckResetHaskey(PrefKey.SE);

            string json = LitJson.JsonMapper.ToJson(data);
            PrefSave(PrefKey.SE, json);
        }

        /// <summary>
        /// Sound effects count as on (true) until a value has been saved.
        /// </summary>
        public bool LoadPrefOnOffSE()
        {
            bool isPlay = true;
            if (PlayerPrefs.HasKey(PrefKey.SE))
            {
                PrefOnOffSE readData;
                string readInfo = PlayerPrefs.GetString(PrefKey.SE);
                readData = prefLoad<PrefOnOffSE>(PrefKey.SE, readInfo);
                isPlay = readData.b_OnOffSE;
            }
            return isPlay;
        }

        /// <summary>
        /// Serializes the language choice inside a one-field struct.
        /// </summary>
        public void SavePrefLanguage( LANGUAGE_TYPE languageType )
		{
			PrefLanguage data;
			data.languageType = languageType;

			CheckResetHaskey( PrefKey.LANGUAGE );

			string json = LitJson.JsonMapper.ToJson( data );
			PrefSave(PrefKey.LANGUAGE, json );
		}

		/// <summary>
		/// Returns LANGUAGE_TYPE.MAX when no language has been saved.
		/// </summary>
		public LANGUAGE_TYPE LoadPrefLanguage()
		{
			LANGUAGE_TYPE languageType = LANGUAGE_TYPE.MAX;
			if( PlayerPrefs.HasKey( PrefKey.LANGUAGE ) )
			{
				PrefLanguage readData;
				string readInfo = PlayerPrefs.GetString(PrefKey.LANGUAGE);
				readData = prefLoad<PrefLanguage>(PrefKey.LANGUAGE, readInfo);
				languageType = readData.languageType;
			}
			return languageType;
		}

		/// <summary>
		/// Stores the tutorial sequence number inside a one-field struct.
		/// </summary>
		public void SaveTutSeq(int seqNo)
		{
			PrefTutSeq data;
			data.m_TutSeq = seqNo;

			CheckResetHaskey(PrefKey.TUT_SEQ);

			string json = LitJson.JsonMapper.ToJson(data);
			PrefSave(PrefKey.TUT_SEQ, json);
		}

		/// <summary>
		/// A fresh install with no saved value starts at sequence 1.
		/// </summary>
		public int LoadTutSeq()
		{
			int seqNo = 1;
			if (PlayerPrefs.HasKey(PrefKey.TUT_SEQ))
			{
				PrefTutSeq readData;
				string readInfo = PlayerPrefs.GetString(PrefKey.TUT_SEQ);
				readData = prefLoad<PrefTutSeq>(PrefKey.TUT_SEQ, readInfo);
				seqNo = readData.m_TutSeq;
			}
			return seqNo;
		}

		/// <summary>
		/// Deletes the key if present and always returns true; no caller shown uses the result.
		/// </summary>
		bool CheckResetHaskey( string key )
		{
			if( PlayerPrefs.HasKey( key ) )
			{
				PlayerPrefs.DeleteKey( key );
			}
			return true;
		}
	}
}
