using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton that owns one persistent overlay (camera plus full-screen sprite) and plays the out/in
/// transition between screens; each Start call returns the seconds the caller should wait.
/// </summary>
public class ScreenOut : MonoSingleton<ScreenOut> {

	const float BASE_PLAY_TIME = 0.25f;				// 플레이 시간 0.25초
	const float BASE_DELAY_TIME = 0.25f;				// 딜레이 시간 0.25초
	const float CURTAIN_DELAY_TIME = 0.2f;				// 커튼 딜레이 시간 0.2초
	const float BASE_SLIDE_TIME = 1;				// 슬라이드 시간 1초
	const float FADE_ALPHA_MIN = 0;					// 투명시 알파값
	const float FADE_ALPHA_MAX = 1;					// 최대시 알파값

	// 루트 오브젝트
	Transform m_screenOut;
	// 화면 효과용 오브젝트
	Transform m_panel;
	// 카메라
	Camera m_camera;
	UISprite m_screenSprite;
	TweenAlpha m_screenTweenAlpha;
	// 화면 효과 지속 시간
	float m_playTime;
	// 화면 효과 타입
	SCREEN_OUT_TYPE m_screenType = SCREEN_OUT_TYPE.SCREEN_NONE;

	bool m_isActiveCamera;
	GameObject m_pObjectFade;

	public override void Init() {
		m_pObjectFade = null;
		// 루트가 없으면
		if (m_screenOut == null) {
			// 루트가 있으면
			if (GameObject.Find("ScreenOut Root") != null) {
				// 루트를 삭제
				Destroy(GameObject.Find("ScreenOut Root"));
			}
			// Any root left from an earlier Init is destroyed first so only one overlay exists
			// after a reload.
			m_screenOut = Util.CreateObject("[Prefabs]/[Gui]/ScreenOut", null, Vector3.zero).transform;
			// Parked far from the origin so the overlay's own camera renders it without it showing
			// in the game cameras.
			m_screenOut.localPosition = Vector3.one * 5000;
			m_screenOut.localScale = Vector3.one;

			m_screenOut.name = "ScreenOut Root";
			m_panel = m_screenOut.Find("UI_S99_Panel").transform;
			m_camera = m_screenOut.GetComponentInChildren(typeof(Camera)) as Camera;

			m_screenSprite = m_panel.Find("Screen").GetComponent<UISprite>();
			// The tween is added here and left disabled; SetTweenAlpha configures and starts it
			// for each fade.
			m_screenTweenAlpha = m_screenSprite.gameObject.AddComponent<TweenAlpha>();
			m_screenTweenAlpha.enabled = false;
			m_screenTweenAlpha.ignoreTimeScale = false;
			DontDestroyOnLoad(m_screenOut.gameObject);
		}
	}

	/*
	 * 화면 나가기 
	 */
	// 시간은 자동으로 계산할 경우 쓰인다. 직접계산을 원할 경우 사용
	public float StartScreenOut(SCREEN_OUT_TYPE type) {
		// 카메라가 활성화 되어있으면
		if (m_isActiveCamera) {
			// A transition is already running, so this call is ignored and reports zero wait time.
			return 0;
		}
		SetActive(true);
		m_isActiveCamera = true;
		return ScreenOutType(type);
	}


	// 시간은 자동으로 계산할 경우 쓰인다. 직접계산을 원할 경우 사용
	public float StartScreenIn() {
		SetActive(true);
		// Plays the "in" half for whatever type the last out used or SetScreenType set.
		return ScreenInType(m_screenType);
	}

	/*  화면 종류 설정 */
	public void SetScreenType(SCREEN_OUT_TYPE type) {
		// 화면 종류 설정
		m_screenType = type;
	}

	/*
	 * 화면 나가기 
	 */
	// type : 화면 종류 , playTime : 재생 시간 입력
	public float StartScreenOut(SCREEN_OUT_TYPE type, float playTime) {
		// 카메라가 활성화 되어있으면
		if (m_isActiveCamera) {
			return 0;
		}
		SetActive(true);
		m_isActiveCamera = true;
		return ScreenOutType(type, playTime);
	}

	/*
	 * 화면 들어가기
	 */
	// 시간은 자동으로 계산할 경우 쓰인다. 직접계산을 원할 경우 사용
	public float StartScreenIn(float playTime) {
		SetActive(true);
		return ScreenInType(m_screenType, playTime);
	}

	///////////////////////////////////////////////////////////////////////////////

	/*
	 * 화면 나가기 완료 콜백
	 */
	void ScreenOutCompleteCB() {

	}

	/*
	 * 화면 들어오기 완료 콜백
	 */
	void ScreenInCompleteCB() {
		// Clearing the flag before SetActive(false) lets the camera actually be switched off,
		// since SetActive skips the camera while the flag is set.
		m_isActiveCamera = false;
		SetActive(false);

		if(m_pObjectFade)
		{
			// The curtain object is owned here once set and is destroyed when the in transition
			// ends.
			Destroy(m_pObjectFade);
			m_pObjectFade = null;
		}
	}

	/*
	 * 보이게
	 */
	void SetActive(bool isSwitch) {
		// 카메라가 활성화 되어있지 않았으면
		if (!m_isActiveCamera) {
			// 카메라 오브젝트 세팅
			m_camera.gameObject.SetActive(isSwitch);
		}
		// The sprite is toggled regardless of the flag; only the camera is guarded.
		m_screenSprite.gameObject.SetActive(isSwitch);
	}

	/*
	 * 카메라 활성화 여부
	 */
	public void SetCameraActive(bool isSwitch) {
		// 카메라가 활성화 되어있지 않았으면
		if (!m_isActiveCamera) {
			// 카메라 활성화
			m_camera.gameObject.SetActive(isSwitch);
		}
	}
	//////////////////////////////////////////////////////////////////////////////////

	/*
	 * 화면 나가기 - 타입 별 세팅
	 */
	float ScreenOutType(SCREEN_OUT_TYPE type, float fTime = -1f) {
		// 타입 설정
		m_screenType = type;
		// 타입이 
		switch (m_screenType) {
			// 없으면
			case SCREEN_OUT_TYPE.SCREEN_NONE:
				// 화면 나가기
				m_playTime = 0;
				// 화면을 안보이게
				ScreenNonOut();
				break;
			// 페이드아웃 검은색
			case SCREEN_OUT_TYPE.SCREEN_BALCK_OUT:
				// 페이드 아웃 시간 시설
				m_playTime = (fTime > 0) ? fTime : BASE_PLAY_TIME;
				ScreenFadeOut(Color.black);
				break;
			// 페이드아웃 하얀색
			case SCREEN_OUT_TYPE.SCREEN_WHITE_OUT:
				// 페이드 아웃 시간 시설
				m_playTime = (fTime > 0) ? fTime : BASE_PLAY_TIME;
				ScreenFadeOut(Color.white);
				break;
			case SCREEN_OUT_TYPE.SCREEN_BLACK_SLIDE_LEFT:
				// 페이드 아웃 시간 시설
				m_playTime = (fTime > 0) ? fTime : BASE_SLIDE_TIME;
				ScreenSlideLeftOut(Color.black);
				break;
			case SCREEN_OUT_TYPE.SCREEN_WHITE_SLIDE_LEFT:
				// 페이드 아웃 시간 시설
				m_playTime = (fTime > 0) ? fTime : BASE_SLIDE_TIME;
				ScreenSlideLeftOut(Color.white);
				break;
			case SCREEN_OUT_TYPE.SCREEN_CURTAIN:
				// Curtain, load-image and light-title hide the sprite and rely on m_pObjectFade or
				// a fixed wait instead; m_pObjectFade must be set before a curtain transition.
				m_screenSprite.gameObject.SetActive(false);
				// 애니메이션 시간에 딜레이 시간을 더해준다.
				if (fTime < 0) {
					// Auto time is the clip length plus the delay, e.g. a 1 s clip gives 1.2 s.
					m_playTime = m_pObjectFade.GetComponent<Animation> ()[m_pObjectFade.name + "_close"].length + CURTAIN_DELAY_TIME;
				} else {
					float animlen = m_playTime = m_pObjectFade.GetComponent<Animation> ()[m_pObjectFade.name + "_close"].length;
					// The clip is sped up so it ends CURTAIN_DELAY_TIME before fTime: with a 1 s
					// clip and fTime 0.7, speed is 1 / (0.7 - 0.2) = 2, so the clip plays over
					// 0.5 s; with fTime 1.2 it runs at speed 1.
					m_pObjectFade.GetComponent<Animation> ()[m_pObjectFade.name + "_close"].speed = (animlen) / (fTime-CURTAIN_DELAY_TIME);
					m_playTime = fTime;
				}

				m_pObjectFade.GetComponent < Animation > ().Play (m_pObjectFade.name + "_close");
				break;
			case SCREEN_OUT_TYPE.SCREEN_LOADIMAGE:
				m_screenSprite.gameObject.SetActive (false);

				int c = UnityEngine.Random.Range (0, 5);
				if(c == 0)
				{
				}

				// A near-zero time makes the caller wait only about one frame.
				m_playTime = 0.001f;
				break;

			case SCREEN_OUT_TYPE.SCREEN_LIGHTTITLE:
				m_screenSprite.gameObject.SetActive (false);

				m_playTime = 1.5f;
				break;
			default:
				m_playTime = 0;
				break;
		}
		// 시간을 리턴
		return m_playTime;
	}


	float ScreenInType(SCREEN_OUT_TYPE type, float fTime = -1f) {
		// 타입
		switch (m_screenType) {
			case SCREEN_OUT_TYPE.SCREEN_NONE:
				m_playTime = 0;
				ScreenNonIn();
				break;
			case SCREEN_OUT_TYPE.SCREEN_BALCK_OUT:
			case SCREEN_OUT_TYPE.SCREEN_WHITE_OUT:
				m_playTime = (fTime > 0) ? fTime : BASE_PLAY_TIME;
				ScreenFadeIn();
				break;
			case SCREEN_OUT_TYPE.SCREEN_BLACK_SLIDE_LEFT:
			case SCREEN_OUT_TYPE.SCREEN_WHITE_SLIDE_LEFT:
				// 서서히 아웃했다가 시간  아웃되면 화면 꺼짐
				m_playTime = BASE_PLAY_TIME;
				// 서서히 아웃
				ScreenSlideLeftIn();
				break;
			case SCREEN_OUT_TYPE.SCREEN_CURTAIN:
				if (fTime < 0) {
					m_playTime = m_pObjectFade.GetComponent<Animation> ()[m_pObjectFade.name + "_open"].length + CURTAIN_DELAY_TIME;
				} else {
					float animlen = m_playTime = m_pObjectFade.GetComponent<Animation> ()[m_pObjectFade.name + "_open"].length;
					m_pObjectFade.GetComponent<Animation> ()[m_pObjectFade.name + "_open"].speed = (animlen) / (fTime-CURTAIN_DELAY_TIME);
					m_playTime = fTime;
				}
				m_pObjectFade.GetComponent < Animation > ().Play (m_pObjectFade.name + "_open");

				// Restarting cancels any pending cleanup so the overlay is hidden only after the
				// newest wait.
				StopCoroutine ("OnDeleteFade");
				StartCoroutine ("OnDeleteFade", m_playTime);
				break;
			case SCREEN_OUT_TYPE.SCREEN_LOADIMAGE:
				m_playTime = 0.001f;

				StopCoroutine ("OnDeleteFade");
				StartCoroutine ("OnDeleteFade", m_playTime);
				break;
			case SCREEN_OUT_TYPE.SCREEN_LIGHTTITLE:
				m_playTime = 1f;

				StopCoroutine ("OnDeleteFade");
				StartCoroutine ("OnDeleteFade", m_playTime);
				break;
			default:
				ScreenInCompleteCB ();
				break;
		}
		// Reset so a later StartScreenIn without a new out takes the SCREEN_NONE path.
		m_screenType = SCREEN_OUT_TYPE.SCREEN_NONE;
		// 시간을 보내
		return m_playTime;
	}

	IEnumerator OnDeleteFade(float fTime)
	{
		yield return new WaitForSeconds (fTime);
		ScreenInCompleteCB ();
	}

	//////////////////////////////////////////////////////////////////////////////////

	/*
	 * 화면 안보이게
	 */
	void ScreenNonOut() {
		// 스크린 sprite 위치 초기화
		m_screenSprite.transform.localPosition = Vector3.zero;
		// Fully transparent colour so nothing covers the screen.
		m_screenSprite.color = Vector4.zero;
		ScreenOutCompleteCB();
	}

	/*
	 * 화면이 보이게 
	 */
	void ScreenNonIn() {
		// 스크린 sprite 위치 초기화
		m_screenSprite.transform.localPosition = Vector3.zero;
		m_screenSprite.color = Vector4.zero;
		ScreenInCompleteCB();
	}

	/*
	 * 페이드 아웃
	 */
	void ScreenFadeOut(Color color) {
		// 스크린 sprite 위치 초기화
		m_screenSprite.transform.localPosition = Vector3.zero;
		// Sprite colour is set before the tween, and the tween then overrides its alpha.
		SetTweenAlpha(color, FADE_ALPHA_MAX, FADE_ALPHA_MIN, m_playTime, 0, ScreenOutCompleteCB);
	}

	/*
	 * 페이드 인
	 */
	void ScreenFadeIn() {
		// 스크린 위치 초기화
		m_screenSprite.transform.localPosition = Vector3.zero;
		// Keeps the out colour and starts after BASE_DELAY_TIME, so the total visible time is
		// m_playTime plus 0.25 s.
		SetTweenAlpha(m_screenSprite.color, FADE_ALPHA_MIN, FADE_ALPHA_MAX, m_playTime, BASE_DELAY_TIME, ScreenInCompleteCB);
	}

	/*
	 * 설정
	 */
	void SetTweenAlpha(Color color, float to, float from, float duration, float delay, EventDelegate.Callback cb) {
		m_screenSprite.color = color; 
		m_screenTweenAlpha.to = to;
		m_screenTweenAlpha.from = from;
		// 재생 시간
		m_screenTweenAlpha.duration = duration;
		m_screenTweenAlpha.delay = delay;
		// Clearing first stops callbacks from an earlier fade firing at the end of this one.
		m_screenTweenAlpha.onFinished.Clear();
		if (cb != null) {
			m_screenTweenAlpha.SetOnFinished(cb);
		}
		// Rewinds so a tween that already finished plays again from the start.
		m_screenTweenAlpha.ResetToBeginning();
		m_screenTweenAlpha.PlayForward();
	}

	/*
	 * 슬라이드 화면 나가기
	 */
	void ScreenSlideLeftOut(Color color) {
		m_screenSprite.color = color;
		// Starts one sprite width to the right and slides to centre over BASE_SLIDE_TIME.
		m_screenSprite.transform.localPosition = Vector3.right * m_screenSprite.width;
		TweenPosition.Begin(m_screenSprite.gameObject, BASE_SLIDE_TIME, Vector3.zero);
	}

	void ScreenSlideLeftIn() {
		m_screenSprite.transform.localPosition = Vector3.zero;
		// Slides from centre off to the left, then ScreenInCompleteCB hides the overlay.
		TweenPosition.Begin(m_screenSprite.gameObject, BASE_SLIDE_TIME, Vector3.left * m_screenSprite.width, 0, ScreenInCompleteCB);
	}

	///////////////////////////////////////////////////////////////////////////////////
	// should do any final clean-up when the object is destroyed
	void OnDestroy()
	{
		m_pObjectFade = null;
		m_screenOut = null;
		m_panel = null;
		m_camera = null;
		m_screenSprite = null;
	}
}
