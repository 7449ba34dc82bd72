/*
 * Enumerates action kinds; Null comes first, so it is the zero default.
 */
using UnityEngine;

public enum Action
{
	Null,
	BeginRun,
	Run,
	Left,
	Right,
	Slide,
	Brake,
	Dash,
	Spray,
	Sidewipe,
	Tumble,
	Reset,
	SpeedUp,
	Explode
	
}
