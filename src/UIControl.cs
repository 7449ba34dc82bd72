/*
 * Drives the menu's layouts by playing UIPlayTween components found under the given UI root. The
 * constructor looks up each window and button, adds most of them to Tweens and stores itself in
 * the static UIC. It also hooks StartMenu to the start window's tween end. SetLayout then picks,
 * for each layout name, which tweens to pass to ShowUI, and switches the showcase camera, the
 * scene mirror and the sound.
 */
using UnityEngine;

public class UIControl : UIController {
	/// <summary>
	/// Holds the most recently constructed instance.
	/// </summary>
	public static UIControl UIC;

	public class UILayout {
		public const string Start = "Start";
		public const string MotorAtt = "MotorAtt";
		public const string MotorLv = "MotorLv";
		public const string Shop = "Shop";
		public const string Task = "Task";
	}

	MenuUI MenuUI;
	ShowCamera ShowCamera;
	GameObject Mirror;

	UIPlayTween StartWin;
	UIPlayTween AttWin;
	UIPlayTween LvUpWin;
	UIPlayTween ShopWin;
	UIPlayTween TaskWin;
	
	// Buttons
	UIPlayTween MotorTitle;
	UIPlayTween MotorIndex;
	UIPlayTween BtnNext;
	UIPlayTween BtnPrevious;

	UIPlayTween BtnStart;
	UIPlayTween BtnModify;
	UIPlayTween BtnEvo;
	UIPlayTween BtnTryout;
 	UIPlayTween BtnBuyMotor;
	UIPlayTween BtnDisplay;
	UIPlayTween BtnMask;
	/// <summary>
	/// The start window's seven buttons, which StartMenu shows or moves away instead of going
	/// through Tweens.
	/// </summary>
	UIPlayTween[] MenuButton;
		
	public UIControl (Transform ui, MenuUI menuUI) {
		InitBase();
		UIC = this;
		MenuUI = menuUI;
		ShowCamera = Camera.main.GetComponent<ShowCamera>();
		// Found by scene path and hidden until a motor layout turns it on.
		Mirror = GameObject.Find("Scene/Mirror");
		Mirror.SetActive(false);

		StartWin = ui.Find("StartWin").GetComponent<UIPlayTween>();
		AttWin = ui.Find("MotorWin/AttWin").GetComponent<UIPlayTween>();
		LvUpWin = ui.Find("MotorWin/LvUpWin").GetComponent<UIPlayTween>();
		ShopWin = ui.Find("ShopWin").GetComponent<UIPlayTween>();
		TaskWin = ui.Find("TaskWin").GetComponent<UIPlayTween>();

		MotorTitle = ui.Find("MotorWin/Title").GetComponent<UIPlayTween>();
		MotorIndex = ui.Find("MotorWin/MotorIndexs").GetComponent<UIPlayTween>();
		BtnNext = ui.Find("MotorWin/Button/BtnNext").GetComponent<UIPlayTween>();
		BtnPrevious = ui.Find("MotorWin/Button/BtnPrevious").GetComponent<UIPlayTween>();
		BtnStart = ui.Find("MotorWin/Button/Start").GetComponent<UIPlayTween>();
		BtnModify = ui.Find("MotorWin/Button/Modify").GetComponent<UIPlayTween>();
		BtnEvo = ui.Find("MotorWin/Button/Evolution").GetComponent<UIPlayTween>();
		BtnTryout = ui.Find("MotorWin/Button/Tryout").GetComponent<UIPlayTween>();
		BtnBuyMotor = ui.Find("MotorWin/Button/BuyMotor").GetComponent<UIPlayTween>();
		BtnDisplay = ui.Find("MotorWin/Button/Display").GetComponent<UIPlayTween>();
		BtnMask = ui.Find("MotorWin/Button/Mask").GetComponent<UIPlayTween>();
		
		Tweens = new System.Collections.Generic.List<UIPlayTween>();
		Tweens.Add(StartWin);
		Tweens.Add(AttWin);
		Tweens.Add(LvUpWin);
		Tweens.Add(ShopWin);
		Tweens.Add(TaskWin);
		Tweens.Add(MotorTitle);
		Tweens.Add(MotorIndex);
		Tweens.Add(BtnNext);
		Tweens.Add(BtnPrevious);
		Tweens.Add(BtnStart);
		Tweens.Add(BtnModify);
		Tweens.Add(BtnEvo);
		Tweens.Add(BtnTryout);
		Tweens.Add(BtnBuyMotor);
		Tweens.Add(BtnDisplay);
		Tweens.Add(BtnMask);

		// The array size of 7 must match the seven lookups below.
		MenuButton = new UIPlayTween[7];
		MenuButton[0] = ui.Find("StartWin/Start").GetComponent<UIPlayTween>();
		MenuButton[1] = ui.Find("StartWin/Motor").GetComponent<UIPlayTween>();		
		MenuButton[2] = ui.Find("StartWin/Task").GetComponent<UIPlayTween>();		
		MenuButton[3] = ui.Find("StartWin/MoreGame").GetComponent<UIPlayTween>();		
		MenuButton[4] = ui.Find("StartWin/Setting").GetComponent<UIPlayTween>();		
		MenuButton[5] = ui.Find("StartWin/Logo1").GetComponent<UIPlayTween>();		
		MenuButton[6] = ui.Find("StartWin/Logo2").GetComponent<UIPlayTween>();	
		
		// StartMenu runs each time the start window's tween finishes, in either direction.
		StartWin.onFinished.Add(new EventDelegate(StartMenu));
	}
	
	protected override void SetLayout(string layout, bool isEnter) {
		// Asking again for the current layout does nothing, so no sound replays. An unknown name
		// still becomes Layout and plays the swipe sound without changing any UI.
		if (layout != Layout) {
			Layout  = layout;

			// The swipe sound is the default, and only MotorLv swaps in the menu sound.
			AudioClip audio = ResourceManager.SU_Swipe;

			switch(Layout) {
				case UILayout.Start:
					ShowUI(new UIPlayTween[] {StartWin}, null);

					Mirror.SetActive(false);
					break;
				case UILayout.MotorAtt:
					ShowUI(new UIPlayTween[] {AttWin, MotorTitle, BtnNext, BtnPrevious, BtnDisplay, MotorIndex},
						new UIPlayTween[] {BtnStart, BtnModify, BtnTryout, BtnBuyMotor});

					MenuUI.CallBackEnter();
					// Camera index 0 serves the attribute and task layouts, and index 1 serves
					// level-up and shop.
					ShowCamera.ChangeCamera(0);
					Mirror.SetActive(true);
					break;
				case UILayout.MotorLv:
					// Next and Previous are offered only when there is another motor to browse to,
					// meaning more than one owned or a TryoutID above 0.
					if (MotorManager.GetOwnMotorCount() > 1 || GameManager.TryoutID > 0) {
						ShowUI(new UIPlayTween[] {LvUpWin, MotorTitle, BtnNext, BtnPrevious, BtnDisplay, BtnStart, MotorIndex}, 
							new UIPlayTween[] {BtnEvo});
					} else {
						ShowUI(new UIPlayTween[] {LvUpWin, MotorTitle, BtnDisplay, BtnStart, MotorIndex}, 
							new UIPlayTween[] {BtnEvo});
					}

					MenuUI.CallBackEnter();
					ShowCamera.ChangeCamera(1);

					audio =ResourceManager.SU_Menu;
					Mirror.SetActive(true);
					break;
				case UILayout.Shop:
					// Uses the same browse rule as MotorLv.
					if(MotorManager.GetOwnMotorCount() > 1 || GameManager.TryoutID > 0) {
						ShowUI(new UIPlayTween[] {
                               ShopWin, MotorTitle, 
                               BtnNext, BtnPrevious, BtnDisplay, 
                               BtnStart, MotorIndex},
                               null);
					} else {
                        ShowUI(new UIPlayTween[] { 
                               ShopWin, MotorTitle, 
                               BtnDisplay, BtnStart, MotorIndex },
                               null);
					}
					MenuUI.MotorUI.BackToMotor();
					MenuUI.CallBackEnter();
					ShowCamera.ChangeCamera(1);
					Mirror.SetActive(true);
					break;
				case UILayout.Task:
					ShowUI(new UIPlayTween[] {TaskWin}, null);
					// The task list is refreshed each time this layout is entered.
					MenuUI.TaskUI.Refresh();

					ShowCamera.ChangeCamera(0);
					Mirror.SetActive(false);
					break;
			}

			AudioManager.Play(audio);
		}
	}
	
	void StartMenu()
	{
		// Forward means the window has just opened, so the buttons are shown. Otherwise they are
		// moved to y 10000, far from the scene.
		if (StartWin.playDirection == AnimationOrTween.Direction.Forward) {
			Show(MenuButton);
		} else {
			for (int i = 0, j = MenuButton.Length; i < j; i++) {
				MenuButton[i].transform.position = new Vector3(0, 10000, 0);
			}
		}
	}

	public static void AnimationCallBack(GameObject sender, EventDelegate.Callback callback) 
	{ 
		UIPlayTween tween = null;
		// A sender with a child named Button uses that child's tween, and otherwise its own. If
		// neither has one, null is passed on.
		Transform t = sender.transform.Find("Button");
		if (t != null) {
			tween = t.GetComponent<UIPlayTween>();
		} else {
			tween = sender.GetComponent<UIPlayTween>();
		}
		AnimationCallBack(tween, callback);
	}
}
