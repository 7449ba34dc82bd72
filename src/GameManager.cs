/*
 * Scene setup that applies collision and shadow settings, then chooses the player's motorcycle. It
 * publishes that bike's data in the static currentMotor for other components to read. Awake orders
 * the steps so collision rules exist before the bike object is created or activated.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject Motor;
	//试用的ID号
	public static int TryoutID = 0;
	/// <summary>
	/// 摩托车的数据
	/// 在GameManager中创建
	/// 其他地方均可读取
	/// 问题是在进入游戏后，UnityEditor中会按顺序调用getter
	/// 多次调用的核心模块有GameManager、GameUI、MotorControl；务必首先创建数据
	/// </summary>
    public static MotorData currentMotor;

    /// <summary>
    /// InitGameSetting runs first, so the layer rules are in place before InitPlayer spawns and
    /// activates the vehicle.
    /// </summary>
    void Awake()
    {
		InitGameSetting();
		InitPlayer();
    }

	void InitGameSetting()
	{
		//忽种碰撞层
		Constraint.IgnoreLayer(Layer.Vehicle, Layer.Ground);
		Constraint.IgnoreLayer(Layer.Vehicle, Layer.RoadBlock);
		Constraint.IgnoreLayer(Layer.Vehicle, Layer.SpringBoard);
		//阴影设置
		GameObject.Find("Sun").GetComponent<Light>().shadows = Data.UsersInfo.Shadow ? LightShadows.Hard : LightShadows.None;
	}

	//检查预设摩托是否已存在
	//如果没有，则创建
	//如果是试用，进行替换
	void InitPlayer()
	{
		// An active bike already placed in the scene takes priority, and its ID is read from its
		// object name.
		if (Motor != null && Motor.activeSelf)
		{
			currentMotor = new MotorData();
			// Takes the two characters at index 5 and 6 of the name, so a name like "Motor07"
			// gives ID 7.
			currentMotor.ID = int.Parse(Motor.name.Substring(5,2));
			Motor.GetComponent<Motor>().Data = currentMotor;
		}
		else
		{
			currentMotor = null;
			// A positive TryoutID swaps in that bike, marks it Lock and syncs the saved motor
			// list. Otherwise the saved selected ID is used.
			if (TryoutID>0)
			{
				currentMotor = MotorManager.GetMotor(TryoutID);
				currentMotor.State = MotorData.MotorState.Lock;
				Data.MotorsInfo.Synchronize(MotorManager.Motors);
			}
			else
			{
				currentMotor = MotorManager.GetMotor(Data.MotorsInfo.ID);
			}
			// The prefab is looked up by ID, then Sign_Motor, then name, so ID 3 and name X give
			// "3" + sign + "X".
			Motor = Instantiate(ResourceManager.GetMotor(currentMotor.ID + ResourceManager.Sign_Motor.ToString() + currentMotor.Name)) as GameObject;
			
			Motor.GetComponent<Motor>().SetMotorData(currentMotor);
			// The spawn point is 0.5 units above the origin.
			Motor.transform.position = new Vector3(0, 0.5f, 0);
			Motor.SetActive(true);
		}
	}
}
