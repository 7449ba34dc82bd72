/*
 * Drives the motor screen of the menu. It shows the selected motor's 3D model and moves models
 * with iTween between the Left, Center and Right points. It also fills the attribute window, the
 * level-up window, the index dots and the action buttons from the current MotorData.
 * Data.MotorsInfo.ID names the motor to display, motorData and MotorModel hold what is shown, and
 * MotorID keeps a motor to return to. Buying, upgrading and evolving go through MotorManager, and
 * buttons are shown or hidden with UIController by motor state and UIControl layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MotorUI{
	Transform UI;
	MenuUI MenuUI;
	Transform Right;
	Transform Center;
	Transform Left;
	GameObject MotorModel;
	MotorData motorData;
	int MotorID;
	ParticleSystem LevelUP;
	UISprite MotorClass;
	UILabel MotorName;
	UILabel AccLab;
	UILabel MaxSpeedLab;
	UILabel OilLab;
	UISprite AccBar;
	UISprite MaxSpeedBar;
	UISprite OilBar;
	UILabel GoldLab;
	UILabel GoldEvoLab;
	Transform MotorIndexs;
	const float MoveTime=0.5f;
	const int ChangeSpeed = 3;
	/// <summary>
	/// Each Min/Max pair maps an attribute onto bar fill. For example, an acceleration of 7 fills
	/// (7-2)/(12-2) = 0.5.
	/// </summary>
	const int AccMin = 2;
	const int AccMax = 12;
	const int MaxSpeedMin = 150;
	const int MaxSpeedMax = 400;
	const int OilMin = 10;
	const int OilMax = 40;

	UIPlayTween TweenStart;
	UIPlayTween TweenBuyMotor;
	UIPlayTween TweenModify;
	UIPlayTween TweenEvo;
	UIPlayTween TweenTryout;
	UIPlayTween TweenNext;
	UIPlayTween TweenPrevious;
	UIPlayTween TweenLock;
	UIPlayTween TweenAttWin;
	UIPlayTween TweenLvUpWin;

	UISprite LockTaskBar;
	UILabel LockTaskNum;
	UILabel LockTaskDesc;

	LvAttribute LvAcc;
	LvAttribute LvMaxSpeed;
	LvAttribute LvOil;


	/// <summary>
	/// One row of the level-up window for a single attribute. Its AttType (1 to 3) is cast to byte
	/// to tell MotorManager.UpgradeMotor which attribute to raise. The evolve button and its gold
	/// label are shared with the outer MotorUI and with the other rows.
	/// </summary>
	public class LvAttribute{
		public MotorUI MotorUI;
		public enum AttType{ Acceleration=1, MaxSpeed=2, Oil=3};
		public AttType attType;
		public UILabel Title;
		public UISprite LvBar;
		public UILabel CurrentLv;
		public UILabel NextLv;
		public UILabel MaxLv;
		public GameObject Arrow;
		public GameObject Btn;
		public UIAnimation Ani;
		public UILabel Cost;
		public GameObject BtnMax;
		UIPlayTween TweenEvo;
		UILabel GoldEvoLab;
		public LvAttribute(Transform UI,AttType Type,MotorUI motorUI,UIPlayTween tweenEvo,UILabel goldEvoLab){
			attType=Type;
			MotorUI=motorUI;
			TweenEvo=tweenEvo;
			GoldEvoLab=goldEvoLab;
			Title=UI.Find("Title").GetComponent<UILabel>();
			LvBar=UI.Find("Bar/Value").GetComponent<UISprite>();
			CurrentLv=UI.Find("AttNow").GetComponent<UILabel>();
			NextLv=UI.Find("AttNext").GetComponent<UILabel>();
			MaxLv=UI.Find("AttMax").GetComponent<UILabel>();
			Arrow=UI.Find("Arrow").gameObject;
			Btn=UI.Find("Btn").gameObject;
			Ani=UI.Find("Btn_Max/Ani").GetComponent<UIAnimation>();
			Cost=UI.Find("Btn/Button/Gold").GetComponent<UILabel>();
			BtnMax=UI.Find("Btn_Max").gameObject;
			Title.text=Internation.GetProperty(attType.ToString());

		}

		/// <summary>
		/// lv is read as 0 to 5 and indexes data.Lvs. Below 5 the row shows the current and next
		/// values and the next level's cost; at 5 it shows only the max value and the max badge.
		/// For example, lv 3 fills the bar to 0.6 and prices Lvs[4].gold.
		/// </summary>
		public void ShowUI(MotorData data,int lv){
			string currentAtt=null;
			switch(attType){
			case AttType.Acceleration:
				currentAtt=data.Lvs[lv].UpSpeed+"km/s";
				break;
			case AttType.MaxSpeed:
				currentAtt=data.Lvs[lv].TopSpeed+"km/h";
				break;
			case AttType.Oil:
				currentAtt=data.Lvs[lv].Oil+"km";
				break;
			}
			// -1 marks the max level; level 0 still gets a next level of 1.
			int nextLv=lv<5?lv+1:-1;
			LvBar.fillAmount=lv*0.2f;
			if(nextLv>0){
				string nextAtt=null;
				switch(attType){
				case AttType.Acceleration:
					nextAtt=data.Lvs[nextLv].UpSpeed+"km/s";
					break;
				case AttType.MaxSpeed:
					nextAtt=data.Lvs[nextLv].TopSpeed+"km/h";
					break;
				case AttType.Oil:
					nextAtt=data.Lvs[nextLv].Oil+"km";
					break;
				}
				CurrentLv.text=currentAtt;
				MaxLv.text=string.Empty;
				NextLv.text=nextAtt;
				Arrow.SetActive(true);
				Btn.SetActive(true);
				Cost.text=data.Lvs[nextLv].gold.ToString();
				BtnMax.SetActive(false);
			}else{
				CurrentLv.text=string.Empty;
				MaxLv.text=currentAtt;
				NextLv.text=string.Empty;
				Arrow.SetActive(false);
				Btn.SetActive(false);
				BtnMax.SetActive(true);
			}
			// The handler is replaced on each ShowUI, so it captures this call's data and nextLv.
			UIEventListener.Get(Btn).onClick=delegate(GameObject sender){
				UIControl.AnimationCallBack(Btn,delegate{UpgradeMotor(data,nextLv);});
			};

			CanEvolve(data);
		}
		/// <summary>
		/// On success it redraws the row at the new level, which also rebinds the button, and
		/// reaching level 5 plays the max animation. On failure it shows the manager's message.
		/// </summary>
		void UpgradeMotor(MotorData data,int nextLv){
			if(nextLv>0){
				BuyResult result=MotorManager.UpgradeMotor(data.ID,(byte)attType);
				if(result.isBuy){
					ShowUI(data,nextLv);
					AudioManager.Play(ResourceManager.SU_Btn);
					if(nextLv==5){
						Ani.Play();
					}
				}else{
					PromptUI.Show(result.message);
				}
			}
			CanEvolve(data);
		}
		/// <summary>
		/// The evolve button shows only when MotorManager allows evolution and the motor has a
		/// NextID above 0. Its label then shows GoldEvo.
		/// </summary>
		void CanEvolve(MotorData data){
			if(MotorManager.CanEvolve(data)){
				if(data.NextID>0){
					UIController.Show(TweenEvo);
					GoldEvoLab.text=data.GoldEvo.ToString();
				}else{
					UIController.Hide(TweenEvo);
				}
			}else{
				UIController.Hide(TweenEvo);
			}
		}

	}

	/// <summary>
	/// Finds scene objects by fixed paths under ui and under the scene's Point and Scene/LevelUP
	/// objects. It then wires each button and builds the index dots and level rows.
	/// </summary>
	public MotorUI(Transform ui,MenuUI menuUI){
		UI=ui;
		MenuUI=menuUI;
		LevelUP=GameObject.Find("Scene/LevelUP").GetComponent<ParticleSystem>();
		Transform point=GameObject.Find("Point").transform;
		Right=point.Find("Right");
		Center=point.Find("Center");
		Left=point.Find("Left");
		TweenStart=UI.Find("Button/Start").GetComponent<UIPlayTween>();
		TweenBuyMotor=UI.Find("Button/BuyMotor").GetComponent<UIPlayTween>();
		TweenModify=UI.Find("Button/Modify").GetComponent<UIPlayTween>();
		TweenEvo=UI.Find("Button/Evolution").GetComponent<UIPlayTween>();
		TweenTryout=UI.Find("Button/Tryout").GetComponent<UIPlayTween>();
		TweenNext=UI.Find("Button/BtnNext").GetComponent<UIPlayTween>();
		TweenPrevious=UI.Find("Button/BtnPrevious").GetComponent<UIPlayTween>();
		TweenLock=UI.Find("AttWin/Lock").GetComponent<UIPlayTween>();
		TweenAttWin=UI.Find("AttWin").GetComponent<UIPlayTween>();
		TweenLvUpWin=UI.Find("LvUpWin").GetComponent<UIPlayTween>();
		UIEventListener.Get(TweenStart.gameObject).onClick=delegate (GameObject sender) {
			UIControl.AnimationCallBack(sender,delegate {StartGame();});
		};
		UIEventListener.Get(TweenBuyMotor.gameObject).onClick=delegate(GameObject sender) {
			UIControl.AnimationCallBack(sender,delegate {BuyMotor();});
		};
		UIEventListener.Get(TweenModify.gameObject).onClick=delegate (GameObject sender) {
			UIControl.AnimationCallBack(sender,delegate {UIControl.UIC.SetLayout(UIControl.UILayout.MotorLv);});
		};
		UIEventListener.Get(TweenEvo.gameObject).onClick=delegate (GameObject sender) {
			UIControl.AnimationCallBack(sender,delegate {EvolutionMotor();});
		};
		UIEventListener.Get(TweenTryout.gameObject).onClick=delegate (GameObject sender) {
			UIControl.AnimationCallBack(sender,delegate {TryoutMotor();});
		};
		// Next steps the index by +1: the old model exits to Left and the new one enters from
		// Right. Previous mirrors this. The flag is true outside the MotorAt layout.
		UIEventListener.Get(TweenNext.gameObject).onClick=delegate(GameObject sender) {
			MotorManager.ChangeMotorIndex(1,UIControl.UIC.Layout!=UIControl.UILayout.MotorAtt);
			ChangeMotor(Left);
		};
		UIEventListener.Get(TweenPrevious.gameObject).onClick=delegate(GameObject sender) {
			MotorManager.ChangeMotorIndex(-1,UIControl.UIC.Layout!=UIControl.UILayout.MotorAtt);
			ChangeMotor(Right);
		};
		MotorClass=UI.Find("Title/Class").GetComponent<UISprite>();
		MotorName=UI.Find("Title/Name").GetComponent<UILabel>();
		MotorIndexs=UI.Find("MotorIndexs");
		// Must run before ChangeMotor, because Enter calls ShowIndex, which reads these children.
		InitIndexSign();
		AccLab=UI.Find("AttWin/Acc/Param").GetComponent<UILabel>();
		MaxSpeedLab=UI.Find("AttWin/MaxSpeed/Param").GetComponent<UILabel>();
		OilLab=UI.Find("AttWin/Oil/Param").GetComponent<UILabel>();
		AccBar=UI.Find("AttWin/Acc/Bar/Value").GetComponent<UISprite>();
		MaxSpeedBar=UI.Find("AttWin/MaxSpeed/Bar/Value").GetComponent<UISprite>();
		OilBar=UI.Find("AttWin/Oil/Bar/Value").GetComponent<UISprite>();
		GoldLab=UI.Find("Button/BuyMotor/Button/Gold").GetComponent<UILabel>();
		GoldEvoLab=UI.Find("Button/Evolution/Button/Gold").GetComponent<UILabel>();
		LockTaskBar=UI.Find("AttWin/Lock/Task/Bar/Value").GetComponent<UISprite>();
		LockTaskNum=UI.Find("AttWin/Lock/Task/Bar/Num").GetComponent<UILabel>();
		LockTaskDesc=UI.Find("AttWin/Lock/Task/Desc").GetComponent<UILabel>();
		LvAcc=new LvAttribute(UI.Find("LvUpWin/Acc"),LvAttribute.AttType.Acceleration,this,TweenEvo,GoldEvoLab);
		LvMaxSpeed=new LvAttribute(UI.Find("LvUpWin/MaxSpeed"),LvAttribute.AttType.MaxSpeed,this,TweenEvo,GoldEvoLab);
		LvOil=new LvAttribute(UI.Find("LvUpWin/Oil"),LvAttribute.AttType.Oil,this,TweenEvo,GoldEvoLab);
		// motorData is still null here, so the motor named by Data.MotorsInfo.ID is loaded. With
		// no model yet, nothing exits, and the new one keeps identity rotation and enters from
		// Left.
		ChangeMotor(Right);
		UI.Find("AttWin/Acc/Name").GetComponent<UILabel>().text=Internation.GetProperty("Acceleration");
		UI.Find("AttWin/MaxSpeed/Name").GetComponent<UILabel>().text=Internation.GetProperty("MaxSpeed");
		UI.Find("AttWin/Oil/Name").GetComponent<UILabel>().text=Internation.GetProperty("Oil");
	}

	/// <summary>
	/// Creates one dot per motor, 40 units apart and centred on MotorIndexs. With 5 motors startPos
	/// is -80, giving x = -80, -40, 0, 40, 80. The dots follow motor order, and ShowIndex relies on
	/// that.
	/// </summary>
	void InitIndexSign(){
		MotorData[] motors=MotorManager.Motors;
		int length=motors.Length;
		int startPos=(length-1)*-20;
		for(int i=0;i<length;i++){
			GameObject go=Object.Instantiate(ResourceManager.Index);
			go.name=i.ToString();
			go.transform.parent=MotorIndexs;
			go.transform.localScale=new Vector3(1,1,1);
			go.transform.localPosition=new Vector3(startPos+i*40,0,0);
		}

	}

	/// <summary>
	/// Puts the model at the point and springs it to Center over MoveTime. It turns on MenuUI's
	/// mask and sends CallBackEnter to the MenuUI object when the move completes. The dots update
	/// at once.
	/// </summary>
	void Enter(GameObject target,Transform point){
		MenuUI.MaskShow(true);
		target.transform.position=point.position;
		Hashtable hash=new Hashtable();
		hash.Add("easeType",iTween.EaseType.spring);
		hash.Add("time", MoveTime);
		hash.Add("x", Center.position.x);
		hash.Add("y", Center.position.y);
		hash.Add("z", Center.position.z);
		hash.Add("oncomplete","CallBackEnter");
		hash.Add("oncompletetarget",MenuUI.gameObject);
		iTween.MoveTo(target, hash);
		ShowIndex();
	}

	/// <summary>
	/// Springs the model to the point, then sends CallBackExit with the model as its parameter to
	/// the MenuUI object.
	/// </summary>
	void Exit(GameObject target,Transform point){
		Hashtable hash=new Hashtable();
		hash.Add("easeType",iTween.EaseType.spring);
		hash.Add("time", MoveTime);
		hash.Add("x", point.position.x);
		hash.Add("y", point.position.y);
		hash.Add("z", point.position.z);
		hash.Add("oncomplete","CallBackExit");
		hash.Add("oncompleteparams",target);
		hash.Add("oncompletetarget",MenuUI.gameObject);
		iTween.MoveTo(target,hash);
	}

	/// <summary>
	/// Used after evolution. It swaps the model in place at Center with no move: it hides the old
	/// one, reloads motorData from Data.MotorsInfo.ID, keeps the old yaw, and plays the level-up
	/// particles.
	/// </summary>
	void ReplaceMotor(){
		float angleY=MotorModel.transform.eulerAngles.y;
		MotorModel.SetActive(false);
		motorData=MotorManager.GetMotor(Data.MotorsInfo.ID);
		MotorID=motorData.ID;
		// Pool keys join the motor ID, the show sign and the name, and every model fetch builds
		// them the same way.
		MotorModel=PoolManager.GetObject(motorData.ID+ResourceManager.Sign_MotorShow.ToString()+motorData.Name);
		MotorModel.transform.position=Center.position;
		MotorModel.transform.rotation=Quaternion.Euler(0,angleY,0);
		MotorModel.SetActive(true);
		ShowCamera.Target=MotorModel.transform;
		LevelUP.Play();
	}

	public void ShowMotorTitle(){
		MotorClass.spriteName="Class_"+motorData.Class.ToString();
		MotorName.text=motorData.Name;
	}

	public void ShowMotorAtt(){
		ShowMotorTitle();
		// A Tryout or Lock motor whose task is finished becomes UnLock before the buttons are
		// chosen.
		if(motorData.State==MotorData.MotorState.Tryout || motorData.State==MotorData.MotorState.Lock)
			if(motorData.Task.isFinish)
				motorData.State=MotorData.MotorState.UnLock;
		// A Tryout motor can be tried out but not bought. Lock shows only the task progress.
		if(motorData.State==MotorData.MotorState.Tryout){
			UIController.Show(TweenTryout,TweenLock);
			UIController.Hide(TweenBuyMotor,TweenStart,TweenModify,TweenEvo);
			// The cast to float makes 3 of 10 give 0.3 instead of integer 0.
			LockTaskBar.fillAmount=(float)motorData.Task.count/motorData.Task.total;
			LockTaskNum.text=motorData.Task.count+"/"+motorData.Task.total;
			LockTaskDesc.text=motorData.Task.description;
		}else if(motorData.State==MotorData.MotorState.Lock){
			UIController.Show(TweenLock);
			UIController.Hide(TweenBuyMotor,TweenStart,TweenModify,TweenEvo,TweenTryout);
			LockTaskBar.fillAmount=(float)motorData.Task.count/motorData.Task.total;
			LockTaskNum.text=motorData.Task.count+"/"+motorData.Task.total;
			LockTaskDesc.text=motorData.Task.description;
		}else if(motorData.State==MotorData.MotorState.UnLock){
			UIController.Show(TweenBuyMotor);
			UIController.Hide(TweenLock,TweenStart,TweenModify,TweenEvo,TweenTryout);
			GoldLab.text=motorData.Gold.ToString();
		}else if(motorData.State==MotorData.MotorState.Own){
			// MotorID is updated here only for an owned motor; ShowLvAtt also sets it.
			MotorID=motorData.ID;
			UIController.Show(TweenModify,TweenStart);
			UIController.Hide(TweenLock,TweenBuyMotor,TweenTryout,TweenEvo);
		}
		float acc=motorData.GetAcceleration();
		float maxSpeed=motorData.GetMaxSpeed();
		float oil=motorData.GetOil();
		// Stops any earlier ChangeBar runs so two coroutines never drive one bar. It also stops
		// every other coroutine on MenuUI.
		MenuUI.StopAllCoroutines();
		// Each target is the value's share of its range. For example, a max speed of 275 gives
		// (275-150)/250 = 0.5.
		MenuUI.StartCoroutine(ChangeBar(AccBar,(acc-AccMin)/(AccMax-AccMin)));
		MenuUI.StartCoroutine(ChangeBar(MaxSpeedBar,(maxSpeed-MaxSpeedMin)/(MaxSpeedMax-MaxSpeedMin)));
		MenuUI.StartCoroutine(ChangeBar(OilBar,(oil-OilMin)/(OilMax-OilMin)));
		AccLab.text=acc.ToString("f1")+"km/s";
		MaxSpeedLab.text=maxSpeed.ToString()+"km/h";
		OilLab.text=oil.ToString()+"km";
	}


	public void ShowLvAtt(){
		ShowMotorTitle();
		LvAcc.ShowUI(motorData,motorData.LvUPSpeed);
		LvMaxSpeed.ShowUI(motorData,motorData.LvTopSpeed);
		LvOil.ShowUI(motorData,motorData.LvOil);
		MotorID=motorData.ID;
	}

	/// <summary>
	/// Dot i stands for Motors[i]: Index3 for the shown motor, Index2 for owned ones, and Index for
	/// the rest. MotorIndexs must have no more children than there are motors.
	/// </summary>
	public void ShowIndex(){
		MotorData[] motors=MotorManager.Motors;
		for(int i=0,length=MotorIndexs.childCount;i<length;i++){
			UISprite sign=MotorIndexs.GetChild(i).GetComponent<UISprite>();
			MotorData motor=motors[i];
			if(motor==motorData){
				sign.spriteName="Index3";
			}else if(motor.State==MotorData.MotorState.Own){
				sign.spriteName="Index2";
			}else{
				sign.spriteName="Index";
			}
		}
	}

	/// <summary>
	/// Each frame the fill closes Time.deltaTime*3 of the gap, about 5% at 60 fps. It stops once
	/// MathD.isEqual reports it within 0.01, then snaps to value.
	/// </summary>
	IEnumerator ChangeBar(UISprite Bar,float value){
		while(!MathD.isEqual(Bar.fillAmount,value,0.01f)){
			Bar.fillAmount=Mathf.Lerp(Bar.fillAmount,value,Time.deltaTime*ChangeSpeed);
			yield return new WaitForEndOfFrame();
		}
		Bar.fillAmount=value;
	}

	/// <summary>
	/// Returns to a pending tryout motor first, otherwise to MotorID. If that motor differs from
	/// the shown one, the old model exits Right and the target enters from Left at -110 degrees
	/// yaw. With MotorID 0 it picks a motor, then calls itself once to show it; this needs at least
	/// one owned motor.
	/// </summary>
	public void BackToMotor(){
		if(GameManager.TryoutID>0){
			if(motorData.ID != GameManager.TryoutID){
				Exit(MotorModel,Right);
				// Keeping Data.MotorsInfo.ID in step with the shown motor lets ChangeMotor treat
				// it as current.
				Data.MotorsInfo.ID=GameManager.TryoutID;
				motorData=MotorManager.GetMotor(GameManager.TryoutID);
				MotorModel=PoolManager.GetObject(motorData.ID+ResourceManager.Sign_MotorShow.ToString()+motorData.Name);
				MotorModel.transform.rotation=Quaternion.Euler(0,-110,0);
				MotorModel.SetActive(true);
				ShowCamera.Target=MotorModel.transform;
				Enter(MotorModel,Left);
			}
		}else if(MotorID>0){
			if(motorData.ID != MotorID){
				Exit(MotorModel,Right);
				Data.MotorsInfo.ID=MotorID;
				motorData=MotorManager.GetMotor(MotorID);
				MotorModel=PoolManager.GetObject(motorData.ID+ResourceManager.Sign_MotorShow.ToString()+motorData.Name);
				MotorModel.transform.rotation=Quaternion.Euler(0,-110,0);
				MotorModel.SetActive(true);
				ShowCamera.Target=MotorModel.transform;
				Enter(MotorModel,Left);
			}
		}else if(MotorID==0){
			int tmpID=Data.MotorsInfo.ID;
			MotorData[] motors=MotorManager.GetOwnMotors();
			// For example, with owned IDs 2 and 5, a stored ID of 5 picks 5, while a stored ID of
			// 7 falls back to 2.
			if(motors.Length==1 || tmpID==0){
				MotorID=motors[0].ID;
			}else{
				for(int i=0,length=motors.Length;i<length;i++){
					if(motors[i].ID==tmpID){
						MotorID=tmpID;
						break;
					}
				}
				if(MotorID==0) MotorID=motors[0].ID;
			}
			BackToMotor();
		}
	}

	/// <summary>
	/// Only when Data.MotorsInfo.ID differs from the shown motor does the old model exit toward
	/// enterPoint and the new one enter from the opposite side, keeping the old rotation.
	/// </summary>
	void ChangeMotor(Transform enterPoint){
		// Every call cancels a pending tryout, including the constructor's call and each Next or
		// Previous press.
		GameManager.TryoutID=0;
		if(UIControl.UIC.Layout==UIControl.UILayout.Shop && MotorManager.GetOwnMotorCount()<=1){
			UIController.Hide(TweenNext);
			UIController.Hide(TweenPrevious);
		}
		if(motorData==null || Data.MotorsInfo.ID!=motorData.ID){
			Quaternion angle=Quaternion.identity;
			if(MotorModel){
				angle=MotorModel.transform.rotation;
				Exit(MotorModel,enterPoint);
			}
			motorData=MotorManager.GetMotor(Data.MotorsInfo.ID);
			MotorModel=PoolManager.GetObject(motorData.ID+ResourceManager.Sign_MotorShow.ToString()+motorData.Name);
			MotorModel.transform.rotation=angle;
			MotorModel.SetActive(true);
			ShowCamera.Target=MotorModel.transform;
			Enter(MotorModel,enterPoint==Left?Right:Left);
			AudioManager.Play(ResourceManager.SU_Swipe);
		}
	}

	/// <summary>
	/// Outside Shop the first press switches to the Shop layout; a press in Shop loads the Game
	/// scene.
	/// </summary>
	void StartGame(){
		if(UIControl.UIC.Layout==UIControl.UILayout.Shop){
			Application.LoadLevel("Game");
		}else{
			UIControl.UIC.SetLayout(UIControl.UILayout.Shop);
		}
		AudioManager.Play(ResourceManager.SU_Btn);
	}

	/// <summary>
	/// On success the attribute window is redrawn, so the buttons follow the motor's new state.
	/// </summary>
	void BuyMotor(){
		BuyResult result=MotorManager.BuyMotor(motorData.ID);
		if(result.isBuy){
			ShowMotorAtt();
		}else{
			PromptUI.Show(result.message);
		}
		AudioManager.Play(ResourceManager.SU_Btn);
	}

	void EvolutionMotor(){
		BuyResult result=MotorManager.EvolutionMotor(motorData);
		if(result.isBuy){
			// ReplaceMotor must come first, because ShowLvAtt reads the motorData it reloads.
			ReplaceMotor();
			ShowLvAtt();
			ShowMotorTitle();
			AudioManager.Play(ResourceManager.SU_Evolution);
		}else{
			PromptUI.Show(result.message);
		}
	}

	/// <summary>
	/// Stores the tried motor in GameManager.TryoutID and resets Data.MotorsInfo.ID to MotorID
	/// before switching to Shop. BackToMotor then shows the tryout motor.
	/// </summary>
	void TryoutMotor(){
		GameManager.TryoutID=motorData.ID;
		Data.MotorsInfo.ID=MotorID;
		UIControl.UIC.SetLayout(UIControl.UILayout.Shop);
		AudioManager.Play(ResourceManager.SU_Btn);
	}
}
