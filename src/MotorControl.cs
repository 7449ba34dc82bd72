/*
 * Drives the player's motorbike through a run. Update reads tilt or button input, spends fuel and
 * nitro, scores distance and times combos. FixedUpdate then runs one handler for each of three
 * action slots: MainAction for speed, ViceAction for sideways motion, and ExtraAction for
 * side-scraping. Public and private *Action methods only switch states and trigger effects; the
 * handlers change speed and apply it to the Rigidbody, or to the CharacterController inside a warp
 * gate. Start must run before any of this, because it fetches every component the handlers use. A
 * tumble resets the bike after a cooldown, and running out of fuel brakes to a stop and then
 * computes the run's statistics.
 */
using UnityEngine;
using System.Collections.Generic;

public class MotorControl : MonoBehaviour {

		/// <summary>
		/// Static hooks for UI listeners. Each is null-checked before it is invoked: the combo pair
		/// from CountCombo, BeginEvent from BeginRun, EndEvent from BrakeAction.
		/// </summary>
		public static ComboShow             ShowCombo;
		public static ComboHide             HideCombo;
		public static BeginEvent            BeginEvent;
		public static EndEvent              EndEvent;

		/// <summary>
		/// Invoked by IntoWarpGate with true on entry and false on exit.
		/// </summary>
		public static WarpGateEvent         WarpGateEvent;

		/// <summary>
		/// Set in Start, so it refers to whichever instance started last.
		/// </summary>
		public static MotorControl          Self;
		/// <summary>
		/// Maps phone tilt (acceleration.x) to swapPower. Tilt up to 0.02 gives 0, tilt 0.2 gives
		/// 0.4, and tilt 0.7 reaches the full 1.
		/// </summary>
		public AnimationCurve               GravityCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.02f, 0f), new Keyframe(0.05f, 0.1f), new Keyframe(0.1f, 0.25f), new Keyframe(0.2f, 0.4f), new Keyframe(0.3f, 0.6f), new Keyframe(0.7f, 1f));
		/// <summary>
		/// Evaluated at swapPower + 1, so its input spans 0..2. It is V-shaped: 0 at swapPower 0
		/// and 10 at ±1. For example, swapPower 0.4 reads at 1.4 and gives 3.5 m/s sideways.
		/// </summary>
		public AnimationCurve               SwapCurve = new AnimationCurve(new Keyframe(0f, 10f), new Keyframe(0.3f, 6.5f), new Keyframe(0.6f, 3.8f), new Keyframe(0.8f, 1.7f), new Keyframe(0.9f, 0.59999996f), new Keyframe(1f, 0f), new Keyframe(1.1f, 0.59999996f), new Keyframe(1.2f, 1.4f), new Keyframe(1.4f, 3.5f), new Keyframe(1.7f, 6.5f), new Keyframe(2f, 10f));
		/// <summary>
		/// Multiplier on acceleration, keyed by speed / target speed. It gives 4 from rest, falls
		/// to 0.2 at the target, and rises to 2 at 110% so overspeed is shed quickly.
		/// </summary>
		public AnimationCurve               SpeedCurve = new AnimationCurve(new Keyframe(0f, 4f), new Keyframe(0.3f, 3f), new Keyframe(0.5f, 2f), new Keyframe(0.7f, 1f), new Keyframe(0.9f, 1f), new Keyframe(0.95f, 0.5f), new Keyframe(1f, 0.2f), new Keyframe(1.1f, 2f));

        /// <summary>
        /// Cleared by TumbleAction and set again on the next Ground collision. While false,
        /// SpeedControl does nothing and the bike does not float back up.
        /// </summary>
        public bool                         standGround = true;

		public Transform                    mTran;
		Rigidbody                           rigid;
		Transform                           MotorBody;
		Transform                           Wheel_Front;
		Transform                           Wheel_Back;
        /// <summary>
        /// Normal riding collider. UsedMotorCollide swaps it with the MotorCollider group during a
        /// tumble, and IntoWarpGate swaps it for CharCollider.
        /// </summary>
        public BoxCollider                  Collider;
		GameObject                          MotorCollider;
        CharacterController                 CharCollider;
		
		public Motor                        motor;
		public Player                       player;
		RoadManager                         roadManager;

		AnimatorControl                     Anim;
		GameObject                          Shadow;
		RagdollHelper                       Ragdoll;

		public GameStat                     Stat;
		AudioSource                         MotorSound;

        // 动作
        public Action                       MainAction;             // 主动作: 奔跑 漂移 落地 死亡
        public Action                       ViceAction;             // 副动作: 横向 位移 转向 转身
        public Action                       ExtraAction;            // 末动作: 碰撞 擦碰 
        /// <summary>
        /// Roughly in [-1, 1]. The sign gives the direction, and the value feeds GetSwapSpeed and
        /// the body lean.
        /// </summary>
        public float                        swapPower;              // 横向力量

        // 竞速
        public float                        speed;                  // 当前速度
		/// <summary>
		/// Refreshed only while speed &gt; 0, so it keeps its last value once the bike stops.
		/// </summary>
		public int                          MPH;                    // 当前速度
		/// <summary>
		/// Holds the last curve-scaled acceleration, used only for the debug panel.
		/// </summary>
		float                               RealtimeAcc;            // 运算加速度
		float                               DeltaTime;              // 主渲染时间
		/// <summary>
		/// Captured once in Start and used as the step length by every FixedUpdate handler.
		/// </summary>
		float                               FixedTime;              // 逻辑渲染时间
        /// <summary>
        /// Shared by Dash and Spray. New triggers only ever extend it, never shorten it.
        /// </summary>
        float                               DashTime;               // 加速倒计时 用于氮气
        /// <summary>
        /// A positive value counts down. A negative value makes the next CountCombo clear the
        /// combo. Zero means idle. Assigning -1 forces a reset.
        /// </summary>
        float                               comboTime;              // 连击倒计时
        public int                          comboCount;             // 连击次数
        float                               WipeSpeed;              // 擦碰速度
		float                               BrakeAcce;              // 刹车加速度
		float                               BrakeWait;              // 刹车后等待数据显示
		/// <summary>
		/// Whole z position at the last scoring step in RunTime.
		/// </summary>
		int                                 RunDistance;            // 千米计量
        /// <summary>
        /// Counts down in Tumble. While it is positive, Brake returns to Tumble instead of Run.
        /// </summary>
        float                               TumbleTime;             // 歪倒摔倒时间

		// 输入
		ControlDirction                     dirc;                   // 屏幕滑动方向
		bool                                isSpeedUp;              // 是否正在加速状态
        bool                                inWarpGate;             // 是否正在虚空状态


        // 常量
        const byte                        Gravity = 1;            // 重力
        const float                       MoveSpeed = 5f;         // 移动速度
        const float                       Rorate = 30f;           // 转弯动画
        /// <summary>
        /// In a warp gate, yaw is kept near 0. Left keeps rotating while yaw is below 15 or above
        /// 350, and Right while it is below 10 or above 345.
        /// </summary>
        const int                         LeftAngle = 350;        // 转弯过度小于" 角度之后恢复平衡
        const int                         RightAngle = 10;
        const int                         RotationOffset = 5;
        const int                         SwapSpeed = 10;         // 横向移动速度
        const int                         MaxAngle = 30;          // 摩托倒下角度
        const int                         ComboDruing = 4;        // 连击持续时间
        const int                         MinDis = 5;             // 分数系统百米单位
        const int                         ScoreRun = 10;          // 奔跑分数 每1m
        /// <summary>
        /// BrakeAction derives a deceleration of speed / 3, so braking stops the bike in about
        /// three seconds.
        /// </summary>
        const int                         BrakeTime = 3;          // 刹车时间
        /// <summary>
        /// Engine sound pitch equals speed / 140, so 140 m/s plays at pitch 1.
        /// </summary>
        const int                         PitchSpeed = 140;       // Pitch转速
        const float                       BlockDamp = 0.7f;       // 主物体碰撞物体 阻力系数
        const int                         BlockSpeed = 50;        // 碰撞物体的爆炸力

        const float                       HitDis = 0.5f;          // 碰撞距离

        const int                         TumbleCold = 5;         // 摔倒冷却时间
        /// <summary>
        /// Tumble force is MPH * 2, clamped to the 100..500 range below.
        /// </summary>
        const int                         TumblePower = 2;        // 摔倒物理冲力 = 速度*2
        const int                         TumblePowerMin = 100;   // 摔倒物理冲力最小
        const int                         TumblePowerMax = 500;   // 摔倒物理冲力最大
        const int                         TumbleSpeed = 15;       // 摔倒局限速度
        /// <summary>
        /// On reset, cars up to this far ahead of the bike are disabled.
        /// </summary>
        const int                         ResetRange = 50;        // 摔倒复位时 清除的范围

        const float                       AngleStrength = 0.1f;   // 偏斜系数
        const int                         JumpMaxSpeed = 9;       // 最大反弹速度
        const float                       FloatSpeed = 0.2f;      // 悬浮速度FloatSpeed

		// 调试
		bool                                isShowData;
		bool                                isShowStat;
		public Texture                      Bg;
        /// <summary>
        /// Cycled by the Tab debug key through ModeIndex.
        /// </summary>
        CameraControl.DistanceMode[]        DisModes = { CameraControl.DistanceMode.Near, CameraControl.DistanceMode.Normal, CameraControl.DistanceMode.Far };
        byte                                ModeIndex;

		/// <summary>
		/// Initialisation order matters. The motor is initialised before Anim.Init reads
		/// motor.Data, and all cached transforms and components must exist before the first Update
		/// or FixedUpdate. The run starts in BeginRun at the motor's start speed.
		/// </summary>
		void Start () {
            Self = this; 
			mTran = transform;
			rigid = GetComponent<Rigidbody>();
			MotorBody = mTran.Find("MotorBody");
			Wheel_Front = MotorBody.Find("Wheel_Front");
			Wheel_Back = MotorBody.Find("Wheel_Back");
			
			motor = GetComponent<Motor>();
			motor.Init();
			player = GetComponent<Player>();
			player.Init();

			Anim = GetComponent<AnimatorControl>();
			Anim.Init(motor.Data);
			roadManager = GameObject.Find("Manager").GetComponent<RoadManager>();
			Shadow = mTran.Find("Shadow").gameObject;
			Ragdoll = GetComponent<RagdollHelper>();
			Ragdoll.Init();
			
			motor.SetMaterial(MatType.Normal);
			Anim.Idle();

			MotorSound = AudioManager.Keep(ResourceManager.SO_Motor);
			MotorSound.pitch = 0f;
			MotorSound.Play();

			MotorCollider = mTran.Find("Colliders").gameObject;
            Collider = GetComponent<BoxCollider>();
            Collider.enabled = true;
            CharCollider = GetComponent<CharacterController>();
            // The CharacterController stays off until IntoWarpGate enables it.
            CharCollider.enabled = false;

			Stat = new GameStat(this);

			CameraControl.ChangeDistanceMode (CameraControl.DistanceMode.Near);

            MainAction = Action.BeginRun;
            ViceAction = Action.Null;
            ExtraAction = Action.Null;
            FixedTime = Time.fixedDeltaTime;
			speed = motor.startSpeed;
			// Scraping slows the bike at three times the motor's speed-up rate (see Sidewipe).
			WipeSpeed = motor.speedup * 3f;

            Constraint.AttendLayer (Layer.Player, Layer.Ground);
            Constraint.AttendLayer (Layer.Player, Layer.Vehicle);
            Constraint.AttendLayer (Layer.Player, Layer.RoadBlock);
		}
		
		/// <summary>
		/// During BeginRun nothing but MPH is updated. During Tumble, fuel, score and combo timers
		/// still run, but input, movement effects and speed statistics are skipped.
		/// </summary>
		void Update () {
			DeltaTime = Time.deltaTime;
			if(speed > 0) MPH = MathD.GetMPH(speed);

            if(MainAction == Action.BeginRun){
                return;
            }
			
			RunTime ();
            CountCombo();

            if(MainAction == Action.Tumble){
                return;
            }
			
			InputControl ();
			MotorAction ();
            InUniverse();
			Stat.DetectSpeed (speed, DeltaTime);
		}
		
		/// <summary>
		/// The three switches are independent. Any state not listed, such as Null, runs no handler
		/// for that slot.
		/// </summary>
		void FixedUpdate () {
			switch (MainAction) {
			case Action.BeginRun: BeginRun(); break;
			case Action.Run: Run(); break;
			case Action.Dash: Dash(); break;
            case Action.Spray: Spray(); break;
			case Action.Brake: Brake(); break;
			case Action.SpeedUp: SpeedUp(); break;
			case Action.Tumble: Tumble(); break;
			}
			
			switch (ViceAction) {
			case Action.Left: Left(); break;
			case Action.Right: Right(); break;
			case Action.Slide: Slide(); break;
			}
			
			switch (ExtraAction) {
			case Action.Sidewipe: Sidewipe(); break;
			}
		}

        /// <summary>
        /// With finger control, the last button sets swapPower to ±0.6; a Null direction leaves it
        /// for Slide to decay. Otherwise a tilt beyond the ±0.02 dead zone is mapped through
        /// GravityCurve, doubled first inside a warp gate. For example, a tilt of 0.1 gives
        /// swapPower 0.25 normally and 0.4 in a gate. A tilt inside the dead zone while turning
        /// starts a slide back to centre.
        /// </summary>
        void InputControl() {
			if(Data.UsersInfo.FingerControl){
				if(dirc == ControlDirction.Right) swapPower = 0.6f;
				else if(dirc == ControlDirction.Left) swapPower = -0.6f;
			}else{
                float acce = Input.acceleration.x;
                if (acce >= 0.02f) {
                    if(inWarpGate) acce *= 2;
                    if(swapPower < 1)
                        swapPower = GravityCurve.Evaluate(acce);
                    RightAction();
                } else if (acce <= -0.02f) {
                    if(inWarpGate) acce *= 2;
                    if(swapPower > -1)
                        swapPower = -GravityCurve.Evaluate(-acce);
					LeftAction();
                } else if(ViceAction == Action.Left || ViceAction == Action.Right){
                    SlideAction();
                }
			}
        }
		
		/// <summary>
		/// Reacts only to a change of direction, so holding or repeating a button does not restart
		/// the action.
		/// </summary>
		public void PhoneButton(ControlDirction dir){
			if(dirc != dir){
				dirc = dir;
				if(dirc == ControlDirction.Left) LeftAction();
				else if(dirc == ControlDirction.Right) RightAction();
				else if(dirc == ControlDirction.Null) SlideAction();
			}
		}

		/// <summary>
		/// Fuel is not spent inside a warp gate, and nitro recovers except while boosting. Distance
		/// scoring fires once z passes RunDistance + 5. For example, with RunDistance 100 and z
		/// 105.7, the score gains (int)5.7 * 10 = 50, and RunDistance becomes 105.
		/// </summary>
		void RunTime() {
            if(!inWarpGate){
                motor.CostOil (DeltaTime);
            }
            if(MainAction != Action.SpeedUp)
			    motor.RestoreNo2 (DeltaTime);

			// Brake
			if(motor.runTime <= 0f && MainAction != Action.Brake){
				// The Brake check stops this from restarting the brake, and with it EndEvent, on
				// every frame.
				BrakeAction();
			}
			
			// score
			if(mTran.position.z > RunDistance + MinDis){
				player.score += (int)(mTran.position.z - RunDistance) * ScoreRun;
				RunDistance = (int)mTran.position.z;
			}
			
			MotorSound.pitch = speed / PitchSpeed;
		}

        /// <summary>
        /// ShowCombo fires on every frame of the countdown. Once the timer drops below zero, the
        /// count and timer are cleared and HideCombo fires once.
        /// </summary>
        void CountCombo() {
			if(comboTime > 0f){
                comboTime -= DeltaTime;
				if(ShowCombo != null) ShowCombo();
			}else if(comboTime < 0f){
                comboTime = 0f;
                comboCount = 0;
				if(HideCombo != null) HideCombo();
			}
		}
		
		void MotorAction() {
			Wheel_Front.Rotate(speed * DeltaTime * 10, 0f, 0f, Space.Self);
			Wheel_Back.Rotate(speed * DeltaTime * 10, 0f, 0f, Space.Self);
			
            // Floats the bike up slowly at 0.2 units per second while it sits below y = 0 on the
            // ground.
            if(standGround) {
                if(mTran.position.y < 0f) {
                    mTran.Translate(new Vector3(0f, DeltaTime * FloatSpeed, 0f));
                }
            }
		}

		/// <summary>
		/// Does nothing while airborne. The curve scales the rate by how far speed is from the
		/// target. For example, with a target of 40 and a speed of 20, the ratio is 0.5, the curve
		/// gives 2, and the rate is double the acceleration.
		/// </summary>
		void SpeedControl(float highSpeed, float accleration, float deceleration) {
			if(standGround && !MathD.isEqual(speed, highSpeed)){
				float curve = SpeedCurve.Evaluate(speed / highSpeed);
				if(speed < highSpeed){
					RealtimeAcc = accleration * curve;
				}else{
					RealtimeAcc = -deceleration * curve;
				}
				speed += RealtimeAcc * FixedTime;
			}
		}
		
		/// <summary>
		/// Changes speed by fixed rates with no curve, so each step has the same size regardless of
		/// distance to the target.
		/// </summary>
		void SpeedControlByTime(float highSpeed, float accleration, float deceleration) {
			if(!MathD.isEqual(speed, highSpeed)){
				if(speed < highSpeed){
					speed += accleration * FixedTime;
				}else{
					speed -= deceleration * FixedTime;
				}
			}
		}
		
		/// <summary>
		/// The curve value is non-negative, so the sign of swapPower supplies the direction.
		/// </summary>
		float GetSwapSpeed() {
			float res = SwapCurve.Evaluate(swapPower + 1f);
			res = (swapPower > 0) ? res : -res;
			return res;
		}

        /// <summary>
        /// Caps upward velocity at 9 to stop bounces from launching the bike. Falling velocity
        /// passes through unchanged.
        /// </summary>
        float GetJumpSpeed() {
            return rigid.velocity.y > JumpMaxSpeed ? JumpMaxSpeed : rigid.velocity.y;
        }

        /// <summary>
        /// true switches to the collider group used while tumbling; false restores the single box.
        /// </summary>
        void UsedMotorCollide(bool used) {
            Collider.enabled = !used;
            MotorCollider.SetActive(used);
        }

        /// <summary>
        /// Entering or leaving a gate resets the run to a plain Run. It clears steering, combo,
        /// particles and scrape sound, and straightens all rotations. Inside a gate, gravity and
        /// the box collider are off, and all movement goes through CharCollider.Move.
        /// </summary>
        public void IntoWarpGate(bool into) {
            inWarpGate = into;
            Collider.enabled = !into;
            rigid.useGravity = !into;
            MotorCollider.SetActive(false);
            CharCollider.enabled = into;
            swapPower = 0;
            comboTime = -1;
            MainAction = Action.Run;
            ViceAction = ExtraAction = Action.Null;
            ParticleManager.CloseAll();
            AudioManager.Stop(ResourceManager.SO_Sidewipe);
            CameraControl.Self.Follow_AxisX = !into;
            CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
            MotorBody.localEulerAngles = new Vector3(0, 0, 0);
            mTran.rotation = Quaternion.identity;
            if(WarpGateEvent != null) WarpGateEvent(into);
        }

        // 虚空的世界
        void InUniverse() {
            if(inWarpGate) {
                Vector3 offset = (Vector3.zero - mTran.position) * DeltaTime * 1f;
                offset = new Vector3(0, offset.y, 0);
                CharCollider.Move(offset);
                if(ViceAction != Action.Left && ViceAction != Action.Right){
                    RecoverAngle();
                }
                Vector3 angles = MotorBody.localEulerAngles;
                MotorBody.localEulerAngles = new Vector3(angles.x, angles.y, MotorBody.position.x * 8);
            }
        }

        /// <summary>
        /// Eases yaw back toward 0 at a rate of 3 * deltaTime, only when yaw is outside the 1..359
        /// window.
        /// </summary>
        void RecoverAngle() {
            float power = 3f;
            float angleY = mTran.rotation.eulerAngles.y;
            if(angleY > 1 && angleY < 359){
                Vector3 angles = mTran.localEulerAngles;
                float lerpY = Mathf.LerpAngle(angles.y, 0, DeltaTime * power);
                mTran.localEulerAngles = new Vector3(angles.x, lerpY, angles.z);
            }
        }

        /// <summary>
        /// A Ground contact matters only while airborne, and the landing sound is suppressed during
        /// the start countdown. The checks form one else-if chain, so a Ground hit while already
        /// grounded matches no branch.
        /// </summary>
        void OnCollisionEnter(Collision collision) {
            string objTag = collision.gameObject.tag;
            if(!standGround && objTag == Tag.Ground) {
                standGround = true;
                if(MainAction != Action.BeginRun) AudioManager.Play(ResourceManager.SO_Fall);
            } else if(objTag == Tag.Vehicle) {
                HitVehicle(collision.gameObject.GetComponent<Vehicle>());
            } else if(objTag == Tag.RoadBlock) {
                HitRoadBlock(collision.gameObject);
            } else if(objTag == Tag.Train) {
                HitTrain(collision.gameObject);
            } else if(objTag == Tag.Fence) {
                HitFence(collision.gameObject);
            }
        }

        /// <summary>
        /// Ignored when the car's own collider is disabled.
        /// </summary>
        void HitVehicle(Vehicle car) {
            if(!car.coll.enabled) return;
            TumbleAction();
        }
		
		/// <summary>
		/// Unless invincible, speed drops by 30% (40 becomes 28). The block is flicked either way.
		/// </summary>
		void HitRoadBlock(GameObject block) {
            if(!player.IsInvincible()){
				speed *= BlockDamp;
            }
			FlickRoadBlock(block);
		}
		
		void HitTrain(GameObject block) {
			TumbleAction();
		}
        
        void HitFence(GameObject block){
            if(player.IsInvincible()){
				speed *= BlockDamp;
			}
            FlickFence(block);
        }
        
        /// <summary>
        /// Throws the block up with a force of 500 and forward with speed * 50, then returns it to
        /// the pool after 5 seconds.
        /// </summary>
        public void FlickRoadBlock(GameObject block){
			Rigidbody rig = block.GetComponent<Rigidbody>();
			rig.AddForce(new Vector3(0f, HitDis * 1000, speed * BlockSpeed));
			PoolManager.TimingDestory(5f, block);
			AudioManager.Play(ResourceManager.SO_Block);
        }
        
        void FlickFence(GameObject block){
			Rigidbody rig = block.GetComponent<Rigidbody>();
			// The fence body is made non-kinematic so that the force below can move it.
			rig.isKinematic = false;
			rig.AddForce(new Vector3(0f, HitDis * 400, speed * BlockSpeed));
			AudioManager.Play(ResourceManager.SO_Block);
        }

        /// <summary>
        /// Ignored during Tumble or Brake. Unfreezing X lets the rigidbody move sideways; Slide
        /// freezes it again when steering settles.
        /// </summary>
        void LeftAction() {
			if(ViceAction != Action.Left && MainAction != Action.Tumble && MainAction != Action.Brake){
				ViceAction = Action.Left;
				Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
			}
		}

        void RightAction() {
			if(ViceAction != Action.Right && MainAction != Action.Tumble && MainAction != Action.Brake){
				ViceAction = Action.Right;
				Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
			}
		}

		/// <summary>
		/// Has no state guard, so it interrupts a turn from any MainAction.
		/// </summary>
		public void SlideAction() {
            ViceAction = Action.Slide;
            Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
        }

		/// <summary>
		/// Skipped during Spray and in warp gates. The deceleration is fixed from the current
		/// speed, so 30 m/s drops by 10 per second and stops in three seconds.
		/// </summary>
		void BrakeAction() {
			if(MainAction != Action.Spray && !inWarpGate){
				MainAction = Action.Brake;
				BrakeAcce = speed / BrakeTime;
				BrakeWait = 1f;
	            if (EndEvent != null) EndEvent();
			}
		}

		/// <summary>
		/// Returns whether the dash took effect. Each one extends the combo window and adds
		/// comboCount * ScoreCombo points, so the third combo in a row adds 3 * ScoreCombo.
		/// </summary>
		public bool DashAction() {
            bool increase = false;
			if(MainAction != Action.Spray && MainAction != Action.Tumble){
                MainAction = Action.Dash;
                if (DashTime < ComboDruing) DashTime = ComboDruing;
				CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Far);
                ParticleManager.Turbo(true);
                AudioManager.Play(ResourceManager.SI_Turbo);
                comboTime = ComboDruing;
                comboCount++;
                player.score += comboCount * ComboTrigger.ScoreCombo;
                increase = true;
            }
            return increase;
        }

        /// <summary>
        /// The same as DashAction but without any combo or score. The dash lasts at least the given
        /// time.
        /// </summary>
        public void DashActionNoCombo(float time) {
            if(MainAction != Action.Spray && MainAction != Action.Tumble){
                MainAction = Action.Dash;
                if (time > DashTime) DashTime = time;
                CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Far);
                ParticleManager.Turbo(true);
                AudioManager.Play(ResourceManager.SI_Turbo);
            }
        }
        public void DashActionNoCombo() {
            DashActionNoCombo(ComboDruing);
        }

        /// <summary>
        /// Replaces MainAction unconditionally, whatever the current state.
        /// </summary>
        public void SprayAction(float time) {
			MainAction = Action.Spray;
			if(time > DashTime) DashTime = time;
			CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Far);
            ParticleManager.Turbo(true);
			AudioManager.Play(ResourceManager.SI_Turbo);
			motor.SetSpray(speed);
		}

        /// <summary>
        /// -1 and 1 choose the side the rub particles appear on, and 0 ends the scrape. Each scrape
        /// call also cuts steering by 30%.
        /// </summary>
        public void SidewipeAction(int side) {
            if(side != 0) {
                if(side == -1) {
                    ParticleManager.Rub(true, true);
                } else if(side == 1) {
                    ParticleManager.Rub(true, false);
                }
                swapPower *= 0.7f;
                ExtraAction = Action.Sidewipe;
				AudioManager.Keep(ResourceManager.SO_Sidewipe);
            } else {
                ExtraAction = Action.Null;
				ParticleManager.Rub(false, false);
				AudioManager.Stop(ResourceManager.SO_Sidewipe);
            }
        }
		
		/// <summary>
		/// Does nothing if already tumbling, in a warp gate or invincible. The force is clamped: 30
		/// MPH gives 60, raised to 100; 300 MPH gives 600, lowered to 500. Speed is then capped at
		/// 15.
		/// </summary>
		public void TumbleAction() {
            if(MainAction == Action.Tumble || inWarpGate || player.IsInvincible()) return;
            MainAction = Action.Tumble;
            ViceAction = ExtraAction = Action.Null;
            player.EndState();
            Shadow.SetActive(false);
            comboTime = -1;
            ParticleManager.CloseAll();
            standGround = false;
            UsedMotorCollide(true);
			AudioManager.Stop(ResourceManager.SO_Sidewipe);
			
			// Every position and rotation axis is released so the explosion force and torque can
			// throw the bike freely.
			Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
			Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionY);
			Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionZ);
			Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezeRotationX);
			Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezeRotationY);
			Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezeRotationZ);
			
            float spower = MPH * TumblePower;
			if(spower < TumblePowerMin) spower = TumblePowerMin;
			if(spower > TumblePowerMax) spower = TumblePowerMax;
			rigid.AddExplosionForce(spower, mTran.position, 5);
			rigid.AddTorque(new Vector3(Random.Range(90, 180), Random.Range(90, 180), Random.Range(90, 180)));
			Anim.Detach();
			Ragdoll.ragdolled = true;
			Ragdoll.AddForce(mTran.forward * (spower / 25));
			speed = speed > TumbleSpeed ? TumbleSpeed : speed;

            TumbleTime = TumbleCold;
            AudioManager.Play(ResourceManager.SO_Pileup);
        }

        /// <summary>
        /// Called when TumbleTime runs out. It puts the bike at x = 0 and a small height on the
        /// whole z position, and stands it up at zero speed.
        /// </summary>
        void ResetAction() {
            MainAction = Action.Run;
            swapPower = speed = comboCount = 0;
            Shadow.SetActive(true);
            UsedMotorCollide(false);
            mTran.position = new Vector3(0f, FloatSpeed, (int)mTran.position.z);
			mTran.rotation = Quaternion.identity;
			MotorBody.rotation = Quaternion.identity;
            CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);

            List<GameObject> vehicles = PoolManager.GetAllVehicle();
            // Any non-exploding car at or behind z + 50 is disabled, which clears the road just
            // ahead.
            float distance = mTran.position.z + ResetRange;
            for (int i = 0, imax = vehicles.Count; i < imax; i++) {
                Car car = vehicles[i].GetComponent<Car>();
                if(car.MainAction != Action.Explode) {
                    if(car.mTran.position.z <= distance) vehicles[i].SetActive(false);
                }
            }
			List<GameObject> trains = PoolManager.GetActiveObjects(ResourceManager.Train);
			for(int i = 0, imax = trains.Count; i < imax; i ++){
				trains[i].SetActive(false);
			}

            // Position Y and Z stay unfrozen, so gravity and forward motion still work.
            Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
            Constraint.Freeze(rigid, RigidbodyConstraints.FreezeRotationY);
            Constraint.Freeze(rigid, RigidbodyConstraints.FreezeRotationZ);
            Constraint.Freeze(rigid, RigidbodyConstraints.FreezeRotationX);
            Ragdoll.ragdolled = false;
            Anim.Idle();
        }

        /// <summary>
        /// isSpeedUp is always recorded, so Dash can resume boosting afterwards. The state itself
        /// changes only between Run and SpeedUp.
        /// </summary>
        public void SpeedUpAction(bool isUp) {
            isSpeedUp = isUp;
            if(isUp) {
                if(MainAction == Action.Run){
                    MainAction = Action.SpeedUp;
                    ParticleManager.Turbo(true);
                    AudioManager.Play(ResourceManager.SI_Turbo);
                    CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Far);
                }
            }else{
                if(MainAction == Action.SpeedUp){
                    MainAction = Action.Run;
                    ParticleManager.Turbo(false);
                    CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
                }
            }
        }

        /// <summary>
        /// Holds forward velocity at the start speed until the countdown reaches 1. It then sets
        /// the scoring baseline at the current z.
        /// </summary>
        void BeginRun() {
            rigid.velocity = new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
			if(GameUI.CountdownTime <= 1f){
				MainAction = Action.Run;
				RunDistance = (int)mTran.position.z;
				CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
				if(BeginEvent != null) BeginEvent();
			}
        }

        /// <summary>
        /// While scraping, speed is left to Sidewipe.
        /// </summary>
        void Run() {
            if(ExtraAction != Action.Sidewipe) SpeedControl(motor.maxSpeed, motor.acceleration , motor.acceleration);
            if(inWarpGate) {
                CharCollider.Move(new Vector3(0f, 0f, speed * FixedTime));
            } else {
                rigid.velocity = new Vector3(rigid.velocity.x, GetJumpSpeed(), speed);
            }
        }

        /// <summary>
        /// Outside a gate, sideways speed is zeroed once x is at or past -6. The body lean moves
        /// 10% per step toward 30 * -swapPower degrees; for example, swapPower -0.5 gives a
        /// 15-degree target.
        /// </summary>
        void Left() {
            if(inWarpGate){
                CharCollider.Move(new Vector3(GetSwapSpeed() * FixedTime * 0.5f, 0, 0));
				float angleY = mTran.rotation.eulerAngles.y;
                if(angleY < RightAngle + RotationOffset || angleY > LeftAngle){
					mTran.Rotate(0f, -Rorate * DeltaTime, 0f, Space.Self);
                }
            }else{
				float v = mTran.position.x > -6f ? GetSwapSpeed() : 0f;
				rigid.velocity = new Vector3(v, rigid.velocity.y, rigid.velocity.z);
				
				// curve
				float curve = Rorate * -swapPower;
				float axis = MotorBody.rotation.eulerAngles.z;
				axis = Mathf.LerpAngle(axis, curve, AngleStrength);
				MotorBody.rotation = Quaternion.Euler(0f, 0f, axis);
			}
		}

        /// <summary>
        /// Mirrors Left, with the lane limit at x = 6 and yaw rotating the other way.
        /// </summary>
        void Right() {
            if(inWarpGate){
                CharCollider.Move(new Vector3(GetSwapSpeed() * FixedTime * 0.5f, 0, 0));
				float angleY = mTran.rotation.eulerAngles.y;
                if(angleY < RightAngle || angleY > LeftAngle - RotationOffset){
					mTran.Rotate(0f, Rorate * DeltaTime, 0f, Space.Self);
                }
            }else{
				float v = mTran.position.x < 6f ? GetSwapSpeed() : 0f;
				rigid.velocity = new Vector3(v, rigid.velocity.y, rigid.velocity.z);
				
				// curve
				float curve = Rorate * -swapPower;
				float axis = MotorBody.rotation.eulerAngles.z;
				axis = Mathf.LerpAngle(axis, curve, AngleStrength);
				MotorBody.rotation = Quaternion.Euler(0f, 0f, axis);
			}
		}

        /// <summary>
        /// Each step decays swapPower by 10% (0.5 becomes 0.45) and eases the lean toward 0. When
        /// both count as zero, steering ends and X is frozen again. Inside a gate, the slide ends
        /// at once.
        /// </summary>
        void Slide() {
			if(inWarpGate){
				ViceAction = Action.Null;
				return;
			}
				
			// direction
			if(!MathD.isEqual(swapPower, 0f)){
				swapPower = Mathf.Lerp(swapPower, 0f, AngleStrength);
				float v = (mTran.position.x > -6f && mTran.position.x < 6f) ? GetSwapSpeed() : 0f;
				rigid.velocity = new Vector3(v, rigid.velocity.y, rigid.velocity.z);
			}
			
			// curve
			float axis = MotorBody.rotation.eulerAngles.z;
			if (!MathD.isEqual(axis, 0f)) {
				axis = Mathf.LerpAngle(axis, 0f, AngleStrength);
				MotorBody.rotation = Quaternion.Euler(0f, 0f, axis);
			}
			
			// break
			if(MathD.isEqual(swapPower, 0f) && MathD.isEqual(axis, 0f)){
				ViceAction = Action.Null;
				Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
			}
		}

        /// <summary>
        /// If runTime is back above zero, the run resumes in Run, or in Tumble while its cooldown
        /// is left. Otherwise speed falls at BrakeAcce. After a stop and a one-second wait, with
        /// GameUI.isStats set, the component disables itself and computes the statistics.
        /// </summary>
        void Brake() {
			if(motor.runTime > 0f){
                if (TumbleTime > 0f) {
                    MainAction = Action.Tumble;
                } else {
                    MainAction = Action.Run;
                    CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
                }
            }else if(speed > 0f){
				speed -= BrakeAcce * FixedTime;
                if(!Ragdoll.ragdolled)rigid.velocity = new Vector3(rigid.velocity.x, GetJumpSpeed(), speed);
			}else{
				speed = 0f;
				BrakeWait -= FixedTime;
				if(BrakeWait <= 0f && GameUI.isStats){
                    enabled = false;
					Stat.StatisticsGame();
				}
			}
		}

        /// <summary>
        /// When CostNO2 reports false, the boost ends and the bike returns to Run.
        /// </summary>
        void SpeedUp() {
			if(motor.CostNO2(FixedTime)){
                if(ExtraAction != Action.Sidewipe) SpeedControl(motor.limitSpeed, motor.speedup, motor.acceleration);
                if(inWarpGate) {
                    CharCollider.Move(new Vector3(0f, 0f, speed * FixedTime));
                } else {
                    rigid.velocity = new Vector3(rigid.velocity.x, GetJumpSpeed(), speed);
                }
            } else {
                MainAction = Action.Run;
                ParticleManager.Turbo(false);
                CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
            }
        }

        /// <summary>
        /// When the timer expires, the bike goes back to SpeedUp if boost is still held, otherwise
        /// to Run.
        /// </summary>
        void Dash() {
			DashTime -= FixedTime;
            if(DashTime < 0f) {
                if(isSpeedUp) {
                    MainAction = Action.SpeedUp;
                } else {
                    MainAction = Action.Run;
					CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
                    ParticleManager.Turbo(false);
                }
            } else {
                SpeedControl(motor.limitSpeed, motor.dash, motor.dash);
                rigid.velocity = new Vector3(rigid.velocity.x, GetJumpSpeed(), speed);
            }
        }

		/// <summary>
		/// Moves toward limitSpeed at the fixed SpraySpeed rate until DashTime expires.
		/// </summary>
		void Spray() {
			DashTime -= FixedTime;
			if(DashTime < 0f){
				MainAction = Action.Run;
				CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
				ParticleManager.Turbo(false);
			}else{
				SpeedControlByTime(motor.limitSpeed, motor.SpraySpeed, motor.dash);
                rigid.velocity = new Vector3(rigid.velocity.x, GetJumpSpeed(), speed);
			}
		}

        /// <summary>
        /// When not invincible, speed above startSpeed falls by WipeSpeed per second, and below it
        /// stays unchanged. Only the Bumper, RepelField and Eidolon forms of invincibility keep
        /// accelerating.
        /// </summary>
        void Sidewipe() {
            if(player.IsInvincible()){
                if(player.Bumper.activeSelf || player.RepelField.activeSelf || player.Eidolon){
                    SpeedControl(motor.maxSpeed, motor.acceleration , motor.acceleration);
                }
            }else{
                SpeedControlByTime(motor.startSpeed, 0, WipeSpeed);
            }
		}

        /// <summary>
        /// Passing -speedup as the acceleration makes speed below maxSpeed fall by speedup each
        /// second while the cooldown runs.
        /// </summary>
        void Tumble() {
            TumbleTime -= FixedTime;
            SpeedControlByTime(motor.maxSpeed, -motor.speedup, motor.speedup);
            if (TumbleTime <= 0f) {
                ResetAction();
            }
        }

		/// <summary>
		/// F1 shows the live data panel and F2 the statistics panel; they are mutually exclusive.
		/// </summary>
		void OnGUI(){
			if(isShowData){
                GUI.BeginGroup(new Rect(0, 0, 160, 800));
                GUI.DrawTexture(new Rect(0, 0, 165, 800), Bg, ScaleMode.StretchToFill);
				GUILayout.Button("帧  数: " + FrameNumber.Rate.ToString("f1"));
				GUILayout.Button("主动作: " + MainAction.ToString());
				GUILayout.Button("副动作: " + ViceAction.ToString());
				GUILayout.Button("末动作: " + ExtraAction.ToString());
				GUILayout.Button("速  度: " + speed.ToString("f2") + "m/s");
				GUILayout.Button("加  速: " + RealtimeAcc.ToString("f2") + "m/s");
				GUILayout.Button("时  速: " + MPH + "km/h");
				GUILayout.Button("转弯力: " + swapPower.ToString("f2"));
                GUILayout.Button("油  量: " + motor.runTime.ToString("f1") + "/" + motor.maxTime.ToString("f1"));
				GUILayout.Button("氮  气: " + motor.NO2.ToString("f1") + "/100");
				GUILayout.Button("地  面: " + (standGround ? "O" : "X"));
				GUILayout.Button("布娃娃: " + (Ragdoll.ragdolled ? "O" : "X"));
				GUILayout.Button("视  角: " + CameraControl.ModeIndex + "/" + CameraControl.distanceType.ToString());
				GUILayout.Button("连  击: " + comboCount + " >> " + comboTime.ToString("f2"));
				GUILayout.Button("关  卡: " + roadManager.GetLevelStr() + " >> " + roadManager.GetLevelPrecent().ToString("f2"));
				GUILayout.Button("场  景: " + roadManager.LevelCurrent + " >> " + roadManager.LevelNext);
				GUILayout.Button("  NO2 : " + (isSpeedUp ? "O" : "X"));
				GUILayout.TextArea ("1=护盾 2=磁铁\n3=推进器 4=隐身\n5=斥力场 6=燃油\nQ=无限油量\nE=无限氮气\nR=摔倒\nT=停止\nTab=切换视角\nF1=显示面板\nF2=任务数据");
                GUI.EndGroup();
			}else if(isShowStat){
                GUI.BeginGroup(new Rect(0, 0, 160, 800));
                GUI.DrawTexture(new Rect(0, 0, 160, 800), Bg, ScaleMode.StretchToFill);
				GUILayout.Button("===任务统计===");
                GUILayout.TextArea(Stat.ToString());
                GUI.EndGroup();
			}
		}

        /// <summary>
        /// A single else-if chain handles only one key per frame. F uses GetKey, so each held frame
        /// adds 10000 points.
        /// </summary>
        void LateUpdate() {
            if (Input.GetKeyDown(KeyCode.F1)) {
				isShowData = !isShowData;
				if(isShowData) isShowStat = false;
            } else if (Input.GetKeyDown(KeyCode.F2)) {
				isShowStat = !isShowStat;
				if(isShowStat) isShowData = false;
            } else if(Input.GetKeyDown(KeyCode.Alpha1)) {
                ItemManager.UseFreeItem("Bumper");
            } else if(Input.GetKeyDown(KeyCode.Alpha2)) {
                ItemManager.UseFreeItem("Magnet");
            } else if(Input.GetKeyDown(KeyCode.Alpha3)) {
                ItemManager.UseFreeItem("Propeller");
            } else if(Input.GetKeyDown(KeyCode.Alpha4)) {
                ItemManager.UseFreeItem("Eidolon");
            } else if(Input.GetKeyDown(KeyCode.Alpha5)) {
                ItemManager.UseFreeItem("RepelField");
            } else if(Input.GetKeyDown(KeyCode.Alpha6)) {
                ItemManager.UseFreeItem("ReserveFuel");
            } else if(Input.GetKeyDown(KeyCode.Q)) {
                motor.isLimitOil = !motor.isLimitOil;
            } else if(Input.GetKeyDown(KeyCode.E)) {
                motor.isLimitNO2 = !motor.isLimitNO2;
            } else if(Input.GetKeyDown(KeyCode.R)) {
                TumbleAction();
            } else if(Input.GetKey(KeyCode.F)) {
            	player.score += 10000;
			} else if(Input.GetKeyDown(KeyCode.T)) {
                // Sets runTime to 2 with the fuel limit on, so braking starts once the remaining
                // runTime is used up.
                motor.isLimitOil = true;
                motor.runTime = 2;
            } else if (Input.GetKeyDown(KeyCode.Tab)) {
                // Wraps the index back to 0 after the third camera mode.
                if(++ModeIndex >= DisModes.Length) ModeIndex = 0;
                CameraControl.ChangeDistanceMode(DisModes[ModeIndex]);
            }
		}
}
