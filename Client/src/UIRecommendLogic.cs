/*
 * Shows recommended videos and games as two paged tabs and keeps each item's button in step with
 * download events. Awake caches the item templates, creates the two Ctrl_Pagination controllers
 * and subscribes handlers to NotificationCenter; OnDestroy removes the same ones. Switching tabs
 * clears a panel and has the model request a range of items. The ReceiveRmVideo and ReceiveRmGame
 * events then start a coroutine that clones the template once per item, one per frame, naming each
 * clone Image_<id>. Click, state, progress and finish events later find those clones by that name
 * and id to open items, request downloads or rewrite labels and colors.
 */
using System.Collections;
using KofEngine;
using UnityEngine;
using EventHandler = System.EventHandler;

public class UIRecommendLogic : MonoBehaviour
{
    /// <summary>
    /// Tab kinds; mCurrentTable starts at NoneType and holds it until a range overload picks a tab.
    /// </summary>
    public enum TableType
    {
        VideoType,
        GameType,
        NoneType
    };

    /// <summary>
    /// Set by the range overloads of SwitchVideo and SwitchGame.
    /// </summary>
    private TableType mCurrentTable = TableType.NoneType;

    /// <summary>
    /// Root transform cached in Awake; every path lookup below, such as RMVideoPanel/... or
    /// TableGroup/..., starts from it.
    /// </summary>
    private Transform mCacheTransform;
    /// <summary>
    /// Video item template named Image_ under RMVideoPanel; clones are made from it and placed
    /// under its parent, so that parent acts as the page container.
    /// </summary>
    private Transform mRmVideoClone;
    private Transform mRmGameClone;
    /// <summary>
    /// Button from the latest click, kept across events so ReceiveButtonStateChange can write state
    /// text to that one button.
    /// </summary>
    private Transform mCurrentClickButton;
    /// <summary>
    /// The page being built, stopped when a newer page starts.
    /// </summary>
    private Coroutine mPageBuilding;

    /// <summary>
    /// Shared model from NetModelManager; while it is null, clicks, detail opening, tab requests
    /// and page building do nothing.
    /// </summary>
    private RecommendModel mRecommendModel;

    /// <summary>
    /// Public, but Awake replaces both controllers in InitPageControl, so values set in the
    /// Inspector are not kept.
    /// </summary>
    public Ctrl_Pagination ctrl_Game;
    public Ctrl_Pagination ctrl_Video;
    public GameObject      ctrl_Parent;

    private void Awake()
    {
        // Requires a PageCtrlGameObject child: FindChild returns null when the path is missing,
        // and reading .gameObject then throws.
        ctrl_Parent = transform.FindChild("PageCtrlGameObject").gameObject;
        mCacheTransform = transform;
        mRmVideoClone = mCacheTransform.FindChild("RMVideoPanel/Image_");
        mRmGameClone = mCacheTransform.FindChild("RMGamePanel/Image_");

        mRecommendModel = NetModelManager.Instance.GetOneModel<RecommendModel>();


        // Runs after ctrl_Parent is found, because both controllers are created under it.
        InitPageControl();

        // Each handler added here has a matching removal in OnDestroy; a new subscription needs
        // its removal there too, or the center keeps a delegate to a destroyed component.
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveRmVideo, ReceiveRequestRmVideo);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveRmGame, ReceiveRequestRmGame);
        NotificationCenter.Instance.AddEventHandler(EventEnums.UIButtonClick, ReceiveClickButton);

        NotificationCenter.Instance.AddEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);

        NotificationCenter.Instance.AddEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);
        NotificationCenter.Instance.AddEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);

        // These event names are the same strings passed to the Ctrl_Pagination constructors in
        // InitPageControl.
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchVideoForUIRecommendLogic,
            SwitchVideoPageNext);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchGameForUIRecommendLogic,
            SwitchGamePageNext);

        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterDetailBtn, ReceiveOnEnterDetailButton);
    }

    private void InitPageControl()
    {
        // Each controller gets the event name its page buttons raise and the no-argument Switch
        // method as its action; isCount is set true on both.
        ctrl_Game = new Ctrl_Pagination(ctrl_Parent, "Game", "ReceiveSwitchGameForUIRecommendLogic", 0);
        ctrl_Game.isCount = true;
        ctrl_Game.action += SwitchGame;
        ctrl_Game.thisGameObject.SetActive(true);

        ctrl_Video = new Ctrl_Pagination(ctrl_Parent, "Video", "ReceiveSwitchVideoForUIRecommendLogic", 0);
        ctrl_Video.isCount = true;
        ctrl_Video.action += SwitchVideo;
        ctrl_Video.thisGameObject.SetActive(true);

        // Both controllers are first made active, then the game controller is hidden, so the video
        // tab shows first.
        ctrl_Game.thisGameObject.SetActive(false);
    }

    private void Start()
    {
        // The same call SwitchVideo makes after changing tabs; here it starts paging on the video
        // tab.
        ctrl_Video.PageControl(0);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveRmVideo, ReceiveRequestRmVideo);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveRmGame, ReceiveRequestRmGame);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.UIButtonClick, ReceiveClickButton);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterDetailBtn, ReceiveOnEnterDetailButton);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchVideoForUIRecommendLogic,
            SwitchVideoPageNext);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchGameForUIRecommendLogic,
            SwitchGamePageNext);
    }

    /// <summary>
    /// Video and game builds share mPageBuilding, so a new page event of either kind stops whatever
    /// page is still being built and only one build runs at a time.
    /// </summary>
    private void ReceiveRequestRmVideo(object obj, System.EventArgs args)
    {
        // Unity overloads == so a destroyed component equals null; the check stops handlers that
        // fire after destruction.
        if (this == null) return;
        if (mPageBuilding != null) StopCoroutine(mPageBuilding);
        mPageBuilding = StartCoroutine(CreateOneRmVideoPage(args));
    }

    private void ReceiveRequestRmGame(object obj, System.EventArgs args)
    {
        if (this == null) return;
        if (mPageBuilding != null) StopCoroutine(mPageBuilding);
        mPageBuilding = StartCoroutine(CreateOneRmGamePage(args));
    }

    private void ReceiveClickButton(object obj, System.EventArgs args)
    {
        // The hidden tabs stay alive and get the same presses; only the tab on screen acts.
        if (this == null || !gameObject.activeInHierarchy || args == null) return;
        ClickUIInfo info = args as ClickUIInfo;
        if (info == null) return;
        if (mRecommendModel != null)
        {
            try
            {
                // Stored before the item lookup, so later ButtonStateChange events target this
                // button even when the id is not found below.
                mCurrentClickButton = info.mClickButton;

                // A click from a hierarchy whose root name contains DetailInfo counts as the
                // detail view; the flag picks the log tag and is passed to RequestClickButton.
                bool ifInDetail = mCurrentClickButton.root.name.Contains("DetailInfo");

                // The id is parsed from the button name split at '_', matching the Image_<id>
                // names the page builders give their clones.
                long id = KOFHelperFunction.GetStringLongNumBySymble(info.mClickButton.name, '_');

                DownloadInfo tmpDownloadInfo = mRecommendModel.GetDownloadInfoByID(id);

                if (tmpDownloadInfo != null)
                {
                    // Status 5 takes the open branch, which plays a video or launches a game app;
                    // any other status goes to the model through RequestClickButton in the else
                    // branch.
                    if (tmpDownloadInfo.mStatus == 5)
                    {
                        if (tmpDownloadInfo.mApkType.Contains(GlobalDefine.TYPE_VIDEO))
                        {
                            if (KOFMain.LocalDataManagerPlugin != null)
                            {
                                // The plugin gives the local file path for the id; the path is
                                // queued as an open task before the full video scene is opened.
                                string path =
                                    KOFMain.LocalDataManagerPlugin.Call<string>("GetFilePath", id);
                                UIOpenTask.Instance.AddOpenTask(new UIOpenTask.UITask(path, id, null));
                                KOFSceneManage.Instance.OpenScene("hall-fullVideo");
                            }
                        }
                        else if (tmpDownloadInfo.mApkType.Contains(GlobalDefine.TYPE_GAME))
                        {
                            if (KOFMain.OpenAppPlugin != null)
                            {
                                KOFMain.OpenAppPlugin.CallStatic("openApk",
                                    KOFMain.MainActivity, tmpDownloadInfo.mPkgName);
                            }

                            // GetIsRead is checked first, so SaveReadedName runs only for items
                            // not yet marked.
                            if (!KOFMain.PreferencePlugin.Call<bool>("GetIsRead", tmpDownloadInfo.mId))
                            {
                                KOFMain.PreferencePlugin.Call("SaveReadedName", tmpDownloadInfo.mId);
                            }

                            NotificationCenter.Instance.SendDownloadInfoToServer(tmpDownloadInfo, "打开");
                        }

                        // The open log is written for both videos and games, tagged as detail or
                        // feed by the flag computed above.
                        if (KOFMain.StoreDownloadPlugin != null)
                        {
                            if (ifInDetail)
                            {
                                KOFMain.StoreDownloadPlugin.Call("LauncherSaveOpenLog", id, "推荐_detail");
                            }
                            else
                            {
                                KOFMain.StoreDownloadPlugin.Call("LauncherSaveOpenLog", id, "推荐_feed");
                            }
                        }
                    }
                    else
                    {
                        mRecommendModel.RequestClickButton(id, ifInDetail);
                    }
                }
            }
            catch (AndroidJavaException e)
            {
                KofEngine.KOFDebug.LogError(e.ToString());
            }
        }
    }

    private void ReceiveButtonStateChange(object obj, System.EventArgs args)
    {
        if (this == null || args == null) return;

        ButtonState state = args as ButtonState;
        if (state == null) return;

        // Updates only the button clicked last, and only with its own item's state.
        if (mCurrentClickButton != null && KOFHelperFunction.GetStringLongNumBySymble(mCurrentClickButton.name, '_') == state.mID)
        {
            // State text is expected as prefix:label; only the part after the colon is shown, so
            // "3:Pause" puts "Pause" on the button, and text with no colon or with two colons is
            // ignored.
            string[] tmpText = state.mButtonState.Split(':');
            if (tmpText.Length == 2)
            {
                KOFHelperFunction.ChangeTextContent(mCurrentClickButton, "Bg/Btn/Text", tmpText[1]);
            }
        }
    }

    private void ReceiveDownloadProcess(object obj, System.EventArgs args)
    {
        // The id alone does not say which panel holds the clone, so progress is written to both
        // the video and the game paths.
        if (this == null || args == null || mRecommendModel == null) return;

        ButtonState state = args as ButtonState;
        if (state == null) return;

        DownloadInfo tmpDownloadInfo = null;

        tmpDownloadInfo = mRecommendModel.GetDownloadInfoByID(state.mID);

        if (tmpDownloadInfo == null) return;
        KOFHelperFunction.SetVisible(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/DownloadProcess", true);
        KOFHelperFunction.SetVisible(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/DownloadProcess", true);

        KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/DownloadProcess",
            state.mProcess);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/DownloadProcess",
            state.mProcess);

        KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn/Text",
            state.mProcess);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/Bg/Btn/Text",
            state.mProcess);

        // With this flag set, a later page build shows ButtonState_2 for the item instead of the
        // plain plugin description.
        tmpDownloadInfo.mIfDownLoaded = true;

        if (state.mIsFinished)
        {
            // With both flags set, a later page build shows ButtonState_3 for the item.
            tmpDownloadInfo.mIfDownLoadedFinishd = true;
            if (KOFMain.StoreDownloadPlugin != null && tmpDownloadInfo != null)
            {
                try
                {
                    string text =
                        KOFMain.StoreDownloadPlugin.Call<string>("getStateDes", 5,
                            state.mTotalBytes);

                    KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn/Text", text);
                    KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/Bg/Btn/Text", text);
                    // On finish, both paths get the final label and color. The plugin is asked for
                    // the description using status 5 and the total size.
                    KOFHelperFunction.ChangeButtonColor(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn", tmpDownloadInfo.mStatus);
                    KOFHelperFunction.ChangeButtonColor(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/Bg/Btn", tmpDownloadInfo.mStatus);
                    
                }
                catch (AndroidJavaException e)
                {
                    KofEngine.KOFDebug.LogError(e.ToString());
                }
            }
        }
    }
    
    
    private void ReceiveDownloadFinished(object obj, System.EventArgs args)
    {
        if (this == null || args == null) return;
        ButtonState state = args as ButtonState;
        if (state == null) return;
        // Only finished states pick a panel; an unfinished state recolors just the video panel's
        // button.
        if (state.mIsFinished)
        {
            if (KOFMain.StoreDownloadPlugin != null)
            {
                // The label and color depend on the item's own list, video or game.
                if (mRecommendModel.GetRmVideoDownloadInfoByID(state.mID) != null)
                {
                    KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn/Text",
                        "打开");
                    KOFHelperFunction.ChangeButtonColor(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn",
                        new Color(0, 183.0f / 255.0f, 238.0f / 255.0f, 1));
                }
                else
                {
                    KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/Bg/Btn/Text",
                        "安装");
                    KOFHelperFunction.ChangeButtonColor(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/Bg/Btn",
                        new Color(20.0f / 255.0f, 182.0f / 255.0f, 0.0f));
                }
            }
        }
        else
        {
            KOFHelperFunction.ChangeButtonColor(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn",
                new Color(1f, 155f / 255.0f, 204f / 255.0f));
        }
    }
    
    
    /// <summary>
    /// Hands the item to DetailInfoLogic through its static fields, then opens the detail window;
    /// an unknown id logs an error and opens nothing.
    /// </summary>
    private void ReceiveOnEnterDetailButton(object obj, System.EventArgs args)
    {
        if (this == null || !gameObject.activeInHierarchy || args == null) return;

        ClickUIInfo info = args as ClickUIInfo;
        if (info == null) return;

        if (mRecommendModel != null)
        {
            long tmpId = KOFHelperFunction.GetStringLongNumBySymble(info.mClickButton.name, '_');

            // Stored before the lookup, so the id changes even when the item is missing and the
            // window stays closed.
            DetailInfoLogic.RequestDetailInfoId = tmpId;

            DownloadInfo tmpDownloadInfo = mRecommendModel.GetDownloadInfoByID(tmpId);
            if (tmpDownloadInfo != null)
            {
                DetailInfoLogic.mDownloadInfo = tmpDownloadInfo;

                DetailInfoLogic.mClickButtonTrans = info.mClickButton;
            }
            else
            {
                KofEngine.KOFDebug.LogError("DownLoadInfo is null ");
                return;
            }

            KOFWindowManage.Instance.OpenWindow(UIPathEnum.DetailUI, null, "UI", null);
        }
    }
    
    /// <summary>
    /// Page button events carry a PageCtrl: flag true maps to PageControl(2), false to
    /// PageControl(1); the cast throws if args is of another type.
    /// </summary>
    public void SwitchVideoPageNext(object obj, System.EventArgs args)
    {
        PageCtrl tmp = (PageCtrl) args;
        if (tmp.flag)
            ctrl_Video.PageControl(2);
        else
            ctrl_Video.PageControl(1);
    }

    public void SwitchGamePageNext(object obj, System.EventArgs args)
    {
        PageCtrl tmp = (PageCtrl) args;
        if (tmp.flag)
            ctrl_Game.PageControl(2);
        else
            ctrl_Game.PageControl(1);
    }

    
    /// <summary>
    /// This overload is the video controller's action: it clears the video container, hides the
    /// game pager and restarts video paging with PageControl(0).
    /// </summary>
    public void SwitchVideo()
    {
        KOFHelperFunction.ClearChildObj(mRmVideoClone.parent);
        ctrl_Game.thisGameObject.SetActive(false);
        ctrl_Video.PageControl(0);
        ctrl_Video.thisGameObject.SetActive(true);
    }

    /// <summary>
    /// This overload selects the video tab's toggles and panel, reports the tab change, and asks
    /// the model for items start to end on the pager's current page.
    /// </summary>
    public void SwitchVideo(int start, int end)
    {
        mCurrentTable = TableType.VideoType;
        KOFHelperFunction.SetToggleOn(mCacheTransform, "TableGroup/ToggleVideo", true);
        KOFHelperFunction.SetToggleOn(mCacheTransform, "TableGroup/ToggleGame", false);

        KOFHelperFunction.SetVisible(mCacheTransform, "RMVideoPanel", true);
        KOFHelperFunction.SetVisible(mCacheTransform, "RMGamePanel", false);

        NotificationCenter.Instance.SendTableInfoToServer("进入推荐视频页面");

        ctrl_Game.thisGameObject.SetActive(false);
        ctrl_Video.thisGameObject.SetActive(true);
        if (mRecommendModel != null)
        {
            // Resetting to null before adding keeps exactly one PageWithLogic subscribed; += alone
            // would add one more handler each time the tab is entered.
            mRecommendModel.action = null;
            mRecommendModel.action += ctrl_Video.PageWithLogic;
            mRecommendModel.RequestRmVideo(start, end, ctrl_Video.page_index);
        }
        
    }

    public void SwitchGame()
    {
        KOFHelperFunction.ClearChildObj(mRmGameClone.parent);
        ctrl_Video.thisGameObject.SetActive(false);
        ctrl_Game.PageControl(0);
        ctrl_Game.thisGameObject.SetActive(true);
    }

    public void SwitchGame(int start, int end)
    {
        mCurrentTable = TableType.GameType;
        KOFHelperFunction.SetToggleOn(mCacheTransform, "TableGroup/ToggleVideo", false);
        KOFHelperFunction.SetToggleOn(mCacheTransform, "TableGroup/ToggleGame", true);

        KOFHelperFunction.SetVisible(mCacheTransform, "RMVideoPanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "RMGamePanel", true);
        if (mRecommendModel != null)
        {
            // Same reset as in SwitchVideo, on the game callback.
            mRecommendModel.actionGame = null;
            mRecommendModel.actionGame += ctrl_Game.PageWithLogic;
            mRecommendModel.RequestRmGame(start, end, ctrl_Game.page_index);
        }
        // Unlike SwitchVideo, the tab report is sent after the request.
        NotificationCenter.Instance.SendTableInfoToServer("进入推荐游戏页面");
    }

    /// <summary>
    /// Runs as mPageBuilding; args must be a ShowDataBool, since the cast throws on any other type.
    /// </summary>
    private IEnumerator CreateOneRmVideoPage(System.EventArgs args)
    {
        ShowDataBool tmp = (ShowDataBool) args;
        if (mRecommendModel == null)
        {
            yield break;
        }

        // Keys are read again on each build; their order decides which items fall in start to end
        // and which layout slot each gets.
        long[] allKeys = mRecommendModel.GetAllRMVideoInfo();
        if (allKeys == null)
        {
            yield break;
        }

        DownloadInfo tmpDownloadInfo = null;
        KOFHelperFunction.ClearChildObj(mRmVideoClone.parent);
        // The loop runs to the smaller of end and the key count, so end is exclusive: with 30
        // keys, start 24 and end 36 it builds items 24 to 29, and a start beyond the keys builds
        // nothing.
        for (int i = tmp.start; i < (allKeys.Length > tmp.end ? tmp.end : allKeys.Length); ++i)
        {
            tmpDownloadInfo = mRecommendModel.GetRmVideoDownloadInfoByID(allKeys[i]);
            if (tmpDownloadInfo == null) continue;

            // A clone already named for this id is skipped, so an id that appears twice in the
            // keys is built once.
            Transform tmpCheck = mRmVideoClone.parent.FindChild(string.Format("Image_{0}", allKeys[i]));
            if (tmpCheck != null) continue;

            Transform tmpClone = Instantiate(mRmVideoClone);
            KOFHelperFunction.UGUISetParent(tmpClone, mRmVideoClone.parent);
            tmpClone.name = string.Format("Image_{0}", allKeys[i]);
            // The slot is i modulo 12, so the layout repeats every 12 items: i = 13 lands in slot
            // 1, like i = 1.
            tmpClone.position = ArcUiTransformMng.vPosition[i % 12 == 0 ? 0 : i % 12];
            // Reversing forward turns the clone to face the opposite way.
            tmpClone.transform.forward = -tmpClone.transform.forward;
            KOFHelperFunction.ChangeTextContent(tmpClone, "Bg/Text", tmpDownloadInfo.mTitle);

            if (KOFMain.StoreDownloadPlugin != null)
            {
                string des =
                    KOFMain.StoreDownloadPlugin.Call<string>("getStateDes", tmpDownloadInfo.mStatus,
                        tmpDownloadInfo.mTotalBytes);

                KOFHelperFunction.ChangeTextContent(tmpClone, "Bg/Btn/Text", des);

                // A partial download (0 < current < total) that is not yet flagged gets the
                // ButtonState_2 label and is flagged, so the next check keeps that label.
                if (!tmpDownloadInfo.mIfDownLoaded && tmpDownloadInfo.mCurrentBytes <
                    tmpDownloadInfo.mTotalBytes && tmpDownloadInfo.mCurrentBytes > 0)
                {
                    KOFHelperFunction.ChangeTextContent(tmpClone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                    tmpDownloadInfo.mIfDownLoaded = true;
                }

                if (tmpDownloadInfo.mIfDownLoaded && !tmpDownloadInfo.mIfDownLoadedFinishd)
                {
                    KOFHelperFunction.ChangeTextContent(tmpClone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                }

                // The checks run in order and each may overwrite the plugin description, so the
                // last matching one decides the label.
                if (tmpDownloadInfo.mIfDownLoaded && tmpDownloadInfo.mIfDownLoadedFinishd)
                {
                    KOFHelperFunction.ChangeTextContent(tmpClone, "Bg/Btn/Text", Localization.Get("ButtonState_3"));
                }
            }

            // The color comes from mStatus and is set even when the plugin is missing.
            KOFHelperFunction.ChangeButtonColor(tmpClone, "Bg/Btn", tmpDownloadInfo.mStatus);
            // Icon loading runs as a separate coroutine, not as mPageBuilding, so stopping a page
            // build does not stop icon loads already started.
            StartCoroutine(KOFCacheTexture.Instance.LoadTexture(tmpDownloadInfo.mIconUrl,
                tmpClone));
            tmpClone.gameObject.SetActive(true);
            // Builds one item per frame. The next page event stops this loop before it clears the
            // panel.
            yield return 0;
        }
    }

    /// <summary>
    /// Same steps as CreateOneRmVideoPage, over the game keys, template and container; a change to
    /// one builder usually belongs in both.
    /// </summary>
    private IEnumerator CreateOneRmGamePage(System.EventArgs args)
    {
        ShowDataBool tmp = (ShowDataBool) args;
        if (mRecommendModel == null)
        {
            yield break;
        }

        long[] allKeys = mRecommendModel.GetAllRMGameInfo();
        if (allKeys == null)
        {
            yield break;
        }

        DownloadInfo tmpDownloadInfo = null;
        KOFHelperFunction.ClearChildObj(mRmGameClone.parent);
        for (int i = tmp.start; i < (allKeys.Length > tmp.end ? tmp.end : allKeys.Length); ++i)
        {
            tmpDownloadInfo = mRecommendModel.GetRmGameDownloadInfoByID(allKeys[i]);
            if (tmpDownloadInfo == null) continue;
            Transform tmpCheck = mRmGameClone.parent.FindChild(string.Format("Image_{0}", allKeys[i]));
            if (tmpCheck != null) continue;
            Transform tmpClone = Instantiate(mRmGameClone);
            KOFHelperFunction.UGUISetParent(tmpClone, mRmGameClone.parent);
            tmpClone.name = string.Format("Image_{0}", allKeys[i]);

            // Same 12-slot layout as the video builder, so videos and games share positions.
            tmpClone.position = ArcUiTransformMng.vPosition[i % 12 == 0 ? 0 : i % 12];
            tmpClone.transform.forward = -tmpClone.transform.forward;
            KOFHelperFunction.ChangeTextContent(tmpClone, "Bg/Text", tmpDownloadInfo.mTitle);

            if (KOFMain.StoreDownloadPlugin != null)
            {
                string des =
                    KOFMain.StoreDownloadPlugin.Call<string>("getStateDes", tmpDownloadInfo.mStatus,
                        tmpDownloadInfo.mTotalBytes);

                KOFHelperFunction.ChangeTextContent(tmpClone, "Bg/Btn/Text", des);

                if (!tmpDownloadInfo.mIfDownLoaded && tmpDownloadInfo.mCurrentBytes <
                    tmpDownloadInfo.mTotalBytes && tmpDownloadInfo.mCurrentBytes > 0)
                {
                    KOFHelperFunction.ChangeTextContent(tmpClone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                    tmpDownloadInfo.mIfDownLoaded = true;
                }

                if (tmpDownloadInfo.mIfDownLoaded && !tmpDownloadInfo.mIfDownLoadedFinishd)
                {
                    KOFHelperFunction.ChangeTextContent(tmpClone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                }

                if (tmpDownloadInfo.mIfDownLoaded && tmpDownloadInfo.mIfDownLoadedFinishd)
                {
                    KOFHelperFunction.ChangeTextContent(tmpClone, "Bg/Btn/Text", Localization.Get("ButtonState_3"));
                }
            }

            KOFHelperFunction.ChangeButtonColor(tmpClone, "Bg/Btn", tmpDownloadInfo.mStatus);
            StartCoroutine(KOFCacheTexture.Instance.LoadTexture(tmpDownloadInfo.mIconUrl, tmpClone));
            tmpClone.gameObject.SetActive(true);
            // One item per frame, as in the video builder.
            yield return 0;
        }
    }
}
