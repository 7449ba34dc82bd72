/*
 * Base for screen controllers: subclasses fill Tweens and override the two-argument SetLayout to
 * show their screens. This class keeps Layout and a History stack for BackLastLayout. InitBase
 * creates History, so it must run before SetLayout or BackLastLayout.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面控制基类：按布局显示隐藏界面，记录返回路径
/// </summary>
public class UIController {
	protected List<UIPlayTween> Tweens; //所有受布局控制的界面
	public string Layout; //当前布局
	private List<string> History; //返回路径

	protected void InitBase() {
		History = new List<string>();
	}

	#region 布局

	/// <summary>
	/// 进入布局；布局改变时记下之前的布局以便返回
	/// </summary>
	public void SetLayout(string layout) {
		// Nothing is recorded on the first call, when Layout is null, or when re-entering the same
		// layout; after A, B, C, History is [A, B] and BackLastLayout goes to B.
		if (Layout != null && layout != Layout) {
			History.Add(Layout);
		}
		SetLayout(layout, true);
	}

	protected virtual void SetLayout(string layout, bool isEnter) {
		Layout = layout;
	}

	/// <summary>
	/// 返回上一个布局并返回其名称；没有记录时停留在当前布局
	/// </summary>
	public string BackLastLayout() {
		if (History.Count > 0) {
			string last = History[History.Count - 1];
			History.RemoveAt(History.Count - 1);
			// isEnter false tells the override this is a return, and this path adds nothing to
			// History.
			SetLayout(last, false);
		}
		return Layout;
	}

	/// <summary>
	/// 显示show，隐藏Tweens中其余的界面；others中的界面保持原样
	/// </summary>
	public void ShowUI(UIPlayTween[] show, UIPlayTween[] others) {
		List<UIPlayTween> keep = new List<UIPlayTween>(show);
		if (others != null) {
			keep.AddRange(others);
		}
		for (int i = 0, imax = Tweens.Count; i < imax; i++) {
			if (!keep.Contains(Tweens[i])) {
				Hide(Tweens[i]);
			}
		}
		Show(show);
	}

	#endregion

	#region 动画

	public static void Show(params UIPlayTween[] tweens) {
		for (int i = 0, imax = tweens.Length; i < imax; i++) {
			if (tweens[i] != null) {
				tweens[i].Play(true);
			}
		}
	}

	public static void Hide(params UIPlayTween[] tweens) {
		for (int i = 0, imax = tweens.Length; i < imax; i++) {
			if (tweens[i] != null) {
				tweens[i].Play(false);
			}
		}
	}

	/// <summary>
	/// 播放按钮动画，然后执行回调（可为空）
	/// </summary>
	public static void AnimationCallBack(UIPlayTween tween, EventDelegate.Callback callback) {
		Show(tween);
		if (callback != null) {
			// Runs right after the tween starts, without waiting for it to end.
			callback();
		}
	}

	#endregion
}
