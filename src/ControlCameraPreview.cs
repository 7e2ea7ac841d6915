/*
 * Top preview camera that starts hidden. On Init it scales its y position by i_ratioFix, and
 * toggling it shows or hides its GameObject.
 */
using UnityEngine;

public class ControlCameraPreview : ControlCameraBase
{   
    private UIViewport m_UIViewport;

    public override void Init()
    {
        base.Init();

        myTF = GetComponent<Transform>();
        m_UIViewport = GetComponent<UIViewport>();

        // Also resets x and z to zero.
        myTF.localPosition = new Vector3(0f, myTF.localPosition.y * i_ratioFix, 0f);


        SetIsActiveCamera(false);
    }

    public override void SetIsActiveCamera(bool b)
    {
        base.SetIsActiveCamera(b);

        // myTF is null before Init, so earlier calls only update the base state.
        if (null != myTF)
        {
            myTF.gameObject.SetActive(b);
        }
    }

    public void InitUIViewport(Transform[] previewObject)
    {
        // Any other array length leaves the viewport unchanged.
        if (previewObject.Length == 2)
        {
            m_UIViewport.topLeft = previewObject[0];
            m_UIViewport.bottomRight = previewObject[1];
        }
    }
}
