/*
 * Static helpers that find a UI or scene object under a root Transform and change one property on
 * it (text, visibility, slider or scrollbar value, texture, toggle, size, color, sprite), plus
 * thin wrappers over Android Java plugins held by KOFMain for read tracking, statistics, network
 * state and play logs. Most setters come in pairs: the path overload resolves a child with
 * FindChild and passes it to the single-Transform overload, which does the null and component
 * checks. A missing child therefore shows up as a null root in the inner call. Most failures
 * return null or do nothing, some with a log line. A MonoBehaviour at the end survives scene loads
 * and keeps the screen awake until the application quits.
 */
using KofEngine;
using UnityEngine;

using System.Collections.Generic;

using System;
using UnityEngine.UI;

public static class KOFHelperFunction
{
    private static Dictionary<string, int> er;

    #region UGUI 事件

    /// <summary>
    /// Writes content into the Text component on root itself and returns that component, so the
    /// caller can keep changing it; returns null and logs an error when root or its Text is
    /// missing.
    /// </summary>
    public static Text ChangeTextContent(Transform root, string content)
    {
        if (root == null)
        {
            KofEngine.KOFDebug.LogError("The root is null");
            return null;
        }

        Text text = root.GetComponent<Text>();
        if (text == null)
        {
            KofEngine.KOFDebug.LogError("The root cannot find the Text compent " + root);
            return null;
        }

        text.text = content;

        return text;
    }

    public static Text ChangeTextContent(Transform root, string path, string content)
    {
        if (root == null)
        {
            KofEngine.KOFDebug.LogError("The root is null");
            return null;
        }

        // FindChild returns null for a path that does not exist, so the inner overload then logs
        // "The root is null" rather than naming the path.
        Transform trans = root.FindChild(path);
        return ChangeTextContent(trans, content);
    }

    /// <summary>
    /// Toggles the GameObject's active flag and returns the same Transform so calls can be chained;
    /// a null root only logs a warning.
    /// </summary>
    public static Transform SetVisible(Transform root, bool isVisible)
    {
        if (root == null)
        {
            KofEngine.KOFDebug.LogWarning("The root is null");
            return null;
        }

        root.gameObject.SetActive(isVisible);

        return root;
    }

    public static Transform SetVisible(Transform root, string path, bool isVisible)
    {
        if (root == null)
        {
            KofEngine.KOFDebug.LogWarning("The root is null");
            return null;
        }

        // An empty path returns null without logging, unlike a null root, which logs a warning
        // first.
        if (String.IsNullOrEmpty(path))
        {
            return null;
        }

        Transform target = root.FindChild(path);
        return SetVisible(target, isVisible);
    }

    /// <summary>
    /// The value is passed through unchanged; the Slider itself applies its own min and max limits.
    /// </summary>
    public static Slider SetSliderValue(Transform root, float value)
    {
        if (root == null)
        {
            KofEngine.KOFDebug.LogWarning("The root is null");
            return null;
        }

        Slider slider = root.GetComponent<Slider>();
        if (slider == null)
        {
            KofEngine.KOFDebug.LogError("Cannot find the slider compoment");
            return null;
        }

        slider.value = value;

        return slider;
    }

    public static Slider SetSliderValue(Transform root, string path, float value)
    {
        if (root == null)
        {
            KofEngine.KOFDebug.LogError("The root is null");
            return null;
        }

        Transform target = root.FindChild(path);
        return SetSliderValue(target, value);
    }

    //获取.
    //Abc/Cde/3_15001545
    //1_10012345～3_10012345
    public static int GetStringNumBySymble(string content, char symble = '_')
    {
        // Null or empty input gives -1. Otherwise everything after the first occurrence of symble
        // is parsed. For "Abc/Cde/3_15001545" the text after the underscore is "15001545", giving
        // 15001545. If symble is absent, IndexOf gives -1, so the whole string is parsed. A failed
        // parse leaves 0 through the out argument, not -1.
        if (String.IsNullOrEmpty(content))
        {
            return -1;
        }

        int curIndex = content.IndexOf(symble);
        int num = -1;
        int.TryParse(content.Substring(curIndex + 1, content.Length - curIndex - 1), out num);
        return num;
    }

    /// <summary>
    /// Same parsing rules as GetStringNumBySymble, but for values beyond the int range: -1 for null
    /// or empty input, and 0 when the text after the first symble does not parse as a long.
    /// </summary>
    public static long GetStringLongNumBySymble(string content, char symble = '_')
    {
        if (String.IsNullOrEmpty(content))
        {
            return -1;
        }

        int curIndex = content.IndexOf(symble);
        long num = -1;
        long.TryParse(content.Substring(curIndex + 1, content.Length - curIndex - 1), out num);
        return num;
    }

    public static Scrollbar SetScrollbarValue(Transform root, float value)
    {
        if (root == null)
        {
            KofEngine.KOFDebug.LogError("The root is null");
            return null;
        }

        // Scrollbar values are normalised, so inputs outside 0..1 are clamped first; for example,
        // 1.4 becomes 1.
        value = Mathf.Clamp(value, 0, 1);

        Scrollbar scrollbar = root.GetComponent<Scrollbar>();
        if (scrollbar == null)
        {
            KofEngine.KOFDebug.LogError("Cannot find the slider compoment");
            return null;
        }

        scrollbar.value = value;

        return scrollbar;
    }

    /// <summary>
    /// Marks the item as read in the Android preference plugin. The save call is made only when
    /// GetIsRead reports false, so repeated plays do not write again. With TypeNone or no plugin,
    /// nothing is recorded.
    /// </summary>
    public static void AddPlayedNum(UIDataFactory.UIDataType dataType, long id)
    {
        if (dataType == UIDataFactory.UIDataType.TypeNone || KOFMain.PreferencePlugin == null)
        {
            return;
        }

        bool isRead = KOFMain.PreferencePlugin.Call<bool>("GetIsRead", id);
        if (!isRead)
        {
            KOFMain.PreferencePlugin.Call("SaveReadedName", id);
        }
    }

    public static int GetUnReadNum(UIDataFactory.UIDataType dataType)
    {
        if (KOFMain.PreferencePlugin == null)
        {
            return 0;
        }

        // The enum's name, not its numeric value, is what the Java side receives. Without the
        // plugin the unread count is 0.
        return KOFMain.PreferencePlugin.Call<int>("GetUnreadNum", dataType.ToString());
    }

    /// <summary>
    /// Converts milliseconds to "HH:MM:SS", dropping the hour part when it is zero. For example,
    /// 3725000 ms gives 3725 s: hour 1, minute 2, second 5, so "01:02:05". 65000 ms gives "01:05".
    /// Sub-second remainders are truncated, and hours above 99 keep all their digits.
    /// </summary>
    public static string FormatTime(long time)
    {
        time = time / 1000;
        string hour = "" + time / 3600;
        string miniute = "" + time % 3600 / 60;
        string seconds = "" + time % 3600 % 60;
        hour = hour.Length < 2 ? "0" + hour : hour;
        miniute = miniute.Length < 2 ? "0" + miniute : miniute;
        seconds = seconds.Length < 2 ? "0" + seconds : seconds;
        string displayTime = "";
        if (!hour.Equals("00"))
        {
            displayTime += hour + ":";
        }
        displayTime += miniute + ":";
        displayTime += seconds;
        return displayTime;
    }

    #endregion

    #region NGUI (Unite不用关注)

    /// <summary>
    /// Moves a UI element under a new parent while keeping its anchored position, scale and
    /// rotation. SetParent keeps the world placement by default, which rewrites these local values,
    /// so they are saved first and restored afterwards. Both objects must have a RectTransform, or
    /// nothing happens.
    /// </summary>
    public static void UGUISetParent(Transform child, Transform parent)
    {
        if (child == null || parent == null)
        {
            return;
        }

        RectTransform childRt = child.GetComponent<RectTransform>();
        RectTransform parentRt = parent.GetComponent<RectTransform>();

        if (childRt == null || parentRt == null)
        {
            return;
        }

        Vector3 pos = childRt.anchoredPosition3D;
        Vector3 scale = childRt.localScale;
        Quaternion rotation = childRt.localRotation;

        child.SetParent(parent);
        childRt.anchoredPosition3D = pos;
        childRt.localScale = scale;
        childRt.localRotation = rotation;
    }

    /// <summary>
    /// Assigns the texture to a RawImage on root and returns root, not the component; a null
    /// texture or a missing RawImage returns null without logging.
    /// </summary>
    public static Transform SetRawImage(Transform root, Texture2D tex)
    {
        if (root == null || tex == null)
        {
            return null;
        }

        RawImage rt = root.GetComponent<RawImage>();
        if (rt == null)
        {
            return null;
        }

        rt.texture = tex;
        return root;
    }

    public static Transform SetRawImage(Transform root, string path, Texture2D tex)
    {
        if (root == null || tex == null || String.IsNullOrEmpty(path))
        {
            return null;
        }

        Transform trans = root.FindChild(path);

        return SetRawImage(trans, tex);
    }
    #endregion

    #region 3D的UI SetImage

    /// <summary>
    /// Reading rend.material gives this renderer its own material instance, so the new main texture
    /// does not change other renderers that share the original material.
    /// </summary>
    public static Transform SetMaterialImage(Transform root, Texture2D tex)
    {
        if (root == null || tex == null)
        {
            return null;
        }

        MeshRenderer rend = root.GetComponent<MeshRenderer>();
        if (rend == null)
        {
            return null;
        }

        if (rend.material == null)
        {
            return null;
        }

        rend.material.mainTexture = tex;
        return root;
    }

    public static Transform SetMaterialImage(Transform root, string path, Texture2D tex)
    {
        if (root == null || tex == null || String.IsNullOrEmpty(path))
        {
            return null;
        }

        Transform trans = root.FindChild(path);
        if (trans == null)
        {
            return null;
        }

        return SetMaterialImage(trans, tex);
    }

    #endregion

    #region SetToggleOn（单选按钮不好用）

    /// <summary>
    /// Setting isOn through the property raises the Toggle's value-changed event, and any Toggle
    /// group rules still apply.
    /// </summary>
    public static Transform SetToggleOn(Transform root, bool isOn)
    {
        if (root == null)
        {
            return null;
        }

        Toggle toggle = root.GetComponent<Toggle>();
        if (toggle == null)
        {
            return null;
        }

        toggle.isOn = isOn;
        return root;
    }

    public static Transform SetToggleOn(Transform root, string path, bool isOn)
    {
        if (root == null || String.IsNullOrEmpty(path))
        {
            return null;
        }

        Transform trans = root.FindChild(path);

        return SetToggleOn(trans, isOn);
    }

    #endregion

    #region VR System Button Behaviour

    public static void SetAllBngZapperActionActive(Transform root, bool isActive)
    {
        if (root == null)
        {
            return;
        }

        // Passing true also collects components on inactive descendants, so hidden buttons are
        // switched as well and keep that state when they are shown.
        BNG_ZapperAction[] actions = root.GetComponentsInChildren<BNG_ZapperAction>(true);

        if (actions == null)
        {
            return;
        }

        for (int i = 0; i < actions.Length; ++i)
        {
            actions[i].isActivated = isActive;
        }
    }

    public static BNG_ZapperAction ZapperActionListener(Transform root, string activeName)
    {
        if (root == null)
        {
            return null;
        }

        BNG_ZapperAction action = root.GetComponent<BNG_ZapperAction>();
        if (action == null)
        {
            return null;
        }

        // Only the name of the method to invoke is stored; the target is looked up when the action
        // fires, not here.
        action.CallFunctionOnActivate = activeName;
        return action;
    }

    /// <summary>
    /// VR模式下BNG_ZapperAction 函数声明必须是public 而且无返回值 无参数
    /// </summary>
    public static BNG_ZapperAction ZapperActionListener(Transform root, string path, string activeName)
    {
        if (root == null || String.IsNullOrEmpty(path))
        {
            return null;
        }

        Transform trans = root.FindChild(path);
        return ZapperActionListener(trans, activeName);
    }

    #endregion

    #region Clear All Child
    /// <summary>
    /// Destroys only the active children; inactive ones are kept. Destroy is deferred to the end of
    /// the frame, so childCount and the indices stay valid during the loop. Unused assets are then
    /// unloaded to release memory held only by the removed objects.
    /// </summary>
    public static void ClearChildObj(Transform root)
    {
        if (root == null)
        {
            return;
        }

        int count = root.childCount;
        Transform child = null;
        for (int i = 0; i < count; ++i)
        {
            child = root.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }

            child.name += "__Destroy";//这个是为了防止新建的时候parent.FindChild()的时候所返回的是待删除的对象
            UnityEngine.Object.Destroy(child.gameObject);//这个时候还不会立即删除界面上的对象
        }

        Resources.UnloadUnusedAssets();
    }
    #endregion

    #region Change Button Sprite
    /// <summary>
    /// Forces the Image to show the Button's pressed sprite or, when isPress is false, its disabled
    /// sprite, bypassing the Button's own transition. Returns null if the Button or the Image is
    /// missing.
    /// </summary>
    public static Button ChangeButtonSprite(Transform root, bool isPress)
    {
        if (root == null)
        {
            return null;
        }

        Button btn = root.GetComponent<Button>();
        if (btn == null)
        {
            return null;
        }

        Image img = btn.GetComponent<Image>();
        if (img == null)
        {
            return null;
        }

        if (isPress)
        {
            img.sprite = btn.spriteState.pressedSprite;
        }
        else
        {
            img.sprite = btn.spriteState.disabledSprite;
        }

        return btn;
    }

    public static Button ChangeButtonSprite(Transform root, string path, bool isPress)
    {
        if (root == null || String.IsNullOrEmpty(path))
        {
            return null;
        }

        Transform trans = root.FindChild(path);

        return ChangeButtonSprite(trans, isPress);
    }

    /// <summary>
    /// Sets the color of the Image on the child at path; a missing child or Image is ignored
    /// without logging.
    /// </summary>
    public static void ChangeButtonColor(Transform root, string path, Color color)
    {
        if (root == null || String.IsNullOrEmpty(path))
        {
            return;
        }

        Transform trans = root.FindChild(path);
        if (trans == null)
        {
            return;
        }

        Image img = trans.GetComponent<Image>();
        if (img == null)
        {
            return;
        }

        img.color = color;
    }

    /// <summary>
    /// Picks the color by trimmed label text; any label other than the three listed gets the
    /// default color. A missing child or Image throws inside the switch and is only logged through
    /// the catch block.
    /// </summary>
    public static void ChangeButtonColor(Transform root, string path, string strColor)
    {
        try
        {
            if (root == null || String.IsNullOrEmpty(path))
            {
                return;
            }

            Transform trans = root.FindChild(path);

            strColor = strColor.Trim();
            switch (strColor)
            {
                case "安装":
                    Color color0 = new Color(20.0f / 255, 182.0f / 255, 0 / 255);
                    root.FindChild(path).gameObject.GetComponent<Image>().color = color0;
                    break;
                case "打开":
                    Color color1 = new Color(0.0f / 255, 183.0f / 255, 238.0f / 255);
                    root.FindChild(path).gameObject.GetComponent<Image>().color = color1;
                    break;
                case "继续":
                    Color color2 = new Color(255.0f / 255, 76.0f / 255, 143.0f / 255);
                    root.FindChild(path).gameObject.GetComponent<Image>().color = color2;
                    break;
                default:
                    Color color3 = new Color(255.0f / 255, 155.0f / 255, 204.0f / 255);
                    root.FindChild(path).gameObject.GetComponent<Image>().color = color3;
                    break;
            }
        }
        catch (System.Exception ex)
        {
            KofEngine.KOFDebug.LogError(ex.ToString());
        }
    }

    /// <summary>
    /// Same colors as the string overload, chosen by status code instead. Statuses 4, 5 and 3 match
    /// the install, open and continue labels, and any other code gets the default color.
    /// </summary>
    public static void ChangeButtonColor(Transform root, string path, int status)
    {
        try
        {
            if (root == null || String.IsNullOrEmpty(path))
            {
                return;
            }

            Transform trans = root.FindChild(path);

            switch (status)
            {
                //install
                case 4:
                    Color color0 = new Color(20.0f / 255, 182.0f / 255, 0 / 255);
                    root.FindChild(path).gameObject.GetComponent<Image>().color = color0;
                    break;
                //open
                case 5:
                    Color color1 = new Color(0.0f / 255, 183.0f / 255, 238.0f / 255);
                    root.FindChild(path).gameObject.GetComponent<Image>().color = color1;
                    break;
                //continue
                case 3:
                    Color color2 = new Color(255.0f / 255, 76.0f / 255, 143.0f / 255);
                    root.FindChild(path).gameObject.GetComponent<Image>().color = color2;
                    break;
                default:
                    Color color3 = new Color(255.0f / 255, 155.0f / 255, 204.0f / 255);
                    root.FindChild(path).gameObject.GetComponent<Image>().color = color3;
                    break;
            }
        }
        catch (System.Exception ex)
        {
            KofEngine.KOFDebug.LogError(ex.ToString());
        }
    }

    #endregion

    #region UGUIGraphicRaycaster

    /// <summary>
    /// Turning the GraphicRaycaster off stops pointer events from reaching the UI under this canvas
    /// while it stays visible; returns null when the component is absent.
    /// </summary>
    public static Transform SetUGUIEventEnable(Transform root, bool isEnable)
    {
        if (root == null)
        {
            return null;
        }

        GraphicRaycaster ray = root.GetComponent<GraphicRaycaster>();
        if (ray == null)
        {
            return null;
        }

        ray.enabled = isEnable;

        return root;
    }

    public static Transform SetUGUIEventEnable(Transform root, string path, bool isEnable)
    {
        if (root == null || String.IsNullOrEmpty(path))
        {
            return null;
        }

        return SetUGUIEventEnable(root.FindChild(path), isEnable);
    }

    //暂时没考虑现在UI Element是否有伸缩变化的情况
    public static RectTransform SetUGUISize(Transform root, Vector2 size)
    {
        if (root == null)
        {
            return null;
        }

        RectTransform rect = root.GetComponent<RectTransform>();
        if (rect == null)
        {
            return null;
        }

        // sizeDelta equals the element's size only when its anchors coincide; with stretched
        // anchors it is added to the span between the anchors.
        rect.sizeDelta = size;
        return rect;
    }

    public static RectTransform SetUGUISize(Transform root, string path, Vector2 size)
    {
        if (root == null || String.IsNullOrEmpty(path))
        {
            return null;
        }

        Transform trans = root.FindChild(path);
        return SetUGUISize(trans, size);
    }

    #endregion

    #region RawImage

    /// <summary>
    /// Takes any Texture, not only Texture2D, and returns the RawImage itself rather than the
    /// Transform that SetRawImage returns.
    /// </summary>
    public static RawImage ChangeRawImageTexture(Transform root, Texture tex)
    {
        if (root == null || tex == null)
        {
            KofEngine.KOFDebug.LogWarning("root is null");
            return null;
        }

        RawImage img = root.GetComponent<RawImage>();
        if (img == null)
        {
            return null;
        }

        img.texture = tex;

        return img;
    }

    public static RawImage ChangeRawImageTexture(Transform root, string path, Texture tex)
    {
        if (root == null || String.IsNullOrEmpty(path) || tex == null)
        {
            return null;
        }

        return ChangeRawImageTexture(root.FindChild(path), tex);
    }
    #endregion

    #region 提示框
    /// <summary>
    /// 提示框: 文字和一个关闭它的确定按钮, 放在当前场景的 MsgRoot 下
    /// </summary>
    public static void ShowMessageBox(string text)
    {
        // With no current scene or no MsgRoot child, parent is null and the window is opened
        // without that parent.
        KOFSceneBase scene = UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene();
        Transform parent = scene != null ? scene.transform.FindChild("MsgRoot") : null;
        KOFWindowManage windows = UnitySingleton<KOFWindowManage>.Instance;
        // OpenWindow runs as a coroutine on the window manager, and the callback runs with the
        // created window's Transform. That is why the controller is configured inside the callback
        // rather than right after this call.
        windows.StartCoroutine(windows.OpenWindow<MessageBoxStyle_Wnd>(parent, new ObjectParamArgs<Callback<Transform>>(trans =>
        {
            MessageBoxController msg = trans.GetComponent<MessageBoxController>();
            if (msg == null)
            {
                return;
            }
            msg.mText = text;
            msg.mBtnStyle = BTN_STYLE.OKStyle;
            msg.mFirstBtnText = "确定";
            // The OK button closes the message box through the window manager, so the box never
            // closes itself.
            msg.firstBtnCallback = windows.CloseWindow<MessageBoxStyle_Wnd>;
            msg.Init();
        })));
    }
    #endregion

    #region 统计
    public static void SendButtonClicksHANDLE_SETTING() { SendStatistics("button clicks", "HANDLE_SETTING"); }

    public static void SendButtonClicksVR_GLASS() { SendStatistics("button clicks", "VR_GLASS"); }

    public static void SendButtonClicksSCREEN_SINGLE() { SendStatistics("button clicks", "SCREEN_SINGLE"); }

    public static void SendButtonClicksSCREEN_DOUBLE() { SendStatistics("button clicks", "SCREEN_DOUBLE"); }

    /// <summary>
    /// 启动器停留时间: 启动以来的整秒数
    /// </summary>
    public static void SendStayInLauncherTime() { SendStatistics("stay in launcher", ((int)Time.realtimeSinceStartup).ToString()); }

    /// <summary>
    /// Every statistics helper funnels through here; when the plugin is absent the event is
    /// silently dropped.
    /// </summary>
    static void SendStatistics(string eventId, string label)
    {
        if (KOFMain.BaiduPlugin != null)
        {
            KOFMain.BaiduPlugin.Call("onEvent", eventId, label);
        }
    }
    #endregion

    #region 播放
    /// <summary>
    /// 当前网络: 1 Wi-Fi, 2 移动数据, 3 无网络 (启动器的网络类型为 "3", 其他, "0" 或没有)
    /// </summary>
    public static int GetCurrentNetState()
    {
        // A missing plugin and a null or empty reply are both treated as no network.
        string type = KOFMain.LauncherNetWorkPlugin != null ? KOFMain.LauncherNetWorkPlugin.Call<string>("getNetworkType", KOFMain.MainActivity) : null;
        if (string.IsNullOrEmpty(type) || type == "0")
        {
            return 3;
        }
        return type == "3" ? 1 : 2;
    }

    /// <summary>
    /// 本地播放记录: 记入启动器的打开记录
    /// </summary>
    public static void SendLocalPlayToService(long id, bool fromStore)
    {
        // The log label sent to the plugin depends on fromStore; without the plugin nothing is
        // recorded.
        if (KOFMain.StoreDownloadPlugin != null)
        {
            KOFMain.StoreDownloadPlugin.Call("LauncherSaveOpenLog", id, fromStore ? "下载视频列表" : "本地视频列表");
        }
    }
    #endregion
}

/// <summary>
/// Keeps the device screen from dimming while the app runs and restores the system sleep setting on
/// exit. DontDestroyOnLoad keeps this object alive across scene changes, so the setting is not lost
/// on a scene change.
/// </summary>
public class PLOffScreen : MonoBehaviour
{
    AndroidJavaObject myjavaObj;

    private void Awake()
    {
        DontDestroyOnLoad(transform);
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void OnApplicationQuit()
    {
        // Hands sleep control back to the device settings so the screen can turn off normally
        // after the app exits.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
}
