using System;
using UnityEngine;

/// <summary>
/// On the launcher object: the handle's key for each action of DescriptionString, kept in
/// prefs by name, "None" while unset. A click on a setting line of HandleCtrl_Wnd clears its key
/// and the next key pressed is bound to it; the key bound to cancel sends OnHandleCancelClick.
/// </summary>
public class CustomInput : MonoBehaviour
{
    public static class CustomInput_Events
    {
        /// <summary>
        /// 手柄取消键按下
        /// </summary>
        public static readonly string OnHandleCancelClick = "CustomInput_OnHandleCancelClick";
    }

    private const string NONE = "None";
    private const string PREF_KEY = "CustomInput_";
    private const int CANCEL_INDEX = 1;

    /// <summary>
    /// The actions, one a setting line (Line_0, Line_1).
    /// </summary>
    public string[] DescriptionString = { "确定", "返回" };

    public string[] inputString;

    /// <summary>
    /// The action waiting for its key, -1 for none.
    /// </summary>
    private int mSettingIndex = -1;
    private UILabel mSettingLabel;

    private void Awake()
    {
        inputString = new string[DescriptionString.Length];
        for (int i = 0; i < inputString.Length; i++)
        {
            inputString[i] = PlayerPrefs.GetString(PREF_KEY + i, NONE);
        }
        NotificationCenter.Instance.AddEventHandler(HandleCtrl_Wnd.HandleCtrl_Events.HandleCtrl_SetBtn, OnSetBtn);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(HandleCtrl_Wnd.HandleCtrl_Events.HandleCtrl_SetBtn, OnSetBtn);
    }

    private void OnSetBtn(object sender, EventArgs args, ref bool isIntercept)
    {
        ObjectParamArgs<Transform> param = args as ObjectParamArgs<Transform>;
        if (this == null || param == null || param.mParam == null || param.mParam.parent == null)
        {
            return;
        }
        int index = KOFHelperFunction.GetStringNumBySymble(param.mParam.parent.name);
        if (index < 0 || index >= inputString.Length)
        {
            return;
        }
        mSettingIndex = index;
        Transform label = param.mParam.FindChild("label");
        mSettingLabel = label != null ? label.GetComponent<UILabel>() : null;
        SetKey(NONE, "未设置");
    }

    private void Update()
    {
        if (!Input.anyKeyDown)
        {
            return;
        }
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
        {
            if (!Input.GetKeyDown(key))
            {
                continue;
            }
            if (mSettingIndex >= 0)
            {
                SetKey(key.ToString(), "已设置");
                mSettingIndex = -1;
            }
            else if (key.ToString() == inputString[CANCEL_INDEX])
            {
                NotificationCenter.Instance.NotifyEvent(CustomInput_Events.OnHandleCancelClick, null, true);
            }
            return;
        }
    }

    private void SetKey(string key, string text)
    {
        inputString[mSettingIndex] = key;
        PlayerPrefs.SetString(PREF_KEY + mSettingIndex, key);
        PlayerPrefs.Save();
        if (mSettingLabel != null)
        {
            mSettingLabel.text = text;
        }
    }
}
