/*
 * Builds one key-to-text dictionary per language from a series of CSV string tables and answers
 * text lookups in the selected language. InitStr loads each table in turn, merging its entries
 * into the per-language dictionaries. It then restores the saved language or derives one from the
 * system language. GetString reads only the dictionary at the current language's index, so tables
 * must be loaded and a language set before lookups. Language changes are saved through
 * PrefManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PrefData;

public class Str : MonoSingleton<Str> {

	public TextSectionTable m_TextTable;						// 멀티랭귀지 텍스트
	/// <summary>
	/// Indexed by the integer value of LANGUAGE_TYPE, with one dictionary for each value below MAX.
	/// </summary>
	public List<Dictionary<string, string>> strList = new List<Dictionary<string, string>>();	// 스트링 목록 딕셔너리
	private LANGUAGE_TYPE curLanguageType;						// 현재 언어 타입

	/*
	 * 스트링 초기화
	 */
	public void InitStr() {
		// 스트링 목록 딕셔너리 초기화
		strList.Clear ();

		// Order matters: when two tables share a key, the earlier file's text is kept and the
		// later one is logged and skipped.
		LoadStringData ("[Csv]/t_str_achievement_descript.csv");
		LoadStringData ("[Csv]/t_str_achievement_name.csv");
		LoadStringData ("[Csv]/t_str_department.csv");
		LoadStringData ("[Csv]/t_str_duty_name.csv");
		LoadStringData ("[Csv]/t_str_duty_descript.csv");
		LoadStringData ("[Csv]/t_str_employee_duty.csv");
		LoadStringData ("[Csv]/t_str_employee_firstname.csv");
		LoadStringData ("[Csv]/t_str_employee_lastname.csv");
		LoadStringData ("[Csv]/t_str_marketing_descript.csv");
		LoadStringData ("[Csv]/t_str_marketing_name.csv");
		LoadStringData ("[Csv]/t_str_sctdes.csv");
		LoadStringData ("[Csv]/t_str_sctname.csv");
		LoadStringData ("[Csv]/t_str_store.csv");
		LoadStringData ("[Csv]/t_str_system_0_System.csv");
		LoadStringData ("[Csv]/t_str_system_1_HQ.csv");
		LoadStringData ("[Csv]/t_str_system_2_Section.csv");
		LoadStringData ("[Csv]/t_str_system_3_Staff.csv");
		LoadStringData ("[Csv]/t_str_system_4_Guest.csv");
		LoadStringData ("[Csv]/t_str_system_5_Reward.csv");
		LoadStringData ("[Csv]/t_str_system_6_Marketing.csv");
		LoadStringData ("[Csv]/t_str_system_7_Shop.csv");
		LoadStringData ("[Csv]/t_str_system_8_Setting.csv");
		LoadStringData ("[Csv]/t_str_system_9_Tutorial.csv");
		LoadStringData ("[Csv]/t_str_system_10_Tip.csv");

		// At this point m_TextTable holds only the last loaded table, since each LoadStringData
		// call replaced it.
		m_TextTable.Clear ();
		// 오브젝트 파괴 막도록
		DontDestroyOnLoad(gameObject);

		// 언어 타입으로 로드
		LoadLanguageType ();
		// A loaded value of MAX is treated as no usable language, so the choice falls back to the
		// system language name.
		if (curLanguageType == LANGUAGE_TYPE.MAX) {
			SetLanguageType (Application.systemLanguage.ToString ());
		}
	}

	private void LoadStringData (string fileName) {
		// 언어 문자열 초기화
		m_TextTable = new TextSectionTable(fileName);
		// 문자열 이닛 추가
		InitAddStringList ();
	}

	/*
	 * 언어 타입 로드
	 */
	private void LoadLanguageType () {
		curLanguageType = MonoSingleton<PrefData.PrefManager>.instance.LoadPrefLanguage ();
	}

	/*
	 * 스트링 얻기
	 */
	public string Get(string idStr) {
		return MonoSingleton<Str>.instance.GetString(idStr);
	}

	/*
	 * 언어 타입 얻기
	 */
	public LANGUAGE_TYPE GetLanguageType() {
		return curLanguageType;
	}

	
	/*
	 * 문자열 얻기
	 */
	public string GetString(string idStr) {
		//현제 언어에 버전 문자열을 받아옴
		Dictionary<string, string> dic = strList [(int)curLanguageType];
		// 예외처리
		if (dic.Count == 0) {
			// Marker prefixes keep failures visible on screen: "---" when the language's
			// dictionary is empty, "##" when only this key is missing.
			return "---" + idStr;
		}

		string str;
		if (!dic.TryGetValue (idStr, out str)) {
			return "##" + idStr;
		}

		return dic[idStr];
	}

	/*
	 * 스트링 리스트 초기화
	 */
	public void InitAddStringList() {
		// Called once per table; it merges the table's keys into the existing dictionaries instead
		// of replacing them.
		Dictionary<string, TextData> tempS = m_TextTable.GetTextData ();
	
		// 진짜 다국어
		for (int i = 0; i < (int)LANGUAGE_TYPE.MAX; i++) {
			//스트링생성
			Dictionary<string, string> t = new Dictionary<string, string>();
			// 목록에 번역 문자열 생성
			if(strList.Count > i && strList[i] != null) {
				// Reusing the stored dictionary is what lets later tables add to earlier ones.
				t = strList[i];
			}

			foreach(var kv in tempS) {
				if(t.ContainsKey(kv.Key)) {
					//중복
					Debug.LogError ("InitAddStringList Contains= " + kv.Key);
					continue;
				}

				// 영어
				if (i == (int)LANGUAGE_TYPE.ENGLISH) {
					t.Add (kv.Key, kv.Value.eng);
				} else if(i == (int)LANGUAGE_TYPE.KOREAN) {
					t.Add (kv.Key, kv.Value.kor);
				} else if(i == (int)LANGUAGE_TYPE.JAPAN) {
					t.Add (kv.Key, kv.Value.ja);
				} else if(i == (int)LANGUAGE_TYPE.CHINA01) {
					t.Add (kv.Key, kv.Value.tw);
				} else if(i == (int)LANGUAGE_TYPE.CHINA02) {
					t.Add (kv.Key, kv.Value.zh);
				} else if(i == (int)LANGUAGE_TYPE.FRANCE) {
					t.Add (kv.Key, kv.Value.fr);
				} else if(i == (int)LANGUAGE_TYPE.GERMANY) {
					t.Add (kv.Key, kv.Value.de);
				} else if(i == (int)LANGUAGE_TYPE.RUSSIA) {
					t.Add (kv.Key, kv.Value.ru);
				} else if(i == (int)LANGUAGE_TYPE.PORTUGAL) {
					t.Add (kv.Key, kv.Value.pt);
				} else if(i == (int)LANGUAGE_TYPE.SPAIN) {
					t.Add (kv.Key, kv.Value.es);
				} else if(i == (int)LANGUAGE_TYPE.ITALY) {
					t.Add (kv.Key, kv.Value.it);
				}	
			}

			// On the first call the list grows by one per iteration until it reaches MAX; on later
			// calls strList[i] is reassigned the same dictionary it already held.
			if (strList.Count < (int)LANGUAGE_TYPE.MAX) {
				strList.Add (t);
			} else {
				strList [i] = t;
			}
		}
	}





	/*
	 * 언어 타입 설정
	 */
	// sl: 언어 문자열
	public void SetLanguageType(string sl) {
		
		// The strings match the names of Application.systemLanguage values; any other name selects
		// ENGLISH, and the result is saved.
		switch (sl) {
		case "Korean":
			curLanguageType = LANGUAGE_TYPE.KOREAN;
			break;

		case "English":
			curLanguageType = LANGUAGE_TYPE.ENGLISH;
			break;

		case "Japanese":
			curLanguageType = LANGUAGE_TYPE.JAPAN;
			break;

		case "ChineseTraditional":
			curLanguageType = LANGUAGE_TYPE.CHINA01;
			break;
		case "ChineseSimplified":
			curLanguageType = LANGUAGE_TYPE.CHINA02;
			break;
		case "French":
			curLanguageType = LANGUAGE_TYPE.FRANCE;
			break;

		case "German":
			curLanguageType = LANGUAGE_TYPE.GERMANY;
			break;

		case "Russian":
			curLanguageType = LANGUAGE_TYPE.RUSSIA;
			break;

		case "Portuguese":
			curLanguageType = LANGUAGE_TYPE.PORTUGAL;
			break;

		case "Spanish":
			curLanguageType = LANGUAGE_TYPE.SPAIN;
			break;

		case "Italian":
			curLanguageType = LANGUAGE_TYPE.ITALY;
			break;

		default:
			curLanguageType = LANGUAGE_TYPE.ENGLISH;
			break;
		}

		
		MonoSingleton<PrefData.PrefManager>.instance.SavePrefLanguage(curLanguageType);
	}

	public void SetLanguageType(LANGUAGE_TYPE lt) {
		
		curLanguageType = lt;

		MonoSingleton<PrefData.PrefManager>.instance.SavePrefLanguage(curLanguageType);
	}
}
