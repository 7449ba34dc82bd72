/*
 * Plays the player's visual effects through static methods, so any script can call them without a
 * reference. Start finds the player by tag and caches its effect children and the two road-wind
 * particle systems in static fields, so every static call depends on Start having already run in
 * the scene. Held effects are switched with a bool, and one-shot effects restart by being toggled
 * off and on. Pooled effects come from PoolManager. Update keeps the road wind ahead of the player
 * and scaled to control.MPH.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
	//Static Manager
	private static Transform PlayerTran;
	private static MotorControl control;
	private static GameObject MagnetEff;
	private static GameObject PileupEff;
	private static GameObject RepelFieldEff;
	private static GameObject RubEffL;
	private static GameObject RubEffR;
	private static GameObject ShockwaveEff;
	private static GameObject SpeedWindEff;
	private static GameObject SprayEff;
	
	private static GameObject NO2Eff;

	private static Transform RoadWindEff;
	private static ParticleSystem Left_Wind;
	private static ParticleSystem Right_Wind;

	/// <summary>
	/// Distance in z that the road-wind emitters are kept ahead of the player.
	/// </summary>
	private const int RoadWindDis = 80;
	//速度小於100KM/H不會出現速度線
	private const int WindMin = 100;

	void Start ()
	{
		PlayerTran = GameObject.FindGameObjectWithTag (Tag.Player).transform;
		control = PlayerTran.GetComponent<MotorControl> ();
		MagnetEff = PlayerTran.Find ("Effect/MagnetEff").gameObject;
		PileupEff = PlayerTran.Find ("Effect/PileupEff").gameObject;
		RepelFieldEff = PlayerTran.Find ("Effect/RepelFieldEff").gameObject;
		RubEffL = PlayerTran.Find ("Effect/RubEffL").gameObject;
		RubEffR = PlayerTran.Find ("Effect/RubEffR").gameObject;
		ShockwaveEff = PlayerTran.Find ("Effect/ShockwaveEff").gameObject;
		SpeedWindEff = PlayerTran.Find ("Effect/SpeedWindEff").gameObject;
		SprayEff = PlayerTran.Find ("Effect/SprayEff").gameObject;
		NO2Eff =PlayerTran.Find("MotorBody/NO2Eff").gameObject;
		RoadWindEff=GameObject.Find("RoadWindEff").transform;
		Left_Wind=RoadWindEff.Find("Left_Wind").GetComponent<ParticleSystem>();
		Right_Wind=RoadWindEff.Find("Right_Wind").GetComponent<ParticleSystem>();
	}
	
	void Update ()
	{
		WindEffect();
	}
	
	public static void Spray (bool active)
	{
		SprayEff.SetActive (active);
	}
	
	public static void Pileup ()
	{
		//SetActive關閉才能啟用
		PileupEff.SetActive(false);
		PileupEff.SetActive(true);
	}
	
	public static void Turbo (bool active)
	{
		NO2Eff.SetActive(active);
		SpeedWindEff.SetActive(active);
	}
	
	public static void Magnet (bool active)
	{
		MagnetEff.SetActive(active);
	}
	
	public static void RepelField (bool active)
	{
		RepelFieldEff.SetActive (active);
	}
	
	public static void Shockwave ()
	{
		//SetActive關閉才能啟用
		ShockwaveEff.SetActive(false);
		ShockwaveEff.SetActive(true);
	}
	
	/// <summary>
	/// Turning on lights only the requested side and leaves the other side as it was; turning off
	/// ignores left and clears both sides.
	/// </summary>
	public static void Rub (bool active, bool left)
	{
		if(active)
			if(left) RubEffL.SetActive(true);
			else RubEffR.SetActive(true);
		else
		{
			RubEffL.SetActive(false);
			RubEffR.SetActive(false);
		}
	}
	
	//撿到金幣的特效
	public static void PickupGold (GameObject trigger)
	{
		// Takes a new pooled instance for each pickup; FollowCamera.Active receives the trigger's
		// transform before the particles play.
		GameObject pickEff = PoolManager.GetObject(ResourceManager.PickupGoldEff);
		pickEff.GetComponent<FollowCamera>().Active(trigger.transform);
		pickEff.GetComponent<ParticleSystem>().Play();
	}
	
	//被炸到的爆炸特效
	public static void ExplodeRacer (GameObject trigger)
	{
		GameObject explodeEff = PoolManager.GetObject(ResourceManager.ExplodeEff);
		// The pooled explosion is moved to the hit object's position before it is shown and
		// played.
		explodeEff.transform.position=trigger.transform.position;
		explodeEff.SetActive(true);
		explodeEff.GetComponent<ParticleSystem>().Play();
	}
	
	//遊戲結束，關閉特效
	public static void CloseAll ()
	{
		// Clears only the held effects; the one-shot Pileup and Shockwave effects are not touched.
		Spray(false);
		Turbo(false);
		Magnet(false);
		RepelField(false);
		Rub(false, false);
	}
	
	//風吹效果根據移動速度放大
	public static void WindEffect ()
	{
		// Recentred every frame at x=0, 80 units ahead of the player in z, whatever lane the
		// player is in.
		RoadWindEff.position=new Vector3(0, 0, PlayerTran.position.z + RoadWindDis);
		int mph = control.MPH;
		if (mph < WindMin)
		{
			// Left_Wind's active flag stands for both emitters, since they are always switched
			// together here; the check avoids calling SetActive every frame.
			if (Left_Wind.gameObject.activeSelf)
			{
				Left_Wind.gameObject.SetActive(false);
				Right_Wind.gameObject.SetActive(false);
			}
		}
		else
		{
			if (!Left_Wind.gameObject.activeSelf)
			{
				Left_Wind.gameObject.SetActive(true);
				Right_Wind.gameObject.SetActive(true);
			}
			// Emission rate and start speed both scale with speed. At MPH 150 the rate is 150/20 =
			// 7 (integer division) and the start speed is 150; at exactly 100 the rate is 5.
			int rate=mph / 20;
			Left_Wind.emissionRate = rate;
			Left_Wind.startSpeed = mph;

			Right_Wind.emissionRate = rate;
			Right_Wind.startSpeed = mph;
		}
	}

	//供NPC車輛使用
	//被炸到的爆炸特效
	public static void Explode (GameObject trigger, bool active)
	{
		// Looks up a child named ExplodeEff on the given object, so each NPC vehicle uses its own
		// effect rather than a pooled one.
		GameObject explodeEff = trigger.transform.Find("ExplodeEff").gameObject;
		explodeEff.SetActive(active);
	}
	
	//供NPC車輛使用
	//衝到加速面板特效啟動
	public static void Burn (GameObject trigger, bool active)
	{
		// Same child lookup as Explode, but for a child named BurnEff.
		GameObject burnEff = trigger.transform.Find("BurnEff").gameObject;
		burnEff.SetActive(active);
	}

}
