/*
 * Runs a crossing event when the player enters. On some entries it places the one train shared by
 * all instances and sets its speed from the motor's speed. Each physics step it then moves the
 * train and animates this crossing's fences and flashing red light until the train passes x -150.
 * InitTrigger must run first to fill the cached transforms, and OnDisable puts the crossing back
 * to its resting pose.
 */
using UnityEngine;

public class TrainTrigger : TriggerBase {
	public static GameObject Train;
	public static Transform TrainTran;

	public bool Run;
	
	float speed;
	int Position;
	int Change;
	float FixedTime; // increment / FixedTime = 1 sec.
	
	Transform mTran;

	Transform LeftFence;
	Transform RightFence;
	
	GameObject RedLight;
	GameObject GreenLight;
	float FlashTime;
	
	const int MinDis = 200;
	const int MinSpeed = 15; 	
	const int MaxSpeed = 30; 	
	const float FlashDuring = 0.33f;
	const int RotateSpeed = 60; // fence rotation per sec.
	
	public override void InitTrigger()
	{
		Tags = new string[] {Tag.Player};
		FixedTime = Time.fixedDeltaTime;
		// Train is static and pooled only once, so later crossings reuse the same object and its
		// audio setting.
		if (Train == null) {
			Train = PoolManager.GetObject(ResourceManager.Train);
			TrainTran = Train.transform;
			if (!Data.UsersInfo.Sound) {
				TrainTran.Find("TrainHead").GetComponent<AudioSource>().enabled = false;
			}
			Train.SetActive(false);
		}
		mTran = transform.parent;
		LeftFence = mTran.Find("PileLeft/Fence");
		RightFence = mTran.Find("PileRight/Fence");

		RedLight = mTran.Find("TrafficLight/RedLight").gameObject;
		GreenLight = mTran.Find("TrafficLight/GreenLight").gameObject;
	}
	
	public override void Enter(GameObject obj) {
		string tag = obj.tag;
		if (tag == Tag.Player) {
			ShowTrain();
		}
	}

	public override void Exit(GameObject obj) {}
	
	void ShowTrain()
	{
		// Change grows on every entry, even when the player check fails, so the odds rise. On
		// entry 1 it passes only if the roll (0 to 4) is 0 or 1, and from entry 4 on it always
		// passes. A run resets the count.
		if ( (Change += 1) >= Random.Range(0, 5) && player.IsTriggerTrain()) {
			Run = true;
			Train.SetActive(true);
			TrainTran.position = new Vector3(30, 0.2f ,(int)mTran.position.z + 25);
			// Speed
			speed = motorControl.speed / 3;
			if (speed < MinSpeed) {
				speed = MinSpeed;
			} else if (speed > MaxSpeed) {
				speed = MaxSpeed;
			}
			RedLight.SetActive(true);
			GreenLight.SetActive(false);
			player.EndState();
			State.SiteClearing(true);
			Change = 0;
		} else {
			Run = false;
			Train.SetActive(false);
		}
	}
	
	void FixedUpdate()
	{
		if (Run) {
			// Move train
			TrainTran.Translate(new Vector3(speed * FixedTime, 0, 0));
			if (TrainTran.position.x < -150) {
				// This stops the fences and light as well, but the train stays active.
				Run = false;
			}
			// Rotate fence
			if (LeftFence.localEulerAngles.z < 180) {
				LeftFence.Rotate(0, 0, RotateSpeed * FixedTime, Space.Self);
			}
			if (RightFence.localEulerAngles.z < 90) {
				RightFence.Rotate(0, 0, -RotateSpeed * FixedTime, Space.Self);
			}
			// Flash light
			if (FlashTime <= 0) {
				FlashTime = FlashDuring;
				RedLight.SetActive(!RedLight.activeSelf);
			}
			FlashTime -= FixedTime;
		}
	}
	
	void OnDisable()
	{
		Run = false;
		LeftFence.localPosition = new Vector3(0, 0, 0.5f);
		RightFence.localPosition = new Vector3(0, 0, 0.5f);
		LeftFence.localRotation = Quaternion.Euler(0, 0 ,105);
		RightFence.localRotation = Quaternion.Euler(0, 0 ,75);
		RedLight.SetActive(false);
		GreenLight.SetActive(true);
	}
}
