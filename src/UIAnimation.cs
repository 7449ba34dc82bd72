/*
 * Plays a frame sequence on the UISprite. Play restarts from frame 0 and shows the sprite, and
 * Update picks frames by elapsed time, then hides the sprite. With 8 frames at 12 per second it
 * lasts about 0.67 seconds.
 */
using UnityEngine;

/// <summary>
/// 序列帧动画：同物体上的UISprite依次显示 namePrefix + 帧号，播放时显示，播完隐藏
/// </summary>
public class UIAnimation : MonoBehaviour {
	public string namePrefix = "Max_"; //帧图片前缀
	public int frameCount = 8; //帧数
	public float frameRate = 12f; //每秒帧数

	UISprite Sprite;
	float time;
	bool isPlay = false;

	void Awake() {
		Sprite = GetComponent<UISprite>();
		Sprite.enabled = false;
	}

	public void Play() {
		time = 0;
		isPlay = true;
		Sprite.spriteName = namePrefix + 0;
		Sprite.enabled = true;
	}

	void Update() {
		if (isPlay) {
			time += Time.deltaTime;
			int frame = (int)(time * frameRate);
			if (frame < frameCount) {
				Sprite.spriteName = namePrefix + frame;
			} else {
				isPlay = false;
				Sprite.enabled = false;
			}
		}
	}
}
