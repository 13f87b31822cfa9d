/*
 * A one-shot countdown fed with deltas by the caller. After Start or Continue, each Update adds
 * deltaTime. Once the total passes the trigger time, the timer stops and raises tick.
 */
using UnityEngine;
public class Timer
{
    public delegate void EventHandler();
    public event EventHandler tick;

    private bool b_Ticking;
    private float f_CurTime;
    private float f_TriggerTime;

    public Timer(float second)
    {
        b_Ticking = false;
        f_CurTime = 0.0f;
        f_TriggerTime = second;
    }

    public void Start()
    {
        b_Ticking = true;
    }

    public void Update(float deltaTime)
    {
        if (b_Ticking)
        {
            f_CurTime += deltaTime;
            // Strictly greater: with a trigger of 1.0 and steps of 0.5, tick fires on the third
            // update, at 1.5. Elapsed time is kept, so Continue after a firing ticks again on the
            // next update; Restart zeroes it. tick needs a subscriber before it fires.
            if (f_CurTime > f_TriggerTime)
            {
                b_Ticking = false;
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
        b_Ticking = false;
    }

    //从暂停的地方继续计时
    public void Continue()
    {
        b_Ticking = true;
    }

    //重新计时
    public void Restart()
    {
        b_Ticking = true;
        f_CurTime = 0.0f;
    }

    //重置时间
    public void ResetTriggerTime(float second)
    {
        f_TriggerTime = second;
    }
}
