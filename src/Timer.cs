/*
 * Keeps a once-per-second clock in static fields and raises static events whenever the month, day,
 * hour, minute or second of local time changes, passing the new and previous value. Start clears
 * every handler and then begins the one-second TimeLapse repeat, so handlers added before Start
 * are dropped. Helpers give the time until the next local midnight or a given weekday and time,
 * and format second counts as zero-padded text.
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public static TimeSpan Now;
    public static TimeSpan Tomorrow;
    public static int Month;
    public static int Day;
    public static int Hour;
    public static int Minute;
    public static int Second;
    private const byte _GCInterval = 60;
    private const byte _Week = 7;
    private const byte _Hour = 24;
    private const byte _Minute = 60;
    private const byte _Second = 60;

    public class Date : EventArgs
    {
        public Date(int newTime, int oldTime)
        {
            NewTime = newTime;
            OldTime = oldTime;
        }
        public int NewTime { get; set; }
        public int OldTime { get; set; }
    }

    public static event TimeEventHandler MonthEvent;
    public static event TimeEventHandler DayEvent;
    public static event TimeEventHandler HourEvent;
    public static event TimeEventHandler MinuteEvent;
    public static event TimeEventHandler SecondEvent;
    void Start()
    {
        SecondEvent = null; MinuteEvent = null; HourEvent = null; DayEvent = null; MonthEvent = null; //event reset
        Now = new TimeSpan(DateTime.Now.Ticks);
        UpdateTomorrow(DateTime.Now); //时间年月日更新
        InvokeRepeating("TimeLapse", 0f, 1f);//1 sec
    }
    /// <summary>
    /// Units are checked from largest to smallest, and each field is updated only after its event,
    /// so handlers receive the previous value as OldTime. Month and Day start at 0, which no date
    /// has, so their events always fire on the first tick.
    /// </summary>
    void TimeLapse()
    {
        DateTime updateTime = DateTime.Now;
        Now = new TimeSpan(updateTime.Ticks);
        int month_update = updateTime.Month;
        if (month_update != Month)
        {
            if (MonthEvent != null)
                MonthEvent(this, new Date(month_update, Month));
            Month = month_update;
        }
        int day_update = updateTime.Day;
        if (day_update != Day)
        {
            // Tomorrow is refreshed before DayEvent so handlers already see the new midnight.
            UpdateTomorrow(updateTime); //时间年月日更新
            if (DayEvent != null)
                DayEvent(this, new Date(day_update, Day));
            Day = day_update;
        }
        int hour_update = updateTime.Hour;
        if (hour_update != Hour)
        {
            if (HourEvent != null)
                HourEvent(this, new Date(hour_update, Hour));
            Hour = hour_update;
        }
        int minute_update = updateTime.Minute;
        if (minute_update != Minute)
        {
            if (MinuteEvent != null)
                MinuteEvent(this, new Date(minute_update, Minute));
            Minute = minute_update;
        }
        int second_update = updateTime.Second;
        if (second_update != Second)
        {
            if (SecondEvent != null)
                SecondEvent(this, new Date(second_update, Second));
            Second = second_update;

            // GC collects only when the new second is a multiple of 60, which means once a minute
            // at second 0.
            GC();//GC invoke per 60 sec 
        }
    }

    void UpdateTomorrow(DateTime now)
    {
        // Truncates to midnight of the given day and adds one day, so any time of day maps to the
        // following 00:00.
        Tomorrow = new TimeSpan(
            new DateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddDays(1).Ticks
            ); //时间年月日更新 明天0点
    }

    public static void GC()
    {
        if (Second % _GCInterval == 0)
        {
            System.GC.Collect();
        }
    }

    public static DateTime TimeDifference(TimeSpan time)
    {
        // Duration makes the gap absolute, so a time in the past or future gives the same result;
        // the ticks are wrapped as a DateTime only so they can be formatted as a clock time.
        return new DateTime(time.Subtract(Now).Duration().Ticks);
    }

    public static string TimeDifferenceText()
    {
        return "剩余时间: " + string.Format("{0:HH:mm:ss}", TimeDifference(Timer.Tomorrow));
    }

    public static string TimeDifferenceText(TimeSpan time)
    {
        return string.Format("{0:mm:ss}", TimeDifference(time));
    }

    #region Server Time

    /// <summary>
    /// Days are numbered 1 to 7, with Sunday as 7 through ConvertWeek. Example: today 3 and nextDay
    /// 1 give step 7 - 3 + 1 = 5, and asking for today gives a full week ahead. The current time of
    /// day is kept.
    /// </summary>
    public static DateTime GetNextDay(int nextDay)
    {
        DateTime timeNow = DateTime.Now;
        int dayNow = ConvertWeek((byte)timeNow.DayOfWeek);
        int step = 0;
        if (nextDay == dayNow)
        {
            step = _Week;
        }
        else if (nextDay > dayNow)
        {
            step = nextDay - dayNow;
        }
        else if (nextDay < dayNow)
        {
            step = _Week - dayNow + nextDay;
        }
        timeNow = timeNow.AddDays(step);
        return timeNow;
    }

    public static long GetTimeSpan(int nextDay, int hour, int minute, int second)
    {
        DateTime dt = GetNextDay(nextDay);
        dt = new DateTime(dt.Year, dt.Month, dt.Day, hour, minute, second);
        return dt.Ticks;
    }

    /// <summary>
    /// The span's ticks are read as an absolute date, and its time of day is replaced.
    /// </summary>
    public static long GetTimeSpan(TimeSpan span, int hour, int minute, int second)
    {
        DateTime dt = new DateTime(span.Ticks);
        dt = new DateTime(dt.Year, dt.Month, dt.Day, hour, minute, second);
        return dt.Ticks;
    }

    #endregion

    public static string RemainMinute(int time)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // time is in seconds and minutes are not capped, so 125 gives 02:05 and 3700 gives 61:40.
        int tempM = time / _Second;
        int tempS = time % _Second;
        //添加分
        if (tempM <= 9) sb.Append("0"); sb.Append(tempM); sb.Append(":");
        //添加秒
        if (tempS <= 9) sb.Append("0"); sb.Append(tempS);

        return sb.ToString();
    }

    #region RemainTime

    public static string RemainHour(int time)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Example: 3725 seconds is 1 hour, 2 minutes and 5 seconds, written as 01:02:05.
        int tempH = time / _Second / _Minute;
        int tempM = time / _Second % _Minute;
        int tempS = time % _Second;

        if (tempH <= 9) sb.Append("0"); sb.Append(tempH); sb.Append(":");
        if (tempM <= 9) sb.Append("0"); sb.Append(tempM); sb.Append(":");
        if (tempS <= 9) sb.Append("0"); sb.Append(tempS);

        return sb.ToString();
    }

    #endregion

    private static byte ConvertWeek(byte day)
    {
        if (day == 0) day = _Week; //智能机星期天是0
        return day;
    }
}
