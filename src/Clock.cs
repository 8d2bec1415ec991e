/*
 * Keeps one scene-wide clock whose draggable minute and hour hands stay in step with a held
 * ClockTime. Angles run clockwise as negative z from AngleAt12, at -6 degrees a minute and -30 an
 * hour. Setters turn the hands from a time, SetTimeFromHandRotations turns hand angles back into a
 * time, and each change goes to ClockGame.Instance.ClockTimeChanged, so ClockGame must exist
 * first.
 */
using UnityEngine;

public class Clock : MonoBehaviour {
    private static Clock m_instance;

    public float AngleAt12;

    public DraggableClockHand MinuteHand;
    public DraggableClockHand HourHand;
    public UILabel DigitalClockLabel;
    public bool UpdateDigitalDisplay = true;

    private ClockTime m_Time = new ClockTime(0, 0);

    public static Clock Instance
    {
        get
        {
            return m_instance;
        }
    }

    public ClockTime Time
    {
        get
        {
            return m_Time;
        }
    }

    void Awake()
    {
        // The first Clock to wake keeps the static instance; any later one removes its own
        // GameObject.
        if (m_instance != null && m_instance != this)
        {
            Destroy(gameObject);
            return;
        }

        m_instance = this;
    }

    void Update()
    {
        if (ClockGame.Instance.SyncHands)
        {
            if (MinuteHand.IsBeingDragged)
            {
                // The hour hand turns a twelfth as far as the minute hand: dragging the minute
                // hand 30 degrees (five minutes) turns the hour hand 2.5 degrees.
                HourHand.transform.Rotate(MinuteHand.LastFrameRotation / 12.0f);
                SetTimeFromHandRotations();
            }
            else if (HourHand.IsBeingDragged)
            {
                MinuteHand.transform.Rotate(HourHand.LastFrameRotation * 12.0f);
                SetTimeFromHandRotations();
            }
        }
    }

    public void SetMinutes(int p_minutes)
    {
        m_Time.Minutes = p_minutes;
        // if you're setting the time with a non-dragged hand, then you want it to rotate to the correct spot
        if (!MinuteHand.IsBeingDragged && !ClockGame.Instance.SyncHands)
        {
            // Modulo keeps the angle within one turn, e.g. 75 minutes places the hand like 15, at
            // -90 degrees from AngleAt12.
            MinuteHand.transform.localRotation = Quaternion.Euler(0f, 0f, AngleAt12 + (-6f * (m_Time.Minutes % 60)));
        }

        ClockGame.Instance.ClockTimeChanged(m_Time);
    }

    public void SetHours(int p_hours)
    {
        m_Time.Hours = p_hours;
        if (!HourHand.IsBeingDragged && !ClockGame.Instance.SyncHands)
        {
            HourHand.transform.localRotation = Quaternion.Euler(0f, 0f, AngleAt12 + (-30f * (m_Time.Hours % 12)));
        }

        ClockGame.Instance.ClockTimeChanged(m_Time);
    }

    public void SetTime(ClockTime p_Time)
    {
        m_Time = p_Time;
        MinuteHand.transform.localRotation = Quaternion.Euler(0f, 0f, AngleAt12 + (-6f * (m_Time.Minutes % 60)));
        // The hour hand also falls back 2.5 degrees per whole five minutes, by integer division:
        // 3:20 and 3:24 both give -90 - 10 = -100 degrees from AngleAt12.
        HourHand.transform.localRotation = Quaternion.Euler(0f, 0f, AngleAt12 + (-30f * (m_Time.Hours % 12)) - ((m_Time.Minutes/5) * 2.5f));
        ClockGame.Instance.ClockTimeChanged(m_Time);
    }

    public void SetTimeFromHandRotations()
    {
        float minuteHandRotationDegrees = MinuteHand.transform.localRotation.eulerAngles.z;
        // eulerAngles.z is in 0-360, so 360 minus it is the clockwise turn: z = 270 gives 90 / 6 =
        // 15 minutes, and z = 0 gives 60, wrapped to 0.
        int minutes = Mathf.RoundToInt((360 - minuteHandRotationDegrees) / 6) % 60;

        float hourHandRotationDegrees = HourHand.transform.localRotation.eulerAngles.z;
        int hours;
        // On the hour the hand sits on a mark, so rounding absorbs float error; otherwise flooring
        // keeps the hour just passed, e.g. 3:30 with the hand at z = 255 gives 105 / 30 = 3.5,
        // floored to 3.
        if (minutes == 0)
        {
            hours = Mathf.RoundToInt((360 - hourHandRotationDegrees) / 30) % 12;
        }
        else
        {
            hours = Mathf.FloorToInt((360 - hourHandRotationDegrees) / 30) % 12;
        }
        if(hours == 0 && !ClockGame.Instance.Use24HourMode) {
			hours = 12;
		}
        ClockTime time = new ClockTime(hours, minutes);
        ClockGame.Instance.ClockTimeChanged(time);
    }

    public void MoveHandsTo(ClockTime p_time)
    {
        // Each call adds fresh tween components that turn both hands from their current angles to
        // the target over one second; ResetHands removes them.
        TweenRotation minuteHandTween = MinuteHand.gameObject.AddComponent<TweenRotation>();
        TweenRotation hourHandTween = HourHand.gameObject.AddComponent<TweenRotation>();
        minuteHandTween.from = MinuteHand.transform.localRotation.eulerAngles;
        hourHandTween.from = HourHand.transform.localRotation.eulerAngles;
        minuteHandTween.to = Quaternion.Euler(0f, 0f, AngleAt12 + (-6f * (p_time.Minutes % 60))).eulerAngles;
        hourHandTween.to = Quaternion.Euler(0f, 0f, AngleAt12 + (-30f * (p_time.Hours % 12)) - ((p_time.Minutes / 5) * 2.5f)).eulerAngles;
        
        minuteHandTween.duration = 1.0f;
        hourHandTween.duration = 1.0f;
        minuteHandTween.steeperCurves = true;
        hourHandTween.steeperCurves = true;
        minuteHandTween.PlayForward();
        hourHandTween.PlayForward();

        minuteHandTween.callWhenFinished = "MoveHandsToTweenFinished";
    }

    public void SnapHandsToNearest()
    {
        // calc minute hand
        float minuteHandRotationDegrees = MinuteHand.transform.localRotation.eulerAngles.z;
        // Rounds the minute hand to the nearest five-minute mark of 30 degrees, e.g. z = 265 gives
        // 95 / 30 = 3.17, so 3 ticks and z = 270.
        int minuteTicks = Mathf.RoundToInt(((360 - minuteHandRotationDegrees) % 360) / 30);
        MinuteHand.transform.localRotation = Quaternion.Euler(0f, 0f, (12 - minuteTicks) * 30);
        // calc hour hand
        float hourHandRotationDegrees = HourHand.transform.localRotation.eulerAngles.z;
        // The hour is the hour hand's angle less the minute hand's share, rounded, so that a hand at 12
        // (0 or 360 degrees) or a little float error at a mark does not gain or lose an hour.
        int hourTicks = Mathf.RoundToInt((360 - hourHandRotationDegrees - ((360 - minuteHandRotationDegrees) % 360) / 12) / 30);
        // Places the hour hand on its mark less 2.5 degrees per five-minute tick, the same offset
        // SetTime uses.
        HourHand.transform.localRotation = Quaternion.Euler(0f, 0f, (12 - hourTicks) * 30 - (minuteTicks * 2.5f));
        SetTimeFromHandRotations();
    }

    public void MoveHandsToTweenFinished()
    {
        
    }

    public void ResetHands()
    {
        // Tweens are removed first so a running one cannot turn the hands away again after the
        // reset.
        TweenRotation minuteHandTween = MinuteHand.gameObject.GetComponent<TweenRotation>();
        if (minuteHandTween != null)
        {
            Destroy(minuteHandTween);
        }
        TweenRotation hourHandTween = HourHand.gameObject.GetComponent<TweenRotation>();
        if (hourHandTween != null)
        {
            Destroy(hourHandTween);
        }

        MinuteHand.transform.rotation = Quaternion.identity;
        HourHand.transform.rotation = Quaternion.identity;
        // With both hands at z = 0 the read time is 0 hours, reported as 12 unless Use24HourMode
        // is on.
        SetTimeFromHandRotations();
    }

    public void LockHands()
    {
        MinuteHand.Lock();
        HourHand.Lock();
    }

    public void UnlockHands()
    {
        MinuteHand.Unlock();
        HourHand.Unlock();
    }

    public int GetMinutes()
    {
        return m_Time.Minutes;
    }

    public int GetHours()
    {
        return m_Time.Hours;
    }
}
