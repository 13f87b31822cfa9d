/*
 * Runs the detail window for one app. Callers must fill the static fields, above all
 * RequestDetailInfoId and mClickButtonTrans, before the window is created. Awake names the window
 * after the clicked button and subscribes to four notifications. Start disables the other UI and
 * asks NewWorldModel for the details, and the ReceiveDetailInfo reply starts the UpdateUI
 * coroutine that fills in texts, tags and images. The download notifications rewrite the download
 * button's label. CloseUI closes the window, re-enables the event system and sends EnableUIEvent,
 * and OnDestroy drops the four subscriptions.
 */
using UnityEngine;
using System.Collections;
using KOFSDK;
using System;
using UnityEngine.UI;
using LitJson;

public class DetailInfoLogic : MonoBehaviour
{
    /// <summary>
    /// App id requested in Start; ReceiveDownloadProcess also compares progress events against it.
    /// </summary>
    public static long RequestDetailInfoId;
    private Transform mCacheTransform;

    /// <summary>
    /// Start and CloseUI skip their calls on it when it is null.
    /// </summary>
    private NewWorldModel mNewWorldModel;

    /// <summary>
    /// 界面上的Tag
    /// </summary> 
    private Transform mTagClone;

    /// <summary>
    /// 显示支持控制器的tag
    /// </summary>
    private Transform mControlTag;

    /// <summary>
    /// 下载对应的信息
    /// </summary>
    public static DownloadInfo mDownloadInfo;
    
    /// <summary>
    /// 点击的按钮
    /// </summary>
    public static Transform mClickButtonTrans;

    /// <summary>
    /// 视频类型UI逻辑
    /// </summary>
    public static UIVideoLogic mUIVideoLogic;

    /// <summary>
    /// Like mUIVideoLogic, read by ReceiveDownloadProcess to find the list-page button behind a
    /// progress event.
    /// </summary>
    public static UIGameLogic mUIGameLogic;

    void Awake()
    {
        mCacheTransform = transform;
        // The window name carries the clicked button's name; ReceiveDownloadProcess matches
        // the list pages' progress events by substring of this name.
        if (mClickButtonTrans != null)
            mCacheTransform.name = "DetailInfo" + mClickButtonTrans.name;
        mNewWorldModel = NetModelManager.Instance.GetOneModel<NewWorldModel>();
        // Templates for the tag and control chips. UpdateUI clones them into their parent grids
        // and skips the matching loop when either one is missing.
        mTagClone = mCacheTransform.FindChild("Panel/GridTag/Image");
        mControlTag = mCacheTransform.FindChild("Panel/GridControlTag/Image");
        // Subscribing here, before Start's request, means even an immediate reply reaches
        // ReceiveDetailInfo.
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveDetailInfo, ReceiveDetailInfo);//SDK获取到详情
        NotificationCenter.Instance.AddEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);//调用SDK下载文件想收到回调
        NotificationCenter.Instance.AddEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);//SDK下载完成Event
        NotificationCenter.Instance.AddEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);//SDK接受到下载进度Event 
    }

    void Start()
    {
        // Paired with the EnableUIEvent that CloseUI sends.
        NotificationCenter.Instance.NotifyEvent(EventEnums.DisableUIEvent, null, false);

        if (mNewWorldModel != null)
            mNewWorldModel.RequestDetailInfo(RequestDetailInfoId);
    }

    void OnDestroy()
    {
        // Mirrors the four subscriptions made in Awake.
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveDetailInfo, ReceiveDetailInfo);//SDK获取到详情
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);//调用SDK下载文件想收到回调
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);//SDK下载完成Event
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);//SDK接受到下载进度Event 
    }

    /// <summary>
    /// 关闭UI
    /// </summary>
    public void CloseUI()
    {
        // Closes the window first, then restores input: the model's EventSystem directly, and
        // through EnableUIEvent the UI that Start disabled.
        KOFWindowManage.Instance.CloseWindow(UIPathEnum.DetailUI);
        if (mNewWorldModel != null && mNewWorldModel.mCurrentEventSystem != null)
        {
            mNewWorldModel.mCurrentEventSystem.enabled = true;
        }
        NotificationCenter.Instance.NotifyEvent(EventEnums.EnableUIEvent, null, false);
    }

    /// <summary>
    /// 收到详细信息
    /// </summary>
    /// <param name="args"></param>
    private void ReceiveDetailInfo(object obj, EventArgs args)
    {
        // Unity's overloaded == makes this true for a destroyed component, so late notifications
        // do nothing.
        if (this == null || args == null)
            return;
        DetailInfoArgs mDetail = args as DetailInfoArgs;
        if (mDetail == null)
            return;
        // The event carries only the id, and the AppInfo itself comes from the model. A null
        // result leaves the window unchanged.
        AppInfo info = mNewWorldModel.GetDetailInfoByID(mDetail.ID);
        if (info != null)
        {
            StartCoroutine(UpdateUI(info));
        }
    }

    /// <summary>
    /// 按钮状态改变
    /// </summary>
    /// <param name="args"></param>
    private void ReceiveButtonStateChange(object obj, EventArgs args)
    {
        if (this == null || args == null)
            return;

        ButtonState mButtonState = args as ButtonState;

        if (mButtonState == null)
            return;

        // Only a label with exactly two colon-separated parts is used, and only the part after the
        // colon. "s:Pause" shows "Pause", while a label with no colon or with two colons is
        // ignored.
        string[] str = mButtonState.mButtonState.Split(':');

        if (str.Length == 2)
        {
            KOFHelperFunction.ChangeTextContent(transform, "Panel/ButtonDownload/Text", str[1]);
        }
    }

    /// <summary>
    /// 收到是否下载完成
    /// </summary>
    private void ReceiveDownloadFinished(object obj, EventArgs args)
    {
        if (this == null || args == null)
            return;

        ButtonState mButtonState = args as ButtonState;

        if (mButtonState == null)
            return;

        // There is no id comparison here, so a finished event for any app updates this window. A
        // finished download shows 打开 for video or 安装 otherwise, and only while
        // KOFMain.StoreDownloadPlugin exists; an unfinished one shows 继续.
        if (mButtonState.mIsFinished)//下载完成
        {
            if (KOFMain.StoreDownloadPlugin != null)
            {
                if (mDownloadInfo.mApkType == GlobalDefine.TYPE_VIDEO)
                {
                    KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/ButtonDownload/Text", "打开");
                }
                else
                {
                    KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/ButtonDownload/Text", "安装");
                }
            }
        }
        else
        {
            KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/ButtonDownload/Text", "继续");
        }
    }

    /// <summary>
    /// 收到下载进度
    /// </summary>
    private void ReceiveDownloadProcess(object obj, EventArgs args)
    {
        if (this == null || args == null)
            return;

        ButtonState mButtonState = args as ButtonState;

        if (mButtonState == null)
            return;

        // Finished events show no progress text; all three paths below skip them.
        if (!mButtonState.mIsFinished)
        {
            // Matches the id of the app this page shows.
            if (mButtonState.mID == RequestDetailInfoId)
            {
                KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/ButtonDownload/Text", mButtonState.mProcess); 
            }
        }


        // Second path: the event id is looked up in the video list's current page, or its child
        // page depending on mCurrentType. The text changes only when this window's name,
        // "DetailInfo" plus the clicked button's name, contains that list button's name. Example:
        // progress mapped to button "Item3" updates the window named "DetailInfoItem3".
        if (mUIVideoLogic != null)
        {
            if (mUIVideoLogic.mCurrentType == UIVideoLogic.TableType.CategoryType)
            {
                if (mUIVideoLogic.mCurrentPageTransform.ContainsKey(mButtonState.mID) && !mButtonState.mIsFinished)
                {
                    Transform mTransform = mUIVideoLogic.mCurrentPageTransform[mButtonState.mID];
                    if (mTransform != null)
                    {
                        if (transform.name.Contains(mTransform.name))
                        {
                            KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/ButtonDownload/Text", mButtonState.mProcess);
                        }
                    }
                }
            }
            else if (mUIVideoLogic.mCurrentType == UIVideoLogic.TableType.ChildType)
            {
                if (mUIVideoLogic.mCurrentChildPageTransform.ContainsKey(mButtonState.mID) && !mButtonState.mIsFinished)
                {
                    Transform mTransform = mUIVideoLogic.mCurrentChildPageTransform[mButtonState.mID];
                    if (mTransform != null)
                    {
                        if (transform.name.Contains(mTransform.name))
                        {
                            KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/ButtonDownload/Text", mButtonState.mProcess);
                        }
                    }
                }
            }
        }

        // Same matching against the game list, which keeps its tab state in mCurrentTable instead.
        if (mUIGameLogic != null)
        {
            if (mUIGameLogic.mCurrentTable == UIGameLogic.TableType.CategoryType)
            {
                if (mUIGameLogic.mCurrentPageTransform.ContainsKey(mButtonState.mID) && !mButtonState.mIsFinished)
                {
                    Transform mTransform = mUIGameLogic.mCurrentPageTransform[mButtonState.mID];
                    if (mTransform != null)
                    {
                        if (transform.name.Contains(mTransform.name))
                        {
                            KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/ButtonDownload/Text", mButtonState.mProcess);
                        }
                    }
                }
            }
            else if (mUIGameLogic.mCurrentTable == UIGameLogic.TableType.ChildType)
            {
                if (mUIGameLogic.mCurrentChildPageTransform.ContainsKey(mButtonState.mID) && !mButtonState.mIsFinished)
                {
                    Transform mTransform = mUIGameLogic.mCurrentChildPageTransform[mButtonState.mID];
                    if (mTransform != null)
                    {
                        if (transform.name.Contains(mTransform.name))
                        {
                            KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/ButtonDownload/Text", mButtonState.mProcess);
                        }
                    }
                }
            }
        }

    }


    /// <summary>
    /// 更新详情界面信息
    /// </summary>
    private IEnumerator UpdateUI(AppInfo info)
    {
        if (info == null)
            yield break;

        // Starts from the clicked list button's label, so the download button matches it before
        // any download notification arrives.
        SetDownLoadButton();

        KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/Middle/GridLayout/DownloadCount", "下载次数" + info.downloadCnt);
        //保留小数点后一位
        float size = info.apkSize / 1024 / 1024f;
        // Example: an apkSize of 5,767,168 gives 5632 after the first division and 5.5 after the
        // second, shown as "5.5M". The "0.0" format rounds to one decimal.
        string infoSize = size.ToString("0.0") + "M";
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/Middle/GridLayout/Size", infoSize);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/Middle/Name", info.mainTitle);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/Middle/ShortDes", info.shortDesc);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/Middle/ShortDes (1)", "朱清效果还不错藐载移动");
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/Middle/ShortDes (2)", info.shortDesc);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/Middle/ShortDes (3)", info.shortDesc);

        if (info.validTags != null && mTagClone != null)
        {
            for (int i = 0; i < info.validTags.Length; ++i)
            {
                // At most four tags are cloned: with six valid tags, only indices 0 to 3 appear.
                // The clones are added next to the template under its parent.
                if (i >= 4)
                {
                    break;
                }
                Transform clone = Instantiate(mTagClone);
                KOFHelperFunction.UGUISetParent(clone, mTagClone.parent);
                KOFHelperFunction.ChangeTextContent(clone, "Text", info.validTags[i].name);
                KOFHelperFunction.SetVisible(clone, true);
            }
        }


        if (info.controls != null && mControlTag != null)
        {
            // Control tags have no cap, and each label is localized through Localization.Get.
            for (int i = 0; i < info.controls.Length; ++i)
            {
                Transform clone = Instantiate(mControlTag);
                KOFHelperFunction.UGUISetParent(clone, mControlTag.parent);
                KOFHelperFunction.ChangeTextContent(clone, "Text", Localization.Get(info.controls[i]));
                KOFHelperFunction.SetVisible(clone, true);
            }
        }
        if (info.previewsAccess != null)
        {
            // Each preview i loads into Panel/Feed_i/RawImage. The yield waits a frame between
            // starting loads, so the icon load below starts only after every preview load has
            // begun.
            for (int i = 0; i < info.previewsAccess.Length; ++i)
            {
                StartCoroutine(KOFCacheTexture.Instance.LoadTexture(info.previewsAccess[i], mCacheTransform.FindChild("Panel/Feed_" + i + "/RawImage")));
                yield return 0;
            }
        }

        StartCoroutine(KOFCacheTexture.Instance.LoadTexture(info.iconAccess, mCacheTransform.FindChild("Panel/Middle/RawImage")));
    }


    /// <summary>
    /// 修改按钮状态
    /// </summary>
    private void SetDownLoadButton()
    {
        // Copies the text of the clicked button's Bg/Btn/Text child. Nothing changes when no
        // button was recorded or that child is missing.
        if (mClickButtonTrans != null)
        {
            Transform tranTmp = mClickButtonTrans.FindChild("Bg/Btn/Text");
            if (null == tranTmp)
            {
                return;
            }
            string str = tranTmp.GetComponent<Text>().text;
            if (str != null)
            {
                KOFHelperFunction.ChangeTextContent(mCacheTransform, "Panel/ButtonDownload/Text", str);
            }
        }
    }
}
