/*
 * Drives the settings panel. Its constructor wires the background, the on/off sprites for music,
 * sound and shadows, and the language popup, then applies the saved settings. Each toggle writes
 * its flag into Data.UsersInfo at once and swaps which sprite looks active, but the data is saved
 * only when the panel closes or a language change is confirmed. Picking a different language asks
 * for confirmation and then reloads the Load scene.
 */
using UnityEngine;

/**
 * 设置界面
 */
public class OptionUI
{
    private Transform UI; //UI
    private UIPlayTween Tween; //控制动画

    private GameObject Sound_On; //音效开
    private GameObject Sound_Off; //音效关
    private GameObject BGM_On; //背景开
    private GameObject BGM_Off; //背景关
    private GameObject Shadow_On; //阴影开
    private GameObject Shadow_Off; //阴影关
    private UIPopupList popupList; //语言下拉列表
    private UISprite LanguageIcon; //语言图标
    /// <summary>
    /// Holds the language picked in the popup between LanguageChange and the confirmation in
    /// NoticeResetGame.
    /// </summary>
    private Internation.Language LanguageTemp; //语言选项临时值

    /**
 * 构造
 * @param ui
 */

    public OptionUI(Transform ui)
    {
        UI = ui;
        Tween = UI.GetComponent<UIPlayTween>();
        GameObject Bg = UI.Find("Bg").gameObject; //背景
        BGM_On = UI.Find("BGM/On").gameObject; //背景开
        BGM_Off = UI.Find("BGM/Off").gameObject; //背景关
        Sound_On = UI.Find("Sound/On").gameObject; //音效开
        Sound_Off = UI.Find("Sound/Off").gameObject; //音效关
        Shadow_On = UI.Find("Shadow/On").gameObject; //阴影开
        Shadow_Off = UI.Find("Shadow/Off").gameObject; //阴影关

        //空白处关闭
        UIEventListener.Get(Bg).onClick = delegate(GameObject sender)
        {
            // Clicking the background closes the panel, which also saves the data.
            Switch(false);
        };

        //背景开
        UIEventListener.Get(BGM_On).onClick = delegate(GameObject sender)
        {
            SwitchBGM(true);
        };

        //背景关
        UIEventListener.Get(BGM_Off).onClick = delegate(GameObject sender)
        {
            SwitchBGM(false);
        };

        //音效开
        UIEventListener.Get(Sound_On).onClick = delegate(GameObject sender)
        {
            SwitchSound(true);
        };

        //音效关
        UIEventListener.Get(Sound_Off).onClick = delegate(GameObject sender)
        {
            SwitchSound(false);
        };

        //阴影开
        UIEventListener.Get(Shadow_On).onClick = delegate(GameObject sender)
        {
            SwitchShadow(true);
        };

        //阴影关
        UIEventListener.Get(Shadow_Off).onClick = delegate(GameObject sender)
        {
            SwitchShadow(false);
        };

        //下拉列表初始化
        popupList = UI.Find("Language/Option").GetComponent<UIPopupList>();
        // The popup's value is set before LanguageChange is registered, so this initial assignment
        // cannot raise a reset prompt.
        popupList.value = Internation.GetLanguage();
        //回调函数
        EventDelegate.Add(popupList.onChange, LanguageChange);
        //选中语言图标
        LanguageTemp = (Internation.Language) Data.UsersInfo.Language;
        LanguageIcon = UI.Find("Language/Option/Icon").GetComponent<UISprite>();
        // The sprite name is Lan_ followed by the enum member's name. It reflects the saved
        // language, not later popup picks.
        LanguageIcon.spriteName = "Lan_" + LanguageTemp;

        //进入游戏后初始化开关状态
        SwitchBGM(Data.UsersInfo.BGM);
        // Applying the saved values runs the same handlers as a click, so each one also rewrites
        // its flag and plays the button sound.
        SwitchSound(Data.UsersInfo.Sound);
        SwitchShadow(Data.UsersInfo.Shadow);
    }

    /**
     * 语言切换
     */
    public void LanguageChange()
    {
        LanguageTemp = Internation.GetLanguage(popupList.value); //转换语言
        //是否与当前游戏语言一致
        if (LanguageTemp != Internation.LocalLanguage)
        {
            // Picking the language already in use shows no prompt; otherwise the reset happens
            // only if the player confirms.
            PromptUI.Choise(Internation.GetProperty("NoticeResetGame"), NoticeResetGame);
        }
    }

    /**
     * 语言重设提示
     * @param isReset
     */
    public void NoticeResetGame(bool isReset)
    {
        if (isReset)
        {
            Data.UsersInfo.Language = (int) LanguageTemp;
            // The choice is saved before the Load scene reloads, so the new language is on file
            // when that scene starts.
            Data.SaveData();
            Internation.LoadLanguage();
            Application.LoadLevel("Load");
        }
    }

    /**
     * 背景开关控制
     * @param isSwitch
     */
    public void SwitchBGM(bool isSwitch)
    {
        Data.UsersInfo.BGM = isSwitch; //写入设置
        //开关状态
        if (isSwitch)
        {
            BGM_On.GetComponent<UISprite>().alpha = 1;
            // The inactive sprite is dimmed to 0.01 rather than deactivated, so both On and Off
            // objects stay active and keep their click handlers.
            BGM_Off.GetComponent<UISprite>().alpha = 0.01f;
        }
        else
        {
            BGM_On.GetComponent<UISprite>().alpha = 0.01f;
            BGM_Off.GetComponent<UISprite>().alpha = 1;
        }
        // Called after the flag is written, so the audio options are reloaded with the new value
        // in place.
        AudioManager.LoadOption();
        AudioManager.Play(ResourceManager.SU_Btn);
    }

    /**
     * 音效开关控制
     * @param isSwitch
     */
    public void SwitchSound(bool isSwitch)
    {
        Data.UsersInfo.Sound = isSwitch; //写入设置
        //开关状态
        if (isSwitch)
        {
            Sound_On.GetComponent<UISprite>().alpha = 1;
            Sound_Off.GetComponent<UISprite>().alpha = 0.01f;
        }
        else
        {
            Sound_On.GetComponent<UISprite>().alpha = 0.01f;
            Sound_Off.GetComponent<UISprite>().alpha = 1;
        }
        AudioManager.LoadOption();
        AudioManager.Play(ResourceManager.SU_Btn);
    }

    /**
     * 阴影开关控制
     * @param isSwitch
     */
    public void SwitchShadow(bool isSwitch)
    {
        // Unlike the audio toggles, this only records the flag and updates the sprites; nothing
        // here applies shadows.
        Data.UsersInfo.Shadow = isSwitch;
        if (isSwitch)
        {
            Shadow_On.GetComponent<UISprite>().alpha = 1;
            Shadow_Off.GetComponent<UISprite>().alpha = 0.01f;
        }
        else
        {
            Shadow_On.GetComponent<UISprite>().alpha = 0.01f;
            Shadow_Off.GetComponent<UISprite>().alpha = 1;
        }
        AudioManager.Play(ResourceManager.SU_Btn);
    }

    /**
     * 开关菜单
     * @param isSwitch
     */
    public void Switch(bool isSwitch)
    {
        if (isSwitch)
        {
            UIController.Show(Tween);
        }
        else
        {
            UIController.Hide(Tween);
            // Closing is where toggle changes get saved; opening only plays the show tween.
            Data.SaveData(); //写入数据
        }
        AudioManager.Play(ResourceManager.SU_Swipe);
    }
}
