/*
 * Scrolls the game camera vertically under drag input and lets it glide on afterwards. Drag moves
 * the local position at once and builds up mMomentum, which Update spends and decays through
 * SpringDampen each frame. Both paths clamp y between m_MinPosY and -1. Init must run first, since
 * it sets myTF, scaleY and scale. Activating this camera turns off the top preview camera.
 */
using UnityEngine;
using System.Collections;

public class ControlCameraGame : ControlCameraBase
{
	public float MOVE_SCALE_Y = 0.12f;
	public float MOVE_STRENGTH = 9f;
	public float MOVE_MOMENT_AMOUNT = 27f;
	public float MOVE_MAGNITUDE = 0.01f;

	/// <summary>
	/// Lower y bound for dragging. It starts equal to the fixed upper bound -1, so the camera
	/// cannot scroll until SetCameraGamePos(int) lowers it.
	/// </summary>
	private float m_MinPosY = -1f;

	private float scaleY; 
	private Camera mCam;
    private Bounds mBounds;
    private bool mDragStarted;

    public Vector2 scale = Vector2.one;
    public bool smoothDragStart = true;
    public float moveAdjustment = 0.01f;

    private Vector2 mMomentum = Vector2.zero;

	public override void Init()
	{
		base.Init();

		myTF = GetComponent<Transform>();

		m_MinPosY = -1f;


		scaleY = myTF.localScale.y; 
		mCam = GetComponent<Camera>();

        // Scales drag speed by screen height; for example, an i_height of 640 doubles 0.01 to
        // 0.02.
        moveAdjustment *= 1280f / i_height;

        // The zero x component means drags move the camera only vertically.
        scale = new Vector2(0f, MOVE_SCALE_Y);
        SetIsActiveCamera(true);
	}

    public override void SetIsActiveCamera(bool b)
    {
        base.SetIsActiveCamera(b);

        if(b)
        {
            Game game = (Game)MonoSingleton<WorldManager>.instance.m_SceneList[SCENE_TYPE.SCENE_GAME];
            if (null != game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_TOP_PREVIEW))
            {
                ControlCameraPreview preview = (ControlCameraPreview)game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_TOP_PREVIEW);
                preview.SetIsActiveCamera(false);
            }
        }
    }

	public void SetCameraGamePos(float yPos)
	{  
	    myTF.position = Vector3.up * yPos;
	}

    public void SetDirCameraGamePos(int index)
    {
        // Keeps the index between 2 and the floor count plus one.
        index = Mathf.Clamp(index, 2, MonoSingleton<WorldManager>.instance.m_Player.GetDataFloorCount() + 1);
        float pos = (Define.SECTION_START_POS + (Define.SECTION_SIZE_Y * index * i_ratioFix)) * -1f;
        // Same formula SetCameraGamePos(int) uses for the scroll bound.
        float yPos = -1f + (1280f + pos - Define.SECTION_SIZE_Y) * scaleY;

        Hashtable param = new Hashtable();

        Vector3 tPos = new Vector3(0, yPos, 0);
        float time = 0.5f;

        param.Add("position", tPos);
        param.Add("time", time);
        param.Add("islocal", true);
        param.Add("looptype", iTween.LoopType.none);
        param.Add("easetype", iTween.EaseType.easeOutCirc);
        // Tweens in local space over 0.5 s. The target is not clamped to m_MinPosY.
        iTween.MoveTo(myTF.gameObject, param);
    }

	public void SetCameraGamePos(int index)
	{
        // Indices of 2 or less leave the bound unchanged.
        if(index <= 2)
        {
            return;
        }

		float pos = (Define.SECTION_START_POS + (Define.SECTION_SIZE_Y * index * i_ratioFix)) * -1f;
		float yPos = -1f + (1280f + pos - Define.SECTION_SIZE_Y) * scaleY;

		m_MinPosY = yPos;
	}

	public float GetMinPosY()
	{
		return m_MinPosY;
	}

    private bool IsMoveCamera()
    {
        if (!m_IsActiveCamera)
            return false;

        if (MonoSingleton<MessageBox>.instance.GetActiveMsgBox())
        {
            return false;
        }

        // Two or more touches block movement.
        if (Input.touchCount >= 2)
        {
            return false;
        }

        return true;
    }

    public void Press(bool isPressed)
    {
        if (!IsMoveCamera())
            return;

        if (isPressed)
        {
            mDragStarted = false;
        }

        // A new press stops any glide in progress.
        if (isPressed) mMomentum = Vector2.zero;
    }

	public void Drag(Vector2 delta)
	{
        if (!IsMoveCamera())
            return;

        // Drops the first drag event after a press so the camera does not jump.
        if (smoothDragStart && !mDragStarted)
        {
            mDragStarted = true;
            return;
        }

        delta *= moveAdjustment;

        Vector3 pos = myTF.localPosition;
        // The negated scale moves the camera against the pointer.
        Vector2 move = Vector2.Scale(delta, -scale);
        pos += (Vector3)move;
        pos.y = Mathf.Clamp(pos.y, m_MinPosY, -1f);
        myTF.localPosition = pos;

        // Lerp(a, a+b, 0.67) equals a + 0.67b, so each drag adds about 0.18 × move with the
        // default amount of 27.
        mMomentum = Vector2.Lerp(mMomentum, mMomentum + move * (0.01f * MOVE_MOMENT_AMOUNT), 0.67f);
	}

	void Update () 
	{	
        if (!IsMoveCamera())
            return;

        // Unscaled time keeps the glide running even when the time scale is zero.
        float delta = Time.unscaledDeltaTime;

        if (mMomentum.magnitude > MOVE_MAGNITUDE)
        {
            Vector3 pos = myTF.localPosition;
            pos += (Vector3)SpringDampen(ref mMomentum, MOVE_STRENGTH, delta);
            pos.y = Mathf.Clamp(pos.y, m_MinPosY, -1f);
            myTF.localPosition = pos;
        }
	}

    public Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
    {
        // Decays velocity by dampeningFactor once per millisecond. Strength 9 gives 0.991, and a
        // 16 ms frame gives 0.991^16 ≈ 0.865. The offset is the integral of that decay,
        // (0.865−1)/ln 0.991 ≈ 14.9, times 0.06 ≈ 0.89 × velocity.
        if (deltaTime > 1f) deltaTime = 1f;
        float dampeningFactor = 1f - strength * 0.001f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float totalDampening = Mathf.Pow(dampeningFactor, ms);
        Vector2 offset = velocity * ((totalDampening - 1f) / Mathf.Log(dampeningFactor));
        velocity = velocity * totalDampening;
        return offset * 0.06f;
    }
}
