/*
 * Keeps the next daily-reward time in PlayerPrefs and reports whether it has passed. With nothing
 * stored, NextRewardTime is the current time, so CanRewardNow is true. ResetNextRewardTime turns
 * DailyRewardTime seconds into hours and minutes, stores now plus that span and schedules a
 * notification.
 */
using AlneZo;
using AlneZo.Extensions;
using System;
using UnityEngine;

public class PhoenixDailyReward : Singleton<PhoenixDailyReward>
{
    private const string NextRewardTimePPK = "PHOENIX_NEXT_DAILY_REWARD_TIME";
    public DateTime NextRewardTime { get { return GetNextRewardTime(); } }
    public TimeSpan TimeUntilReward { get { return NextRewardTime.Subtract(DateTime.Now); } }

    public bool CanRewardNow()
    {
        return TimeUntilReward <= TimeSpan.Zero;
    }

    public void ResetNextRewardTime()
    {
        string NotificationMessage = PhoenixStoreModel.DailyRewardMessage.ToString();
        // An empty message returns before anything is stored, so the reward time is not advanced.
        if (NotificationMessage == string.Empty) { return; }

        int[] time = GetRealTimeFromTotalSeconds(Convert.ToDouble(PhoenixStoreModel.DailyRewardTime));
        TimeSpan timeToGo = new TimeSpan(time[0], time[1], 0);
        double sec = timeToGo.TotalSeconds;
        DateTime nextTime = DateTime.Now.Add(timeToGo);

        StoreNextRewardTime(nextTime);
        Singleton<PhoenixNotification>.Instance.SetNotifiction(NotificationMessage, Convert.ToDouble(PhoenixStoreModel.DailyRewardTime), false);
    }


    private void StoreNextRewardTime(DateTime time)
    {
        // ToBinary keeps the DateTime Kind; GetNextRewardTime reverses it with FromBinary.
        PlayerPrefs.SetString(PPK.KDailyRewardTimer, time.ToBinary().ToString());
        PlayerPrefs.Save();
    }

    private DateTime GetNextRewardTime()
    {
        string timeString = PlayerPrefs.GetString(PPK.KDailyRewardTimer, string.Empty);
        if (!string.IsNullOrEmpty(timeString))
        {
            return DateTime.FromBinary(Convert.ToInt64(timeString));
        }
        else
        {
            return DateTime.Now;
        }
    }

    /// <summary>
    /// Hours come from TotalHours, so 5400 seconds gives 1 h 30 min and 90000 gives 25 h 0 min;
    /// leftover seconds are dropped. If FromSeconds throws, it returns 1 h 0 min.
    /// </summary>
    private int[] GetRealTimeFromTotalSeconds(double sc)
    {
        int[] All_TimeArray = { 1, 2 };
        int Hours = 1, Mins = 0;
        try
        {
            TimeSpan timespan = TimeSpan.FromSeconds(sc);
            Hours = (int)timespan.TotalHours;
            Mins = timespan.Minutes;
        }
        catch { }

        All_TimeArray[0] = Hours;
        All_TimeArray[1] = Mins;
        return All_TimeArray;
    }
}
