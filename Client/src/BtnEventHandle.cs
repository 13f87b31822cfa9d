/*
 * Connects gaze and controller input on a button to a parent window, using events named after that
 * window. On Start it walks up from this object to find the nearest transform whose name ends in
 * "_Wnd" or "_Wnd(Clone)". It keeps that window's name as a prefix. Each gaze and button override
 * first runs the inherited GazeTarget behaviour. If a window was found, it then raises a
 * NotificationCenter event named prefix + button name + callback suffix, carrying this transform.
 * Optional sounds play on gaze enter and on click. With no matching ancestor, the sounds still
 * play but no event is raised.
 */
using UnityEngine;

public class BtnEventHandle : GazeTarget {

    private Transform targetWindow;
    static string WND_END = "_Wnd";
    static string WND_CLONE_END = "_Wnd(Clone)";
    private string wnd_name;

    public MusicEnum moveInMusic = MusicEnum.None;

    public MusicEnum selectMusic = MusicEnum.None;

    // Use this for initialization
    void Start () {
        // The walk starts at this object itself, so a button named with a window suffix counts as
        // its own window. The first match wins, so nested windows resolve to the innermost one.
        for (Transform trans = this.transform; trans != null; trans = trans.parent)
        {
            if (trans.name.EndsWith(WND_END))
            {
                targetWindow = trans;
                // Replace removes every occurrence of the suffix, not only the trailing one. For
                // example, "Login_Wnd" gives "Login" and then "Login_".
                wnd_name = targetWindow.name.Replace(WND_END, string.Empty);
                wnd_name = wnd_name + "_";
                break;
            }
            else if (trans.name.EndsWith(WND_CLONE_END))
            {
                targetWindow = trans;
                wnd_name = targetWindow.name.Replace(WND_CLONE_END, string.Empty);
                wnd_name = wnd_name + "_";
                break;
            }
        }
    }

    protected override void OnGazeEnter()
    {
        base.OnGazeEnter();
        // Entering sets the inherited canClick flag. OnGazeExit clears it and zeroes
        // lastClickTime, so these two overrides bracket the period in which the base class may
        // register a click.
        canClick = true;
        if (moveInMusic != MusicEnum.None)
        {
            MusicManager.Instance.Play(moveInMusic.ToString(), true, 1, false);
        }
        if (targetWindow != null)
        {
            // For window prefix "Login_" and button "OkBtn", the event name is
            // "Login_OkBtn_OnGazeEnter". The other handlers differ only in suffix.
            NotificationCenter.Instance.NotifyEvent(wnd_name + this.transform.name + "_OnGazeEnter", new ObjectParamArgs<Transform>(this.transform), true);
        }
    }

    protected override void OnGaze(float gazeDuration)
    {
        base.OnGaze(gazeDuration);
        if (targetWindow != null)
        {
            NotificationCenter.Instance.NotifyEvent(wnd_name + this.transform.name + "_OnGaze", new ObjectParamArgs<Transform>(this.transform), true);
        }
    }

    protected override void OnGazeExit(float gazeDuration)
    {
        base.OnGazeExit(gazeDuration);
        canClick = false;
        lastClickTime = 0;
        if (targetWindow != null)
        {
            NotificationCenter.Instance.NotifyEvent(wnd_name + this.transform.name + "_OnGazeExit", new ObjectParamArgs<Transform>(this.transform), true);
        }
    }

    protected override void OnGazeActivate()
    {
        base.OnGazeActivate();
        if (targetWindow != null)
        {
            NotificationCenter.Instance.NotifyEvent(wnd_name + this.transform.name + "_OnGazeActivate", new ObjectParamArgs<Transform>(this.transform), true);
        }
    }

    protected override void OnButtonDown(VRButton button)
    {
        base.OnButtonDown(button);
        if (targetWindow != null)
        {
            NotificationCenter.Instance.NotifyEvent(wnd_name + this.transform.name + "_OnButtonDown", new ObjectParamArgs<Transform>(this.transform), true);
        }
    }

    protected override void OnButtonUp(VRButton button)
    {
        base.OnButtonUp(button);
        if (targetWindow != null)
        {
            NotificationCenter.Instance.NotifyEvent(wnd_name + this.transform.name + "_OnButtonUp", new ObjectParamArgs<Transform>(this.transform), true);
        }
    }

    protected override void OnButtonHeld(VRButton button)
    {
        base.OnButtonHeld(button);
        if (targetWindow != null)
        {
            NotificationCenter.Instance.NotifyEvent(wnd_name + this.transform.name + "_OnButtonHeld", new ObjectParamArgs<Transform>(this.transform), true);
        }
    }

    /// <summary>
    /// Unlike the other overrides, the click sound and notification run before the base call rather
    /// than after it.
    /// </summary>
    protected override void OnButtonClick()
    {
        if (selectMusic != MusicEnum.None)
        {
            MusicManager.Instance.Play(selectMusic.ToString(), true, 1, false);
        }
        if (targetWindow != null)
        {
            // The click event has no suffix, e.g. "Login_OkBtn", which sets it apart from the gaze
            // and button-phase events.
            NotificationCenter.Instance.NotifyEvent(wnd_name + this.transform.name, new ObjectParamArgs<Transform>(this.transform), true);
        }
        base.OnButtonClick();
    }
}
