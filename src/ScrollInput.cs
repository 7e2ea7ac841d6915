using UnityEngine;

public class ScrollInput : MonoBehaviour
{
    public ControlCameraGame m_ControlCameraGame;

    public class MouseOrTouch
    {
        public Vector2 pos;				// Current position, independent of pressed state
        public Vector2 lastPos;			// Position of the previous frame
        public Vector2 delta;			// Delta since last update
        public float pressTime = 0f;	// Time of the last press
        public float clickTime = 0f;	// Time of the last full activation (press + release in one spot)
    }
    public MouseOrTouch currentTouch;
    public MouseOrTouch m_Mouse = new MouseOrTouch();

    public Vector2 lastTouchPosition = Vector2.zero;

    public bool isDragging = false;

    public void Init() 
	{
		m_Mouse.pos = Input.mousePosition;
		m_Mouse.lastPos = m_Mouse.pos;
        lastTouchPosition = m_Mouse.pos;

        if (null == m_ControlCameraGame)
        {
            m_ControlCameraGame = GetComponent<ControlCameraGame>();
        }
	}

    /// <summary>
    /// Only the mouse path is polled; touches reach it because Unity maps the first touch to mouse
    /// button 0 by default.
    /// </summary>
    private void Update()
    {
        if (!Application.isPlaying && null == m_ControlCameraGame)
        {
            return;
        }
        ProcessMouse();
    }

    public void ProcessMouse()
    {
        bool startDrag = false;
        bool startPress = false;

        if (Input.GetMouseButtonDown(0))
        {
            startPress = true;
            lastTouchPosition = Input.mousePosition;
            m_Mouse.pos = lastTouchPosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // Delta comes only from held frames, so the press frame never produces a drag.
            startPress = true;
            lastTouchPosition = Input.mousePosition;
            m_Mouse.delta = lastTouchPosition - m_Mouse.pos;
            m_Mouse.pos = lastTouchPosition;
            // Tiny jitters below 0.001 squared are not treated as drags.
            startDrag = m_Mouse.delta.sqrMagnitude > 0.001f;
        }

        if (startPress && startDrag && m_ControlCameraGame != null)
        {
            currentTouch = m_Mouse; 
            m_ControlCameraGame.Drag(currentTouch.delta);
            currentTouch = null;
        }

        bool pressed = Input.GetMouseButtonDown(0);
        bool unpressed = Input.GetMouseButtonUp(0);

        currentTouch = m_Mouse;

        ProcessTouch(pressed, unpressed);
        currentTouch = null;
    }

    public void ProcessTouch(bool pressed, bool unpressed)
    {
        // If the button was just pressed, start a new press
        if (pressed && null != m_ControlCameraGame)
        {
            // Releasing first clears any unfinished press before the new one starts.
            m_ControlCameraGame.Press(false);
            m_ControlCameraGame.Press(true);
        }

        // If the button was just released, end the press
        if (unpressed && m_ControlCameraGame != null) m_ControlCameraGame.Press(false);

    }
}
