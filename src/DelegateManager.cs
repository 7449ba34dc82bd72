/*
 * Resets the static event delegates of many game components to null, then calls Timer.GC, so no
 * handler from an earlier scene is invoked.
 */
using UnityEngine;

public class DelegateManager : MonoBehaviour
{

	/// <summary>
	/// Awake runs before any Start in the scene, so subscriptions made in Start callbacks are not
	/// wiped by this reset.
	/// </summary>
	void Awake()
	{
		// Assigning null drops every subscriber of each delegate at once, whatever object
		// registered it.
		GameStat.StatsEvent = null;
		MotorControl.ShowCombo = null;
		MotorControl.HideCombo = null;
		MotorControl.BeginEvent = null;
		MotorControl.EndEvent = null;
		MotorControl.WarpGateEvent = null;

		Item.ItemEvent = null;
		RandomItem.PickupItemEvent = null;

		Car.ExplodeEvent = null;

		ComboTrigger.ComboEvent = null;
		StationTrigger.OverLineEvent = null;
		SpringBoardTrigger.JumpEvent = null;
		CrossTrigger.CrossEvent = null;

		RoadManager.LevelChangeEvent = null;

		GameUI.GamePlay = null;

		PhoneListener.BackEvent = null;
		PhoneListener.HomeEvent = null;
		PhoneListener.PauseEvent = null;
		PhoneListener.ResumeEvent = null;

		TaskManager.DayTaskReset = null;

		FingerMove.OnFingerMove = null;
		FingerMove.OnFingerLeave = null;

		Timer.GC();
    }
}
