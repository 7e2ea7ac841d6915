using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for scene scripts. Back-button actions sit in a stack that is created on the first push.
/// </summary>
public class SceneSuper : MonoBehaviour
{
    protected Stack<UIEventListener.VoidDelegate> m_StackBackFunc;          // 백버튼 사용시 기능 정의를 위한 스택

    public virtual void InitScene() { }
    public virtual void RestoreScene() { }

    //
    //Function Name : PushBackFunc
    //Class Name : SceneSuper
    //Return : void
    //Arguments : UIEventListener.VoidDelegate func
    //Brief Setting : 기능 함수를 스택에 저장하는 기능 / 기본 null
    //
    public virtual void PushBackFunc(UIEventListener.VoidDelegate func = null)
    {
        if (null == m_StackBackFunc)
        {
            m_StackBackFunc = new System.Collections.Generic.Stack<UIEventListener.VoidDelegate>();
        }

        // A delegate already in the stack is not pushed again. The default null counts too, so at
        // most one null entry is held.
        if (false == m_StackBackFunc.Contains(func))
        {
            m_StackBackFunc.Push(func);
        }
    }

    //
    //Function Name : PopBackFunc
    //Class Name : SceneSuper
    //Return : void
    //Arguments : void
    //Brief Setting : 스택에 저장된 기능 함수를 삭제하는 기능
    //
    public virtual void PopBackFunc()
    {
        // Popping an empty stack, or one that was released, does nothing.
        if (null != m_StackBackFunc && 0 < m_StackBackFunc.Count)
        {
            m_StackBackFunc.Pop();
        }
    }

    //
    //Function Name : ReleaseBackFunc
    //Class Name : SceneSuper
    //Return : void
    //Arguments : void
    //Brief Setting : 스택 및 기능 함수 리소스 해제
    //
    public virtual void ReleaseBackFunc()
    {
        if (null != m_StackBackFunc)
        {
            m_StackBackFunc.Clear();
            // After release, the next PushBackFunc creates a new empty stack.
            m_StackBackFunc = null;
        }
    }

    //
    //Function Name : InputAndroidEscape
    //Class Name : SceneSuper
    //Return : void
    //Arguments : void
    //Brief Setting : 백버튼 사용시 호출
    //
    public virtual void InputAndroidEscape()
    {
    }
}
