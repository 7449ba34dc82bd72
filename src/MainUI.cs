/*
 * Builds the in-game UI helpers and refreshes the game UI and FPS label every frame. When a
 * finished game's stats arrive, the game UI is hidden and the score board is shown; a phone pause
 * event pauses a running game.
 */
using UnityEngine;

public class MainUI : MonoBehaviour {

	Transform mTran;
	GameUI GameUI;
	StatsUI StatsUI;
	UILabel FPSLabel;
	UISlider GameSpeed;
	UILabel SpeedLabel;
	
	void Start () {
		mTran=transform;
		GameUI=new GameUI(mTran.Find("Main"),this);
		StatsUI=new StatsUI(mTran.Find("Main/ScoreBoard"),this);
		FPSLabel=mTran.Find("Main/Buttons/HideButtons/FPS").GetComponent<UILabel>();
		GameSpeed=mTran.Find("Main/Buttons/HideButtons/GameSpeed").GetComponent<UISlider>();
		SpeedLabel=mTran.Find("Main/Buttons/HideButtons/GameSpeed/Label").GetComponent<UILabel>();

		GameStat.StatsEvent += ShowGameStats;
		PhoneListener.PauseEvent += delegate {
			if(GameUI.Active){
				GameUI.PauseGame();
			}
		};
	}

	void Update () {
		GameUI.ShowUI();
		FPSLabel.text="FPS:"+FrameNumber.Rate.ToString("f1");
	}

	public void ChangeGameSpeed(){
		if(GameSpeed){
			// A slider value of 0.5 gives a time scale of 1.5.
			float speed=GameSpeed.value*3;
			Time.timeScale=speed;
			SpeedLabel.text=speed.ToString("f2");
		}
	}

	void ShowGameStats(GameStat stat){
		GameUI.Active=false;
		StatsUI.ShowUI(stat);
	}
}
