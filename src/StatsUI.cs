/*
 * Runs the end-of-game score board. ShowUI stores the stats and starts two coroutines on MainUI
 * that count score and gold up by one fortieth every 0.05 seconds, and clicking the board jumps
 * both to their totals. When the score count ends, it shows the total, records and marks a beaten
 * high score, shows the reset and exit buttons, and saves data.
 */
using UnityEngine;
using System.Collections;

public class StatsUI  {

	Transform UI;
	MainUI MainUI;
	GameStat GameStats;
	UIPlayTween ScoreBoard;
	UIPlayTween HighScore;
	UILabel ScoreLab;
	UILabel GoldLab;
	GameObject GameOver;
	float Score;
	float Gold;
	const float AdditionRate = 0.05f;
	const float AdditionTime = 2;

	public StatsUI(Transform ui,MainUI mainUI){
		UI=ui;
		MainUI=mainUI;
		ScoreBoard=UI.GetComponent<UIPlayTween>();
		HighScore=UI.Find("Board/HighScoreIcon").GetComponent<UIPlayTween>();
		ScoreLab=UI.Find("Board/Score").GetComponent<UILabel>();
		GoldLab=UI.Find("Board/Gold").GetComponent<UILabel>();
		UI.Find("Board/HighScore").GetComponent<UILabel>().text=Data.UsersInfo.HighScore.ToString();
		GameOver=UI.Find("Board/GameOver").gameObject;
		UIEventListener.Get(UI.Find("Board").gameObject).onClick=delegate(GameObject sender){
			SkipAddtion();
		};
		HighScore.gameObject.SetActive(false);
	}

	public void ShowUI(GameStat stats){
		GameStats=stats;
		UIController.Show(ScoreBoard);
		MainUI.StartCoroutine(AddtionScore());
		MainUI.StartCoroutine(AddtionGold());
		AudioManager.Play(ResourceManager.SU_Cheer);
	}

	IEnumerator AddtionScore(){
		// With a score of 200 the step is 5, so the label counts 0, 5, 10 and so on over about 40
		// ticks, roughly two seconds.
		float step=GameStats.Score/40f;
		while(Score<GameStats.Score){
			ScoreLab.text=Score.ToString("f0");
			yield return new WaitForSeconds(AdditionRate);
			Score+=step;
			AudioManager.PlayOnce(ResourceManager.SU_Score);
		}
		ScoreLab.text=GameStats.Score.ToString();
		if(GameStats.Score>Data.UsersInfo.HighScore){
			GameOver.SetActive(false);
			Data.UsersInfo.HighScore=GameStats.Score;
			UIController.Show(HighScore);
			AudioManager.PlayOnce(ResourceManager.SU_HighScore);
		}
		AndroidAPI.Invoke("ShowInterstitialAdsInGame");
		UIController.Show(UI.Find("Reset").GetComponent<UIPlayTween>());
		UIController.Show(UI.Find("Exit").GetComponent<UIPlayTween>());
		Data.SaveData();
	}


	IEnumerator AddtionGold(){
		float step=GameStats.Gold/40f;
		while(Gold<GameStats.Gold){
			GoldLab.text=Gold.ToString("f0");
			yield return new WaitForSeconds(AdditionRate);
			Gold+=step;
		}
		GoldLab.text=GameStats.Gold.ToString();
	}


	void SkipAddtion(){
		// Setting the counters to their targets ends both loops on their next tick, and each loop
		// then writes the exact total.
		Score=GameStats.Score;
		Gold=GameStats.Gold;
	}
}
