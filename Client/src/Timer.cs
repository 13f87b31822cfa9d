using UnityEngine;
/// <summary>
/// One-shot timer driven by whoever calls Update. It fires tick once when the elapsed time exceeds
/// the trigger time, then stops.
/// </summary>
public class Timer
{
    public delegate void EventHandler();
    public event EventHandler tick;

    private bool b_Tricking;
    private float f_CurTime;
    private float f_TriggerTime;

    public Timer(float second)
    {
        b_Tricking = false;
        f_CurTime = 0.0f;
        f_TriggerTime = second;
    }

    public void Start()
    {
        b_Tricking = true;
    }

    public void Update(float deltaTime)
    {
        if (b_Tricking)
        {
            f_CurTime += deltaTime;
            // Uses a strict comparison. For example, Timer(2) fires on the first Update after more
            // than 2 seconds have built up.
            if (f_CurTime > f_TriggerTime)
            {
                b_Tricking = false;
                tick();
            }
        }
        else
        {
            return;
        }
    }

    //停止计时
    public void Stop()
    {
        b_Tricking = false;
    }

    //从暂停的地方继续计时
    public void Continue()
    {
        b_Tricking = true;
    }

    //重新计时
    public void Restart()
    {
        b_Tricking = true;
        f_CurTime = 0.0f;
    }

    //重置时间
    public void ResetTriggerTime(float second)
    {
        f_TriggerTime = second;
    }
}
