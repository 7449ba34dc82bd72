/*
 * Float comparison within a tolerance, and speed rounding.
 */
using UnityEngine;

public class MathD  {
	public const float Deviation = 0.02f;       /* 默认偏移量 */
	
	public const float Hour = 3.6f;             /* 每小时速度 */

	/* 判断两个数字相等 */
	public static bool isEqual(float a, float b){
		return Mathf.Abs (a - b) <= Deviation;
	}
	/* 判断两个数字相等（自定义偏差） */
	public static bool isEqual(float a, float b, float devi){
		return Mathf.Abs (a - b) <= devi;
	}

	/* 从米每秒 转换为 公里每小时 */
	public static int GetMPH(float speed){
		// e.g. 10 m/s × 3.6 = 36 km/h.
		return Mathf.RoundToInt(speed * Hour);
	}
} 
