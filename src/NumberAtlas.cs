/*
 * Shows an integer as a row of digit sprites, one child per character, creating children as needed
 * and hiding extras. For 305 with five children, num_3, num_0 and num_5 sit at x 0, 30 and 60, and
 * children 3 and 4 are hidden.
 */
using UnityEngine;

/// <summary>
/// 图片数字：每位数字一个子物体UISprite（按位置命名 0,1,2...），图片名为 prefix + 数字，从左到右排列
/// </summary>
public class NumberAtlas : MonoBehaviour {
	public string prefix = "num_"; //数字图片前缀
	public float spacing = 30f; //数字间距

	public void SetNumber(int n) {
		string digits = n.ToString();
		Transform mTran = transform;
		for (int i = 0; i < digits.Length; i++) {
			//位数不够时新建
			if (i >= mTran.childCount) {
				GameObject go = new GameObject(i.ToString());
				go.transform.parent = mTran;
				go.transform.localScale = new Vector3(1, 1, 1);
				go.AddComponent<UISprite>();
			}
			Transform digit = mTran.GetChild(i);
			digit.localPosition = new Vector3(i * spacing, 0, 0);
			digit.GetComponent<UISprite>().spriteName = prefix + digits[i];
			digit.gameObject.SetActive(true);
		}
		//多余的位数隐藏
		for (int i = digits.Length, imax = mTran.childCount; i < imax; i++) {
			mTran.GetChild(i).gameObject.SetActive(false);
		}
	}
}
