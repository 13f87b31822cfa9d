/*
 * Builds a two-level video browser on an arc of UI slots and keeps its download buttons up to
 * date. The category table shows three categories per page, each as a header slot followed by
 * slots for its videos. Entering a category swaps in a child table that is paged twelve at a time,
 * and the return notification swaps back. Two Ctrl_Pagination objects drive paging and call back
 * into page builders, which run as coroutines that clear a panel and clone a hidden template one
 * slot per frame. mCurrentType decides which table, and which id-to-slot map, the click, progress,
 * state and finish notifications act on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KofEngine;
using cn.daltetor.quatenix.common.protocol.types;
using QUATENIX.Serialize;
using System;

public class UIVideoLogic: MonoBehaviour
{
    /// <summary>
    /// Source of category and page records; slot indices decoded from clone names are its lookup
    /// keys.
    /// </summary>
    private VideoModel mVideoModel;
    private Transform mCacheTransform;
    /// <summary>
    /// Hidden template for category-table slots; clones are parented beside it under the same
    /// parent.
    /// </summary>
    private Transform mVideoClone;
    /// <summary>
    /// Hidden template for child-table slots, used the same way.
    /// </summary>
    private Transform mChildClone;
    /// <summary>
    /// The category entered last; child lookups, the child title and the server report read it, so
    /// it must be set before any child page is built.
    /// </summary>
    private Category mCurrentCategory;
    private Transform mCurrentClickButton;
    // The page builds running; a newer page stops the older build before its own starts.
    private Coroutine mCategoryPageBuild;
    /// <summary>
    /// Follows the same stop-then-start rule as mCategoryPageBuild, for child pages.
    /// </summary>
    private Coroutine mChildPageBuild;
    /// <summary>
    /// Slot stride per category: category i's header is named Image_{4i} and its videos
    /// Image_{4i+1} onward. A slot index n therefore decodes to category n/4 and video n%4-1; for
    /// example, Image_9 gives category 2 and video 0, and a header such as Image_8 gives video -1.
    /// </summary>
    private static readonly int CATEGORYCHILDNUMS = 4;
    /// <summary>
    /// Which table is on screen; the click, progress, state and finish handlers branch on it.
    /// </summary>
    public enum TableType
    {
        CategoryType,
        ChildType,
        NoneType
    }
    public TableType mCurrentType = TableType.CategoryType;
    public Ctrl_Pagination ctrl_Video;
    public Ctrl_Pagination ctrl_ChildVideo;
    public GameObject ctrl_Parent;
    public bool childIsNext;
    /// <summary>
    /// The page whose child slots are on screen; child lookups by slot index pair it with
    /// mCurrentCategory.
    /// </summary>
    private int mCurrentPage = 1;

    /// <summary>
    /// Maps each video id to its slot clone on the category page; the category builder fills it and
    /// keeps the first clone per id.
    /// </summary>
    public Dictionary<long, Transform> mCurrentPageTransform = new Dictionary<long, Transform>();
    /// <summary>
    /// The same map for the child page, filled by CreateChildOnePage.
    /// </summary>
    public Dictionary<long, Transform> mCurrentChildPageTransform = new Dictionary<long, Transform>();

    private void Awake()
    {
		// ctrl_Parent must be found before InitPageControl, which passes it to both pagers.
		ctrl_Parent = transform.FindChild("PageCtrlGameObject").gameObject;
        mCacheTransform = transform;
        mVideoClone = mCacheTransform.FindChild("VideoPanel/Image_");
        mChildClone = mCacheTransform.FindChild("ChildPanel/Image_");
        // Both templates stay hidden; only their clones are shown.
        KOFHelperFunction.SetVisible(mChildClone, false);
        KOFHelperFunction.SetVisible(mVideoClone, false);
        // The model is fetched once here; OnEnable and the click handlers skip their work when it
        // is null.
        mVideoModel = NetModelManager.Instance.GetOneModel<VideoModel>();
        InitPageControl();
        // Each handler added here is removed again in OnDestroy, as the same eleven pairs.
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveCategoryVideo, ReceiveCategoryVideo);
        NotificationCenter.Instance.AddEventHandler(EventEnums.UIButtonClick, ReceiveOnButtonClick);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveCategoryPageVideo, ReceiveCategoryPageVideo);
        NotificationCenter.Instance.AddEventHandler(EventEnums.OnReturnButton, ReceiveReturnButton);
        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterCategory, ReceiveOnEnterCategory);
        NotificationCenter.Instance.AddEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);
        NotificationCenter.Instance.AddEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);
        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterDetailBtn, ReceiveOnEnterDetailButton);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchVideoForUIVideo, SwitchVideoPageNext);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchChildVideoForUIVideo, SwitchChildVideoPageNext);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveCategoryVideo, ReceiveCategoryVideo);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.UIButtonClick, ReceiveOnButtonClick);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveCategoryPageVideo, ReceiveCategoryPageVideo);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnReturnButton, ReceiveReturnButton);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterCategory, ReceiveOnEnterCategory);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterDetailBtn, ReceiveOnEnterDetailButton);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchVideoForUIVideo, SwitchVideoPageNext);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchChildVideoForUIVideo, SwitchChildVideoPageNext);
    }

    private void InitPageControl()
    {
        // Category pager: three categories per page, starting with the range 0 to 3; its action
        // receives the (start, end) range to build. The third argument is the name of the event
        // that SwitchVideoPageNext is registered for in Awake.
        ctrl_Video = new Ctrl_Pagination(ctrl_Parent, "UIVideo", "ReceiveSwitchVideoForUIVideo", 0);
        ctrl_Video.isCount = true;
        ctrl_Video.data_count = 3;
        ctrl_Video.start_num = 0;
        ctrl_Video.end_num = 3;
        ctrl_Video.action += (CreateVideoCategoryGamePage);
        ctrl_Video.thisGameObject.SetActive(true);

        // The child pager calls back with a page index rather than a range, so action is cleared
        // and actionByIndex is used; it stays hidden until a category is entered.
        ctrl_ChildVideo = new Ctrl_Pagination(ctrl_Parent, "Video", "ReceiveSwitchChildVideoForUIVideo", 0);
        ctrl_ChildVideo.isCount = true;
        ctrl_ChildVideo.action = null;
        ctrl_ChildVideo.actionByIndex += (ReceiveCategoryPageChildVideo);
        ctrl_ChildVideo.thisGameObject.SetActive(false);
    }

	public void SwitchVideoPageNext(object obj, EventArgs args)
	{
		// args is cast directly, so anything other than a PageCtrl throws here; flag true turns
		// forward and false turns back.
		PageCtrl pageCtrl = (PageCtrl)args;
		if (pageCtrl.flag)
		{
			// 下一页逻辑
			ctrl_Video.PageControl (2);
		}
		else
		{
			// 返回上一页逻辑
			ctrl_Video.PageControl (1);
		}
	}
	public void SwitchChildVideoPageNext(object obj, EventArgs args)
	{
		// Same as SwitchVideoPageNext, but for the child pager.
		PageCtrl pageCtrl = (PageCtrl)args;
		if (pageCtrl.flag)
		{
			// 下一页逻辑
			ctrl_ChildVideo.PageControl (2);
		}
		else
		{
			// 返回上一页逻辑
			ctrl_ChildVideo.PageControl (1);
		}
	}

    private void OnEnable()
    {
        // Runs on every enable. Clearing the action first leaves exactly one callback however
        // often the object is re-enabled, and then the categories are requested again.
        if (mVideoModel != null)
        {
            mVideoModel.action = null;
            mVideoModel.action += (ctrl_Video.PageWithLogic);
            mVideoModel.RequestVideo();
        }
    }

    private void ReceiveCategoryVideo(object obj, EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        // Passes 0 to the pager when category data arrives; the page-switch handlers pass 1 and 2.
        ctrl_Video.PageControl(0);
    }

    private void ReceiveOnButtonClick(object obj, EventArgs args)
    {
        // The hidden tabs stay alive and get the same presses; only the tab on screen acts.
        if (this == null || !gameObject.activeInHierarchy)
        {
            return;
        }
        ClickUIInfo uiInfo = args as ClickUIInfo;
        if (uiInfo == null)
        {
            return;
        }
        if (mVideoModel != null)
        {
            mCurrentClickButton = uiInfo.mClickButton;
            // Whether the press came from the detail window picks the open-log tag below and is
            // passed on to the model.
            bool isDetailInfo = mCurrentClickButton.root.name.Contains("DetailInfo");
            // The number after '_' in the slot name is the slot index. Category slots decode it
            // through CATEGORYCHILDNUMS; child slots use it directly as a position on the current
            // page.
            int indexOfClickButton = KOFHelperFunction.GetStringNumBySymble(uiInfo.mClickButton.name, '_');
            DownloadInfo downloadInfo = null;
            if (mCurrentType == TableType.CategoryType)
            {
                // For example, slot Image_6 decodes to category 6/4 = 1 and video 6%4-1 = 1, the
                // second video of the second category.
                downloadInfo = mVideoModel.GetCategoryVideoDownloadInfo(indexOfClickButton / CATEGORYCHILDNUMS, indexOfClickButton % CATEGORYCHILDNUMS - 1);
            }
            else
            {
                // On the child table, the slot index is the record's position within mCurrentPage
                // of mCurrentCategory.
                downloadInfo = mVideoModel.GetCategoryOnePageInfor(mCurrentCategory.category, mCurrentPage, indexOfClickButton);
            }
            if (downloadInfo != null)
            {
                // Status 5 is the value ReceiveDownloadFinished writes. A video with that status
                // is opened from its local file instead of being sent to the model again.
                if (downloadInfo.mStatus == 5)
                {
                    // Without the local-data plugin, pressing a finished video does nothing.
                    if (KOFMain.LocalDataManagerPlugin != null)
                    {
                        // The plugin supplies the file path for the video id, and the path is
                        // queued as an open task.
                        string filePath = KOFMain.LocalDataManagerPlugin.Call<string>("GetFilePath", downloadInfo.mId);
                        UIOpenTask.Instance.AddOpenTask(new UIOpenTask.UITask(filePath, downloadInfo.mId, null));
                        NotificationCenter.Instance.SendDownloadInfoToServer(downloadInfo, "打开");
                        if (KOFMain.StoreDownloadPlugin != null)
                        {
                            // The open log is tagged detail or feed, depending on where the press
                            // came from.
                            if (isDetailInfo)
                            {
                                KOFMain.StoreDownloadPlugin.Call("LauncherSaveOpenLog", downloadInfo.mId, "视频_detail");
                            }
                            else
                            {
                                KOFMain.StoreDownloadPlugin.Call("LauncherSaveOpenLog", downloadInfo.mId, "视频_feed");
                            }
                        }

                        // The scene switch comes last, after the open task is queued and the open
                        // is reported and logged.
                        KofEngine.KOFSceneManage.Instance.OpenScene("hall-fullVideo");
                    }
                }
                else
                {
                    // Any other status is handed to the model, together with where the press came
                    // from.
                    mVideoModel.RequestClickButton(downloadInfo, isDetailInfo);
                }
            }

        }
    }

    private void ReceiveOnEnterCategory(object obj, EventArgs args)
    {
        // Ignored while this tab is not active, like button clicks.
        if (this == null || !gameObject.activeInHierarchy || args == null)
        {
            return;
        }
        ClickUIInfo info = args as ClickUIInfo;
        if (info == null)
        {
            return;
        }
        // Integer division by 4 maps a header and its videos to the same category: Image_4 and
        // Image_7 both give category 1.
        int categoryIndex = KOFHelperFunction.GetStringNumBySymble(info.mClickButton.name, '_') / CATEGORYCHILDNUMS;
        if (mVideoModel != null)
        {
            Category item = mVideoModel.GetVideoCategoryInfoByIndex(categoryIndex);
            if (item != null)
            {
                // The child pager restarts at page 1 with twelve items, and mCurrentPage is set to
                // match before the request goes out.
                ctrl_ChildVideo.isCount = true;
                ctrl_ChildVideo.data_count = 12;
                ctrl_ChildVideo.start_num = 0;
                ctrl_ChildVideo.end_num = 12;
                ctrl_ChildVideo.page_index = 1;
                mCurrentPage = 1;
                mCurrentCategory = item;
                // Clearing first leaves the child pager as the only actionBool callback.
                mVideoModel.actionBool = null;
                mVideoModel.actionBool += (ctrl_ChildVideo.PageWithLogic);
                mVideoModel.RequestCategoryVideo(mCurrentCategory.category, mCurrentPage);
            }
        }
    }

    private void ReceiveDownloadProcess(object obj, EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }
        ButtonState bs = args as ButtonState;
        if (bs == null)
        {
            return;
        }
        // Progress updates only the slots of the table on screen; ids missing from its map are
        // ignored.
        if (mCurrentType == TableType.CategoryType)
        {
            // Finished reports are left to ReceiveDownloadFinished.
            if (mCurrentPageTransform.ContainsKey(bs.mID) && !bs.mIsFinished)
            {
                KOFHelperFunction.ChangeTextContent(mCurrentPageTransform[bs.mID], "Bg/Btn/Text", bs.mProcess);
                // The slot name gives back the model index, decoded the same way as a click.
                int idIndex = KOFHelperFunction.GetStringNumBySymble(mCurrentPageTransform[bs.mID].name, '_');
                DownloadInfo info = null;
                info = mVideoModel.GetCategoryVideoDownloadInfo(idIndex / CATEGORYCHILDNUMS, idIndex % CATEGORYCHILDNUMS - 1);
                if (info != null)
                {
                    // Flagging the record makes any later rebuild of the page show the in-progress
                    // label instead of the plugin's state text.
                    info.mIfDownLoaded = true;
                }
            }
        }
        else if (mCurrentType == TableType.ChildType)
        {
            if (mCurrentChildPageTransform.ContainsKey(bs.mID) && !bs.mIsFinished)
            {
                // Same as the category branch, except that the slot index is a position on the
                // current child page.
                KOFHelperFunction.ChangeTextContent(mCurrentChildPageTransform[bs.mID], "Bg/Btn/Text", bs.mProcess);
                int idIndex = KOFHelperFunction.GetStringNumBySymble(mCurrentChildPageTransform[bs.mID].name, '_');
                DownloadInfo info = null;
                info = mVideoModel.GetCategoryOnePageInfor(mCurrentCategory.category, mCurrentPage, idIndex);
                if (info != null)
                {
                    info.mIfDownLoaded = true;
                }
            }
        }

    }

    private void ReceiveButtonStateChange(object obj, EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }

        ButtonState bs = args as ButtonState;
        if (bs == null)
        {
            return;
        }
        // Slots come from the map of the table on screen; ids that belong to the other table are
        // ignored.
        Dictionary<long, Transform> slots = mCurrentType == TableType.CategoryType ? mCurrentPageTransform : mCurrentChildPageTransform;
        if (slots.ContainsKey(bs.mID))
        {
            // mButtonState must split on ':' into exactly two parts, and the second part is shown:
            // 'a:b' shows 'b', while text with no colon or with two colons is ignored.
            string[] head = bs.mButtonState.Split(new char[] { ':' });
            if (head.Length == 2)
            {
                // Updates the button that belongs to bs.mID.
                KOFHelperFunction.ChangeTextContent(slots[bs.mID], "Bg/Btn/Text", head[1]);
            }
        }
    }

    private void ReceiveDownloadFinished(object obj, EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }
        ButtonState bs = args as ButtonState;
        if (bs == null)
        {
            return;
        }
        // Any type other than CategoryType, NoneType included, uses the child map here.
        if (mCurrentType == TableType.CategoryType)
        {
            if (mCurrentPageTransform.ContainsKey(bs.mID))
            {
                // The slot name leads back to the model record, which is marked finished so that a
                // press opens the file and a rebuild shows the finished label.
                int idIndex = KOFHelperFunction.GetStringNumBySymble(mCurrentPageTransform[bs.mID].name, '_');
                DownloadInfo info = mVideoModel.GetCategoryVideoDownloadInfo(idIndex / CATEGORYCHILDNUMS, idIndex % CATEGORYCHILDNUMS - 1);
                info.mStatus = 5;  // 更改为下载完成
                // Both the label and the button color take the ButtonState_3 text.
                KOFHelperFunction.ChangeTextContent(mCurrentPageTransform[bs.mID], "Bg/Btn/Text", Localization.Get("ButtonState_3"));
                KOFHelperFunction.ChangeButtonColor(mCurrentPageTransform[bs.mID], "Bg/Btn", Localization.Get("ButtonState_3"));
                info.mIfDownLoadedFinishd = true;
            }
        }
        else
        {
            if (mCurrentChildPageTransform.ContainsKey(bs.mID))
            {
                int idIndex = KOFHelperFunction.GetStringNumBySymble(mCurrentChildPageTransform[bs.mID].name, '_');
                DownloadInfo info = mVideoModel.GetCategoryOnePageInfor(mCurrentCategory.category, mCurrentPage, idIndex);
                info.mStatus = 5;  // 更改为下载完成
                KOFHelperFunction.ChangeTextContent(mCurrentChildPageTransform[bs.mID], "Bg/Btn/Text", Localization.Get("ButtonState_3"));
                KOFHelperFunction.ChangeButtonColor(mCurrentChildPageTransform[bs.mID], "Bg/Btn", Localization.Get("ButtonState_3"));
                info.mIfDownLoadedFinishd = true;
            }
        }
    }

    /// <summary>
    /// Called when the model has a category page. It builds the child page the pager asked for and
    /// switches all handlers to ChildType.
    /// </summary>
    private void ReceiveCategoryPageVideo(object obj, EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        // Panels and pagers swap together, so only the child table and its pager stay visible.
        KOFHelperFunction.SetVisible(mCacheTransform, "VideoPanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "ChildPanel", true);

        ctrl_Video.thisGameObject.SetActive(false);
        ctrl_ChildVideo.thisGameObject.SetActive(true);

        // The pager's page is built; a build still running for an earlier page stops first.
        if (mChildPageBuild != null)
        {
            StopCoroutine(mChildPageBuild);
        }
        mChildPageBuild = StartCoroutine(CreateChildOnePage(ctrl_ChildVideo.page_index));
        // From here on, click, progress, state and finish notifications act on the child map.
        mCurrentType = TableType.ChildType;
		// The settings return button is enabled only while the child table is shown;
		// ReceiveReturnButton disables it again.
		NotificationCenter.Instance.NotifyEvent(EventEnums.EnableSettingReturnButton, null, false);
        // mCurrentCategory must already be set by ReceiveOnEnterCategory, because its label goes
        // into this report.
        NotificationCenter.Instance.SendTableInfoToServer(string.Format("进入视频分类：{0}子页面", mCurrentCategory.label));
    }

    private void ReceiveReturnButton(object obj, EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        // Reverses ReceiveCategoryPageVideo. The category slots were only hidden, so they reappear
        // without a rebuild and mCurrentPageTransform still points at them.
        KOFHelperFunction.SetVisible(mCacheTransform, "VideoPanel", true);
        KOFHelperFunction.SetVisible(mCacheTransform, "ChildPanel", false);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "TitleText", "视 频");
        mCurrentType = TableType.CategoryType;
        ctrl_ChildVideo.thisGameObject.SetActive(false);
        ctrl_Video.thisGameObject.SetActive(true);
		NotificationCenter.Instance.NotifyEvent(EventEnums.DisableSettingReturnButton, null, false);
        NotificationCenter.Instance.SendTableInfoToServer("进入视频分类页面");
    }

    private void ReceiveOnEnterDetailButton(object obj, EventArgs args)
    {
        if (this == null || !gameObject.activeInHierarchy || args == null)
        {
            return;
        }
        ClickUIInfo uiInfo = args as ClickUIInfo;
        if (uiInfo == null)
        {
            return;
        }
        if (mVideoModel != null)
        {
            mCurrentClickButton = uiInfo.mClickButton;
            // Slots are decoded the same way as in ReceiveOnButtonClick.
            int indexOfClickButton = KOFHelperFunction.GetStringNumBySymble(uiInfo.mClickButton.name, '_');
            DownloadInfo downloadInfo = null;
            if (mCurrentType == TableType.CategoryType)
            {
                downloadInfo = mVideoModel.GetCategoryVideoDownloadInfo(indexOfClickButton / CATEGORYCHILDNUMS, indexOfClickButton % CATEGORYCHILDNUMS - 1);
            }
            else
            {
                downloadInfo = mVideoModel.GetCategoryOnePageInfor(mCurrentCategory.category, mCurrentPage, indexOfClickButton);
            }
            if (downloadInfo != null)
            {
                // The statics are set before OpenWindow, so they already hold this video and its
                // slot when the detail window opens.
                DetailInfoLogic.mDownloadInfo = downloadInfo;
                DetailInfoLogic.RequestDetailInfoId = downloadInfo.mId;
                DetailInfoLogic.mClickButtonTrans = uiInfo.mClickButton;
                DetailInfoLogic.mUIVideoLogic = this;
            }
            else
            {
                // With no record, no window is opened.
                KofEngine.KOFDebug.LogError("DownLoadInfo is null ");
                return;
            }
            KOFWindowManage.Instance.OpenWindow(UIPathEnum.DetailUI, null, "UI", null);
        }
    }

    /// <summary>
    /// Page-turn callback for the child table. The index is requested; mCurrentPage takes it only
    /// when CreateChildOnePage builds that page, so the slots on screen keep their own page.
    /// </summary>
    public void ReceiveCategoryPageChildVideo(int index)
    {
        if (mVideoModel != null)
        {
            // Rebinds the child pager and requests the page; the slots on screen change only when
            // CreateChildOnePage runs.
            mVideoModel.actionBool = null;
			mVideoModel.actionBool += (ctrl_ChildVideo.PageWithLogic);
            mVideoModel.RequestCategoryVideo(mCurrentCategory.category, index);
        }
    }

    /// <summary>
    /// Receives the category range from ctrl_Video, for example (0, 3) for the first page.
    /// </summary>
    private void CreateVideoCategoryGamePage(int start,int end)
    {
        if (mCategoryPageBuild != null)
        {
            StopCoroutine(mCategoryPageBuild);
        }
        mCategoryPageBuild = StartCoroutine(AsynCreateVideoCategoryGamePage(start,end));
    }

    /// <summary>
    /// Builds the category page for the range [start, end): each category becomes a header clone
    /// followed by one clone per video record.
    /// </summary>
    private IEnumerator AsynCreateVideoCategoryGamePage(int start ,int end)
    {
        if (mVideoModel == null || mCurrentPageTransform == null)
        {
            yield break;
        }
        // The map and the clones are cleared before the loop, so progress notifications during the
        // build find only slots of this page.
        mCurrentPageTransform.Clear();
        Category item = null;
        // 删除多余的克隆体
        KOFHelperFunction.ClearChildObj(mVideoClone.parent);
        // The pager is told whether categories remain after this range: with 5 categories, end 3
        // gives true and end 6 gives false.
        ctrl_Video.PageWithLogic(mVideoModel.GetAllVideoCategoryCount() > (end)?true:false);
        for (int i = start; i < end; i++)
        {
            // A missing category leaves its slots empty and is skipped.
            item = mVideoModel.GetVideoCategoryInfoByIndex(i);
            if (item == null)
            { continue; }

            // If a header with this category's name already exists, the whole category is skipped,
            // its videos included.
            Transform categoryTran = mVideoClone.parent.FindChild(string.Format("Image_{0}", i * CATEGORYCHILDNUMS));
            if (categoryTran != null)
            { continue; }
            Transform clone = GameObject.Instantiate(mVideoClone);
            KOFHelperFunction.UGUISetParent(clone, mVideoClone.parent);
            clone.name = string.Format("Image_{0}", i * CATEGORYCHILDNUMS);
			// Headers take every fourth arc position, by row on the page: i%3 of 0, 1 or 2 gives
			// vPosition 0, 4 or 8.
			clone.position = ArcUiTransformMng.vPosition[i % 3 * 4];
			// Each clone is turned to face the opposite way from its instantiated orientation.
			clone.transform.forward = -clone.transform.forward;
            KOFHelperFunction.ChangeTextContent(clone, "Text", item.label + "(" + item.sum + ")");
            // Texture loads run as separate coroutines, so stopping the build does not stop them.
            StartCoroutine(KOFCacheTexture.Instance.LoadTexture(item.iconAccess, clone));
            KOFHelperFunction.ZapperActionListener(clone, "Bg/Btn", "OnEnterCategory");
            clone.gameObject.SetActive(true);
            // (i*4)%4 is 0 for every i, so every header loses its detail button.
            if ((i * CATEGORYCHILDNUMS) % CATEGORYCHILDNUMS == 0)
            {
                Transform DetailInfoTran = clone.FindChild("Bg/DetailBtn");
                if (DetailInfoTran != null)
                {
                    GameObject.DestroyImmediate(DetailInfoTran.gameObject);
                }
            }
            // 创建分类的每一个视频
            if (item.AllDonwnloadInfo != null)
            {
                int childLength = item.AllDonwnloadInfo.Length;
                for (int idx = 0; idx < childLength; idx++)
                {
                    DownloadInfo currentDownload = item.AllDonwnloadInfo[idx];
                    clone = GameObject.Instantiate(mVideoClone);
                    KOFHelperFunction.UGUISetParent(clone, mVideoClone.parent);
                    // Videos take the slots right after their header; category 2's first three
                    // videos are Image_9, Image_10 and Image_11.
                    clone.name = string.Format("Image_{0}", i * CATEGORYCHILDNUMS + idx + 1);

                    // tmp follows the header's arc position: i%3 of 1 with idx 0 gives 4+0+1 = 5,
                    // the spot right after the header at 4.
                    int tmp = 0;
                    if (i % 3 == 0)
                    {
                        tmp = idx + 1;
                    }
                    else if (i % 3 == 1)
                    {
                        tmp = 4 + idx + 1;
                    }
                    else if (i % 3 == 2)
                    {
                        tmp = 8 + idx + 1;
                    }
                    clone.position = ArcUiTransformMng.vPosition[tmp];
					clone.transform.forward = -clone.transform.forward;
                    KOFHelperFunction.ChangeTextContent(clone, "Text", currentDownload.mTitle);
                    StartCoroutine(KOFCacheTexture.Instance.LoadTexture(currentDownload.mIconUrl, clone));
                    // 获取下载状态
                    if (KOFMain.StoreDownloadPlugin != null)
                    {
                        // The plugin's state text is the default label; the checks below override
                        // it in order, so the last one that holds decides the text.
                        string stateStr = KOFMain.StoreDownloadPlugin.Call<string>("getStateDes", currentDownload.mStatus, currentDownload.mTotalBytes);
                        KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", stateStr);
                        // A partial download (0 < current < total) that is not yet flagged gets
                        // flagged here, so it stays in progress on later builds.
                        if (!currentDownload.mIfDownLoaded && currentDownload.mCurrentBytes < currentDownload.mTotalBytes && currentDownload.mCurrentBytes > 0)
                        {
                            KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                            currentDownload.mIfDownLoaded = true;
                        }
                        if (currentDownload.mIfDownLoaded && !currentDownload.mIfDownLoadedFinishd)
                        {
                            KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                        }
                        if (currentDownload.mIfDownLoaded && currentDownload.mIfDownLoadedFinishd)
                        {
                            KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_3"));
                        }
                    }
                    // The color follows mStatus even when the plugin is absent.
                    KOFHelperFunction.ChangeButtonColor(clone, "Bg/Btn", currentDownload.mStatus);
                    clone.gameObject.SetActive(true);
                    // Only the first slot per id is kept, and the progress, state and finish
                    // handlers update that one.
                    if (!mCurrentPageTransform.ContainsKey(currentDownload.mId))
                    {
                        mCurrentPageTransform.Add(currentDownload.mId, clone);
                    }
                    // One frame per video, plus one more per category, spreads the cloning over
                    // several frames.
                    yield return 0;
                }
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Builds one child page: one clone per record on the page, named by its position.
    /// </summary>
    private IEnumerator CreateChildOnePage(int page)
    {
        if (mVideoModel == null)
        {
            yield break;
        }
        // mCurrentPage takes the page being built, so lookups by slot index match the slots
        // created here.
        mCurrentPage = page;
        // The model reports how many records this page holds; a null record leaves its slot empty.
        int oneCount = mVideoModel.GetCategoryOnePageNum(mCurrentCategory.category, page);
        DownloadInfo currentInfo = null;
        // 删除多余的对象
        KOFHelperFunction.ClearChildObj(mChildClone.parent);
        mCurrentChildPageTransform.Clear();
        // The title shows the category label while the child page is up.
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "TitleText", mCurrentCategory.label);
        for (int i = 0; i < oneCount; i++)
        {
            currentInfo = mVideoModel.GetCategoryOnePageInfor(mCurrentCategory.category, page, i);
            if (currentInfo == null)
            { continue; }
            // A slot that already exists under the same name is left as it is.
            Transform childTran = mChildClone.parent.FindChild(string.Format("Image_{0}", i));
            if (childTran != null)
            {
                continue;
            }

            Transform clone = GameObject.Instantiate(mChildClone);
            KOFHelperFunction.UGUISetParent(clone, mChildClone.parent);
            clone.name = string.Format("Image_{0}", i);
            // Child slot i takes arc position i directly and, unlike a category slot, keeps its
            // facing.
            clone.position = ArcUiTransformMng.vPosition[i];
            KOFHelperFunction.ChangeTextContent(clone, "Text", currentInfo.mTitle);
            if (KOFMain.StoreDownloadPlugin != null)
            {
                string stateStr = KOFMain.StoreDownloadPlugin.Call<string>("getStateDes", currentInfo.mStatus, currentInfo.mTotalBytes);
                KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", stateStr);
                // The label rules are the same as in the category builder.
                if (!currentInfo.mIfDownLoaded && currentInfo.mCurrentBytes < currentInfo.mTotalBytes && currentInfo.mCurrentBytes > 0)
                {
                    KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                    currentInfo.mIfDownLoaded = true;
                }
                if (currentInfo.mIfDownLoaded && !currentInfo.mIfDownLoadedFinishd)
                {
                    KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                }
                if (currentInfo.mIfDownLoaded && currentInfo.mIfDownLoadedFinishd)
                {
                    KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_3"));
                }
            }
            KOFHelperFunction.ChangeButtonColor(clone, "Bg/Btn", currentInfo.mStatus);
            StartCoroutine(KOFCacheTexture.Instance.LoadTexture(currentInfo.mIconUrl, clone));
            clone.gameObject.SetActive(true);
            // As on the category page, only the first slot per id goes into the map.
            if (!mCurrentChildPageTransform.ContainsKey(currentInfo.mId))
            {
                mCurrentChildPageTransform.Add(currentInfo.mId, clone);
            }

            yield return 0;
        }
    }

    
}
