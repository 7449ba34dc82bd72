/*
 * Shows a loading screen while the Menu scene loads in the background. It clears the task, motor
 * and item managers, then uses a per-frame counter to drive the bar and label, start managers at
 * set percentages, and finally let the scene activate.
 */
using UnityEngine;
using System.Collections;

public class LoadUI : MonoBehaviour {
	UISlider Bar;
	UILabel Label;
	string Hint="Loading";

	void Start () {
		Bar=transform.Find("Main/LoadProgress").GetComponent<UISlider>();
		Label=transform.Find("Main/LoadProgress/Hint").GetComponent<UILabel>();
		AndroidAPI.Invoke("ShowHomeAds");
		TaskManager.Clear();
		MotorManager.Clear();
		ItemManager.Clear();
		StartCoroutine(LoadGame("Menu"));
	}


	IEnumerator LoadGame(string SceneName) {
		int displayProgress=0;
		AsyncOperation op = Application.LoadLevelAsync(SceneName);
		op.allowSceneActivation = false;
		int Progress=100;
		
		// The counter ignores op.progress and advances one step per frame. Steps 20, 30, 40, 60,
		// 80 and 100 also call PreLoad, but they match no case.
		while (displayProgress<=Progress) {
			if (displayProgress<Progress)
				displayProgress++;
			Label.text=Hint+"... [72FCF0]"+displayProgress+"%[-]";
			Bar.value=displayProgress*0.01f;

			if(displayProgress%10==0)
				PreLoad(displayProgress);
			yield return new WaitForEndOfFrame();
			if(displayProgress>=100)
				break;
		}
		op.allowSceneActivation = true;
	}

	void PreLoad(int Progress){
		if(Progress==10){
			Hint="Loading Resource";
			ResourceManager.Init();
		}else if(Progress==50){
			Hint="Loading Motor";
			MotorManager.Init();
		}else if(Progress==70){
			Hint="Loading Task";
			TaskManager.Init();
		}else if(Progress==90){
			Hint="Loading Item";
			ItemManager.Init();
		}
	}
		
}
