/*
 * Holds a mutable hours-and-minutes pair with value comparison through == and !=, addition that
 * carries minutes and wraps at 24 hours, and random generators whose minutes fall on half-hour,
 * quarter-hour or five-minute steps.
 */
using UnityEngine;

public class ClockTime
{
    public int Hours;
    public int Minutes;

    public ClockTime()
    {
        this.Hours = 0;
        this.Minutes = 0;
    }
    
    public ClockTime(int p_Hours, int p_Minutes)
    {
        this.Hours = p_Hours;
        this.Minutes = p_Minutes;
    }

	/// <summary>
	/// Equals is true only for the same instance, while == compares Hours and Minutes.
	/// </summary>
	public override bool Equals(object obj) {
		return obj == this;
	}
	
	public override string ToString()
	{
		// Hours are wrapped to 0-23 for display.
		return (Hours%24).ToString("D2") + ":" + Minutes.ToString("D2");
	}
	
	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}
	
    public bool IsAM
    {
        get
        {
            return this.Hours < 12;
        }
    }

    public int AsMinutes
    {
        get
        {
            // Minutes since midnight, e.g. 2:30 gives 150.
            return this.Hours * 60 + this.Minutes;
        }
    }

    public static ClockTime GetRandom(ClockTimeGranularity p_Granularity = ClockTimeGranularity.FiveMinutes)
    {
        return new ClockTime(GetRandomHours(), GetRandomMinutes(p_Granularity));
    }

    public static ClockTime GetRandomAM(ClockTimeGranularity p_Granularity = ClockTimeGranularity.FiveMinutes)
    {
        // Modulo 12 gives 0-11; the 0 hour reads as 12 unless Use24HourMode is on.
        int hours = ClockTime.GetRandomHours() % 12;
		if(hours == 0 && !ClockGame.Instance.Use24HourMode) {
			hours = 12;
		}
        return new ClockTime(hours, GetRandomMinutes(p_Granularity));
    }

    public static ClockTime GetRandomPM(ClockTimeGranularity p_Granularity = ClockTimeGranularity.FiveMinutes)
    {
        // Hours fall in 12-23.
        return new ClockTime(ClockTime.GetRandomHours() % 12 + 12, GetRandomMinutes(p_Granularity));
    }

    public static ClockTime GetRandomWithConstraints(int p_MinHours, int p_MaxHours, ClockTimeGranularity p_Granularity = ClockTimeGranularity.FiveMinutes)
    {
        // Random.Range with ints excludes its upper bound, so the +1 makes p_MaxHours inclusive
        // and the cap at 24 keeps hours at most 23; e.g. 9 and 11 give 9, 10 or 11.
        return new ClockTime(Random.Range(p_MinHours, Mathf.Min(24, p_MaxHours+1)), GetRandomMinutes(p_Granularity));
    }

    public static ClockTime GetRandomTimeSpanFromMinutes(int p_MinMinutes, int p_MaxMinutes)
    {
        // Both bounds drop to whole five-minute counts and the upper one is excluded: 30 and 90
        // give 6-17 steps, so 30-85 minutes; 85 becomes 1:25.
        int span = Random.Range(p_MinMinutes/5, p_MaxMinutes/5)*5;
        int hours = span/60;
        int minutes = span % 60;

        return new ClockTime(hours, minutes);
    }

    private static int GetRandomHours()
    {
        return Random.Range(0, 24);
    }

    private static int GetRandomMinutes(ClockTimeGranularity p_Granularity = ClockTimeGranularity.FiveMinutes)
    {
        switch (p_Granularity)
        {
            case ClockTimeGranularity.HalfHour:
                return Random.Range(0, 2) * 30;

            case ClockTimeGranularity.QuarterHour:
                return Random.Range(0, 4) * 15;

            case ClockTimeGranularity.FiveMinutes:
                return Random.Range(0, 12) * 5;

            // Any other granularity yields minutes of 0.
            default:
                return 0;
        }
    }

    public static ClockTime operator +(ClockTime p_Left, ClockTime p_Right)
    {
        int hours = p_Left.Hours + p_Right.Hours;
        int minutes = p_Left.Minutes + p_Right.Minutes;
        // Carries whole hours out of minutes, e.g. 1:50 + 0:20 is 2:10; hours wrap at 24, so
        // 23:30 + 1:00 is 0:30.
        hours += minutes / 60;
        minutes %= 60;
        hours %= 24;

        return new ClockTime(hours, minutes);
    }

	public static bool operator ==(ClockTime p_left, ClockTime p_right)
	{
		if(ReferenceEquals(p_left, p_right)) {
			return true;
		}
		// Two nulls match above; a single null never matches.
		if(ReferenceEquals(p_left, null) || ReferenceEquals(p_right, null)) {
			return false;
		}
		return p_left.Hours == p_right.Hours && p_left.Minutes == p_right.Minutes;
	}
	
	public static bool operator !=(ClockTime p_left, ClockTime p_right)
	{
		return !(p_left == p_right);
	}
}
