/*
 * Drives one prompt box. The constructor finds its Desc, Ok, Yes and No children, wires their
 * clicks, hides the box, and stores itself in the static Prompt that Show and Choise use. A
 * PromptUI must therefore be constructed before either of them is called.
 */
using System;
using UnityEngine;
/**
 * 提示框
 */
public class PromptUI
{
    private static PromptUI Prompt; //最后创建的提示框

    private UIPlayTween Tween; //控制动画
    private UILabel Desc; //提示信息
    private GameObject Ok; //确定
    private GameObject Yes; //是
    private GameObject No; //否
    private Action<bool> Callback; //选择回调

    /**
	 * 构造
	 * @param ui
	 */

    public PromptUI(Transform ui)
    {
        Prompt = this;
        Tween = ui.GetComponent<UIPlayTween>();
        Desc = ui.Find("Desc").GetComponent<UILabel>();
        Ok = ui.Find("Ok").gameObject;
        Yes = ui.Find("Yes").gameObject;
        No = ui.Find("No").gameObject;

        UIEventListener.Get(Ok).onClick = delegate(GameObject sender) { UIController.Hide(Tween); };
        UIEventListener.Get(Yes).onClick = delegate(GameObject sender) { Choised(true); };
        UIEventListener.Get(No).onClick = delegate(GameObject sender) { Choised(false); };

        UIController.Hide(Tween); //初始关闭
    }

    /**
	 * 提示，只有确定按钮
	 * @param text
	 */
    public static void Show(string text)
    {
        Prompt.Open(text, false);
        // Clears any callback left by an earlier Choise; Ok only hides the box and never calls
        // back.
        Prompt.Callback = null;
    }

    /**
	 * 选择，是与否
	 * @param text
	 * @param callback
	 */
    public static void Choise(string text, Action<bool> callback)
    {
        Prompt.Open(text, true);
        Prompt.Callback = callback;
    }

    private void Open(string text, bool isChoise)
    {
        Desc.text = text;
        Ok.SetActive(!isChoise);
        Yes.SetActive(isChoise);
        No.SetActive(isChoise);
        UIController.Show(Tween);
    }

    //关闭并回调
    private void Choised(bool isChoise)
    {
        // Hides first, then calls back; the callback stays set until the next Show or Choise
        // replaces it.
        UIController.Hide(Tween);
        if (Callback != null)
        {
            Callback(isChoise);
        }
    }
}
