/*
 * Drives a four-tab list screen for download videos, games, local videos and personal videos.
 * Awake finds each tab's item template, builds one Ctrl_Pagination per tab and subscribes
 * notification handlers, and OnDestroy removes the same handlers. A ranged Switch method marks the
 * current table, shows its panel, points the model's action at that tab's paginator and requests
 * an index range. A data notification then starts a coroutine that rebuilds the panel item by
 * item. Click, progress and finish notifications update the clones by their Image_ plus id names,
 * and mCurrentTable chooses the list and scene a click uses.
 */
using System;
using System.Collections;
using UnityEngine;
using KofEngine;

public class UINewWorldLogic : MonoBehaviour
{

    /// <summary>
    /// Chooses which model list a clicked id is resolved against. NoneType holds until a ranged
    /// Switch runs.
    /// </summary>
    public enum TableType
    {
        VideoType,
        GameType,
        LocalVideoType,
        PersonVideoType,
        NoneType
    }
    /// <summary>
    /// Set only by the four ranged Switch overloads. ReceiveClickButton reads it both for the
    /// lookup and to pick the video scene.
    /// </summary>
    private TableType mCurrentTable = TableType.NoneType;
    /// <summary>
    /// Applied to the download-video item whose id equals NewWorldModel.PersonEnterId, the item
    /// whose button gets the OnEnterPersonalVideo listener.
    /// </summary>
    public Texture mPersonalTexture;

    private Transform mCacheTransform;
    private NewWorldModel mNewWorldModel;

    /// <summary>
    /// Per-tab item templates found once in Awake. Each page instantiates copies into the
    /// template's parent and names them Image_ plus the item id, and the progress and click
    /// handlers find them by those path names.
    /// </summary>
    private Transform mDownloadVideoClone;
    private Transform mDownloadGameClone;
    private Transform mLocalVideoClone;
    private Transform mPersonVideoClone;

    /// <summary>
    /// Last button passed in through ReceiveClickButton. ReceiveButtonStateChange changes only this
    /// button, and only when the id parsed from its name matches the state's id.
    /// </summary>
    private Transform mCurrentClickButton;

    // The page being built, stopped when a newer page starts.
    private Coroutine mPageBuilding;

    private bool mHasMore = false;

    //返回给服务器的hasFlag字典
    private HasMoreFlag hasMoreFlag;

    /// <summary>
    /// Overwritten by InitPageControl during Awake, so anything they held before is replaced.
    /// </summary>
    public Ctrl_Pagination ctrl_Game;
    public Ctrl_Pagination ctrl_Video;
    public Ctrl_Pagination ctrl_LocalVideo;
    public Ctrl_Pagination ctrl_PersonVideo;

    Transform videoPanel;


    /// <summary>
    /// Child under which all four paginators are built. It must be found before InitPageControl
    /// runs.
    /// </summary>
    private GameObject ctrl_Parent;

    /// <summary>
    /// Order matters here: ctrl_Parent and the templates are found before InitPageControl, and the
    /// paginators exist before any handler is subscribed, since the switch and receive handlers
    /// dereference them.
    /// </summary>
    void Awake()
    {
        //初始化翻页控件
        ctrl_Parent = transform.FindChild("PageCtrlGameObject").gameObject;

        mCacheTransform = transform;
        // Model fetched from NetModelManager. It holds the id lists the pages are built from and
        // the action delegate that each tab rebinds.
        mNewWorldModel = NetModelManager.Instance.GetOneModel<NewWorldModel>();

        // The page builders use each template's parent as the panel to clear and fill, so these
        // child paths must match the hierarchy.
        mDownloadVideoClone = mCacheTransform.FindChild("VideoPanel/Image_");
        mDownloadGameClone = mCacheTransform.FindChild("GamePanel/Image_");
        mLocalVideoClone = mCacheTransform.FindChild("LocalVideoPanel/Image_");
        mPersonVideoClone = mCacheTransform.FindChild("PersonVideoPanel/Image_");
        videoPanel = mCacheTransform.FindChild("VideoPanel");
        InitPageControl();

        #region notify infomation

        // Every subscription here has a matching removal in OnDestroy, so a handler added here
        // needs its removal added there too.
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveDownloadVideo, ReceiveDownloadVideo);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveDownloadGame, ReceiveDownloadGame);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveLocalVideo, ReceiveLocalVideo);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceivePersonVideo, ReceivePersonalVideo);

        NotificationCenter.Instance.AddEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);

        NotificationCenter.Instance.AddEventHandler(EventEnums.UIButtonClick, ReceiveClickButton);

        NotificationCenter.Instance.AddEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);

        NotificationCenter.Instance.AddEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);

        NotificationCenter.Instance.AddEventHandler(EventEnums.CreateThumbFinished, ReceiveCreateThumbFinished);

        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterPersonalVideo, ReceiveOnEnterPersonalVideo);

        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterDetailBtn, ReceiveOnEnterDetailButton);

        NotificationCenter.Instance.AddEventHandler(EventEnums.OnReturnButton, ReceiveOnReturnButton);

        // These event names are the ones given to the paginators in InitPageControl, so each
        // paginator's page buttons reach that tab's own page-switch handler.
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchVideoForPage, SwitchVideoPageNext);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchGameForPage, SwitchGamePageNext);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchLocalVideoForPage, SwitchLocalVideoNext);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchPersonalVidoForPage, SwitchPersonalVideoNext);

        #endregion
    }

    /// <summary>
    /// Removes the same event and handler pairs that Awake added, one for one.
    /// </summary>
    void OnDestroy()
    {
        #region remove info
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveDownloadVideo, ReceiveDownloadVideo);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveDownloadGame, ReceiveDownloadGame);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveLocalVideo, ReceiveLocalVideo);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceivePersonVideo, ReceivePersonalVideo);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.UIButtonClick, ReceiveClickButton);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.CreateThumbFinished, ReceiveCreateThumbFinished);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterPersonalVideo, ReceiveOnEnterPersonalVideo);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterDetailBtn, ReceiveOnEnterDetailButton);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnReturnButton, ReceiveOnReturnButton);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchVideoForPage, SwitchVideoPageNext);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchGameForPage, SwitchGamePageNext);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchLocalVideoForPage, SwitchLocalVideoNext);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchPersonalVidoForPage, SwitchPersonalVideoNext);

        #endregion
    }

    /// <summary>
    /// Opens the download-video tab first. Start runs after Awake, so the paginators already exist.
    /// </summary>
    void Start()
    {
        SwitchVideo();
    }
    #region 翻页单击事件
    /// <summary>
    /// Builds one paginator per tab under ctrl_Parent. Each gets the name of the event its page
    /// buttons raise and has its action bound to the tab's Switch method.
    /// </summary>
    void InitPageControl()
    {
        ctrl_Game = new Ctrl_Pagination(ctrl_Parent, "Game", EventEnums.ReceiveSwitchGameForPage.ToString(), 0);
        ctrl_Game.isCount = true;
        ctrl_Game.action += SwitchGame;
        ctrl_Game.thisGameObject.SetActive(true);

        ctrl_Video = new Ctrl_Pagination(ctrl_Parent, "Video", EventEnums.ReceiveSwitchVideoForPage.ToString(), 0);
        ctrl_Video.isCount = true;
        ctrl_Video.action += SwitchVideo;
        ctrl_Video.thisGameObject.SetActive(true);

        ctrl_LocalVideo = new Ctrl_Pagination(ctrl_Parent, "LocalVideo", EventEnums.ReceiveSwitchLocalVideoForPage.ToString(), 0);
        ctrl_LocalVideo.isCount = true;
        ctrl_LocalVideo.action += SwitchLocalVideo;
        ctrl_LocalVideo.thisGameObject.SetActive(true);

        ctrl_PersonVideo = new Ctrl_Pagination(ctrl_Parent, "PersonalVideo", EventEnums.ReceiveSwitchPersonalVidoForPage.ToString(), 0);
        ctrl_PersonVideo.isCount = true;
        ctrl_PersonVideo.action += SwitchPersonalVideo;
        ctrl_PersonVideo.thisGameObject.SetActive(true);


        hasMoreFlag = new HasMoreFlag(true, 1, 1, string.Empty, string.Empty);

        // Only the game and local-video paginators are hidden at this point. Start's SwitchVideo
        // then hides every paginator except the video one.
        ctrl_Game.thisGameObject.SetActive(false);
        ctrl_LocalVideo.thisGameObject.SetActive(false);
        ctrl_LocalVideo.thisGameObject.SetActive(false);



    }


    /// <summary>
    /// Handles data for the video tab, and args must be a ShowDataCount for the cast to succeed.
    /// The paginator's count is taken only while it is 0 or less, so the first reply sets the total
    /// and later replies leave it alone.
    /// </summary>
    void ReceiveDownloadVideo(object obj, EventArgs args)
    {
        // Unity's overloaded equality makes this true once the behaviour is destroyed, so a late
        // notification does nothing.
        if (this == null) return;

        ShowDataCount tmp = (ShowDataCount)args;

        if (ctrl_Video.count <= 0)
        {
            ctrl_Video.count = tmp.count;
        }
        // mPageBuilding is shared by all four tabs, so data for any tab also stops a half-built
        // page of another tab before the new page starts.
        if (mPageBuilding != null) StopCoroutine(mPageBuilding);
        mPageBuilding = StartCoroutine(CreateOneDownloadVideoPage(args));
    }
    /// <summary>
    /// Receives the download game.
    /// </summary>
    void ReceiveDownloadGame(object obj, EventArgs args)
    {
        if (this == null) return;

        ShowDataCount tmp = (ShowDataCount)args;

        // Same rule as the video tab: the game total is kept from the first reply that finds the
        // count at 0 or less.
        if (ctrl_Game.count <= 0)
        {
            ctrl_Game.count = tmp.count;
        }
        if (mPageBuilding != null) StopCoroutine(mPageBuilding);
        mPageBuilding = StartCoroutine(CreateOneDownloadGamePage(args));
    }

    /// <summary>
    /// Receives the local video.
    /// </summary>
    void ReceiveLocalVideo(object obj, EventArgs args)
    {
        if (this == null) return;

        ShowDataCount tmp = (ShowDataCount)args;


        if (ctrl_LocalVideo.count <= 0)
        {
            ctrl_LocalVideo.count = tmp.count;
        }
        if (mPageBuilding != null) StopCoroutine(mPageBuilding);
        mPageBuilding = StartCoroutine(CreateOneLocalVideoPage(tmp));
    }
    /// <summary>
    /// Receives the personal video.
    /// </summary>
    void ReceivePersonalVideo(object obj, EventArgs args)
    {
        if (this == null) return;

        ShowDataCount tmp = (ShowDataCount)args;


        if (ctrl_PersonVideo.count <= 0)
        {
            ctrl_PersonVideo.count = tmp.count;
        }
        if (mPageBuilding != null) StopCoroutine(mPageBuilding);
        mPageBuilding = StartCoroutine(CreateOnePersonalVideoPage(tmp));
    }

    /// <summary>
    /// Reloads the personal tab through PageControl(0), the same call each tab's parameterless
    /// Switch makes.
    /// </summary>
    public void OnButtonIKnow()
    {
        if (ctrl_PersonVideo != null)
        {
            ctrl_PersonVideo.PageControl(0);
        }
    }

    /// <summary>
    /// Hides the personal tab's empty-state panel before the screen returns to the video tab.
    /// </summary>
    public void OnButtonReturn()
    {
        KOFHelperFunction.SetVisible(mCacheTransform, "PersonVideoPanel/EmptyPanel", false);

        SwitchVideo();
    }

    /// <summary>
    /// Receives the create thumb finished.
    /// </summary>
    void ReceiveCreateThumbFinished(object obj, EventArgs args)
    {
        if (this == null || args == null) return;

        CreateThumbArgs tmp = args as CreateThumbArgs;

        if (tmp == null) return;

        if (string.IsNullOrEmpty(tmp.mThumbPath)) return;

        DownloadInfo info = mNewWorldModel.GetLocalVideoInfoByTitle(tmp.mThumbPath);

        if (info != null)
        {
            // Only a clone already built on the current local page is refreshed. Items on other
            // pages load their icon when their page is built.
            Transform clone = mCacheTransform.FindChild("LocalVideoPanel/Image_" + info.mId);
            if (clone != null)
            {
                string uriPath = string.Format("file://{0}", info.mIconUrl);

                StartCoroutine(KOFCacheTexture.Instance.LoadTexture(uriPath, clone));
            }
        }
    }
    /// <summary>
    /// Receives the on enter personal video.
    /// </summary>
    void ReceiveOnEnterPersonalVideo(object obj, EventArgs args)
    {
        if (this == null) return;

        SwitchPersonalVideo();

		// Enables the settings return button. ReceiveOnReturnButton disables it again and goes
		// back to the video tab.
		NotificationCenter.Instance.NotifyEvent(EventEnums.EnableSettingReturnButton, null);
    }

    //视频翻页
    public void SwitchVideoPageNext(object obj, EventArgs args)
    {

        PageCtrl tmp = (PageCtrl)args;

        // flag true calls PageControl(2) and false calls PageControl(1). All four page-switch
        // handlers use this same mapping, and args must be a PageCtrl.
        if (tmp.flag)
        {
            ctrl_Video.PageControl(2);
        }
        else
        {
            ctrl_Video.PageControl(1);
        }
    }

    //游戏翻页
    public void SwitchGamePageNext(object obj, EventArgs args)
    {

        PageCtrl tmp = (PageCtrl)args;

        if (tmp.flag)
        {
            ctrl_Game.PageControl(2);
        }
        else
        {
            ctrl_Game.PageControl(1);
        }
    }
    //本地视频翻页
    public void SwitchLocalVideoNext(object obj, EventArgs args)
    {

        PageCtrl tmp = (PageCtrl)args;

        if (tmp.flag)
        {
            ctrl_LocalVideo.PageControl(2);
        }
        else
        {
            ctrl_LocalVideo.PageControl(1);
        }
    }
    //私人视频翻页
    public void SwitchPersonalVideoNext(object obj, EventArgs args)
    {

        PageCtrl tmp = (PageCtrl)args;

        if (tmp.flag)
        {
            ctrl_PersonVideo.PageControl(2);
        }
        else
        {
            ctrl_PersonVideo.PageControl(1);
        }

    }

    #endregion
    /// <summary>
    /// Switchs the video.
    /// </summary>
   
    public void SwitchVideo()
    {
        // Hides the other three paginators, then calls PageControl(0) on the video paginator
        // before showing it, and reports the tab visit to the server.
        ctrl_Game.thisGameObject.SetActive(false);
        ctrl_LocalVideo.thisGameObject.SetActive(false);
        ctrl_PersonVideo.thisGameObject.SetActive(false);

        ctrl_Video.PageControl(0);

        ctrl_Video.thisGameObject.SetActive(true);


        NotificationCenter.Instance.SendTableInfoToServer("进入新世界视频页面");
    }


	/// <summary>
	/// Marks the active table before requesting. Click handling reads mCurrentTable to choose which
	/// data set to use.
	/// </summary>
	public void SwitchVideo(int start,int end)
    {
        // Set before the request so a click arriving before the page is built already resolves
        // against the video list.
        mCurrentTable = TableType.VideoType;

		KOFHelperFunction.SetToggleOn(mCacheTransform, "TableGroup/ToggleVideo", true);

        KOFHelperFunction.SetVisible(mCacheTransform, "VideoPanel", true);
        KOFHelperFunction.SetVisible(mCacheTransform, "GamePanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "LocalVideoPanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "PersonVideoPanel", false);

        if (mNewWorldModel != null)
        {
            // Clearing action before adding keeps exactly one listener, so the previously active
            // tab's paginator stops receiving the model's paging callbacks.
            mNewWorldModel.action = null;
            mNewWorldModel.action += ctrl_Video.PageWithLogic;

            // Nothing is built here. The page appears when a ReceiveDownloadVideo notification
            // reaches ReceiveDownloadVideo.
            mNewWorldModel.RequestDownloadVideo(start, end);
        }
    }

    /// <summary>
    /// Switchs the game.
    /// </summary>
    public void SwitchGame()
    {
        ctrl_Video.thisGameObject.SetActive(false);
        ctrl_LocalVideo.thisGameObject.SetActive(false);
        ctrl_PersonVideo.thisGameObject.SetActive(false);

		ctrl_Game.PageControl (0);

        ctrl_Game.thisGameObject.SetActive(true);
        

        NotificationCenter.Instance.SendTableInfoToServer("进入新世界游戏页面");
    }

    public void SwitchGame(int start,int end)
    {
        mCurrentTable = TableType.GameType;

        KOFHelperFunction.SetToggleOn(mCacheTransform, "TableGroup/ToggleGame", true);

        KOFHelperFunction.SetVisible(mCacheTransform, "VideoPanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "GamePanel", true);
        KOFHelperFunction.SetVisible(mCacheTransform, "LocalVideoPanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "PersonVideoPanel", false);

        if (mNewWorldModel != null)
        {
            // Same single-listener rebinding as the video tab, now pointing at the game paginator.
            mNewWorldModel.action = null;
            mNewWorldModel.action += ctrl_Game.PageWithLogic;

            mNewWorldModel.RequestDownloadGame(start, end);
        }
    }
    public void SwitchLocalVideo()
    {
        ctrl_Game.thisGameObject.SetActive(false);
        ctrl_Video.thisGameObject.SetActive(false);
        ctrl_PersonVideo.thisGameObject.SetActive(false);

        ctrl_LocalVideo.PageControl(0);

        ctrl_LocalVideo.thisGameObject.SetActive(true);
        

        // Reports the visit to the local tab to the server, as each parameterless Switch does for
        // its own tab.
        NotificationCenter.Instance.SendTableInfoToServer("进入新世界本地影院");
    }

    public void SwitchLocalVideo(int start,int end)
    {
        mCurrentTable = TableType.LocalVideoType;

		KOFHelperFunction.SetToggleOn(mCacheTransform, "TableGroup/ToggleLocalVideo", true);

        KOFHelperFunction.SetVisible(mCacheTransform, "VideoPanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "GamePanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "LocalVideoPanel", true);
        KOFHelperFunction.SetVisible(mCacheTransform, "PersonVideoPanel", false);

        if (mNewWorldModel != null)
        {
            mNewWorldModel.action = null;
            // Points the model's only listener at the local paginator before the local range is
            // requested.
            mNewWorldModel.action += ctrl_LocalVideo.PageWithLogic;

            mNewWorldModel.RequestLocalVideo(start, end);
        }
    }

    public void SwitchPersonalVideo()
    {
        ctrl_Game.thisGameObject.SetActive(false);
        ctrl_Video.thisGameObject.SetActive(false);
        ctrl_LocalVideo.thisGameObject.SetActive(false);

        ctrl_PersonVideo.PageControl(0);

        ctrl_PersonVideo.thisGameObject.SetActive(true);
       

        NotificationCenter.Instance.SendTableInfoToServer("进入私人全景视频");
    }

    public void SwitchPersonalVideo(int start,int end)
    {
        // Unlike the other three ranged switches, no tab toggle is turned on here; only the panels
        // change.
        mCurrentTable = TableType.PersonVideoType;

        KOFHelperFunction.SetVisible(mCacheTransform, "VideoPanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "GamePanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "LocalVideoPanel", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "PersonVideoPanel", true);

        if (mNewWorldModel != null)
        {
            mNewWorldModel.action = null;
            mNewWorldModel.action += ctrl_PersonVideo.PageWithLogic;

            mNewWorldModel.RequestPersonVideo(start, end);
        }
    }

    /// <summary>
    /// Switchs the local movie.
    /// </summary>
    public void SwitchLocalMovie()
    {
		// Opens the full video scene directly. The current table and panels are left unchanged.
		KOFSceneManage.Instance.OpenScene ("hall-fullVideo");
    }

    /// <summary>
    /// Creates the one download video page.
    /// </summary>
    /// <returns>The one download video page.</returns>
    /// <param name="Args">Arguments.</param>
    IEnumerator CreateOneDownloadVideoPage(EventArgs Args)
    {

        // tmp.start and tmp.end index the model's key array. The loop runs from start up to the
        // smaller of end and the array length, so with 30 keys, start 24 and end 36 it builds
        // items 24 to 29.
        ShowDataCount tmp = (ShowDataCount)Args;

        if (mNewWorldModel == null) yield break;

        long[] allKeys = mNewWorldModel.GetAllDownloadVideoInfo();

        if (allKeys == null) yield break;

		#region Local variable
		DownloadInfo downloadInfo = null;

        // Clears the whole panel, the hidden template included only if ClearChildObj leaves it.
        // Later clones are copied from mDownloadVideoClone, so that template must remain.
        KOFHelperFunction.ClearChildObj(mDownloadVideoClone.parent);
		#endregion


		for (int i = tmp.start; i < ((allKeys.Length > tmp.end) ? tmp.end : allKeys.Length); i++) 
		{

			downloadInfo = mNewWorldModel.GetDownloadVideoInfoByID (allKeys [i]);

			if (downloadInfo == null)
				continue;
				
			// Skips an id whose clone is already in the panel, so a key repeated in the array
			// yields only one item.
			Transform tt = mDownloadVideoClone.parent.FindChild (string.Format ("Image_{0}", allKeys [i]));

			if (tt != null)
				continue;

        
                    
			#region 实例化视频单显示的预设体
			Transform clone = Instantiate (mDownloadVideoClone);
				
				KOFHelperFunction.UGUISetParent (clone, mDownloadVideoClone.parent);
				
				clone.name = string.Format ("Image_{0}", allKeys [i]);

                // The slot is i mod 12 in every case, because the condition returns 0 exactly when
                // i%12 is 0. It is taken from the absolute index, so index 13 takes slot 1 and
                // index 24 takes slot 0, and vPosition entries up to 11 are read.
                clone.position = ArcUiTransformMng.vPosition[(i%12!=0)? i%12:0];
                
                
                clone.forward = -clone.forward;

                clone.name = string.Format("Image_{0}", allKeys[i]);

				KOFHelperFunction.ChangeTextContent(clone, "Bg/Text", downloadInfo.mTitle);
				if(KOFMain.StoreDownloadPlugin != null)
				{
					// The plugin's description of status and size is the default label, and the
					// checks below may replace it.
					string curContent = KOFMain.StoreDownloadPlugin.Call<string>("getStateDes",downloadInfo.mStatus,downloadInfo.mTotalBytes);
					
					KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text",curContent);

				// An item with some but not all bytes that is not yet flagged is marked downloaded
				// on the returned DownloadInfo. The next check then also sees it: with 40 of 100
				// bytes and no finish flag, both checks set ButtonState_2.
				if (!downloadInfo.mIfDownLoaded && downloadInfo.mCurrentBytes < downloadInfo.mTotalBytes && downloadInfo.mCurrentBytes > 0)
					{
					KOFHelperFunction.ChangeTextContent (clone, "Bg/Btn/Text", Localization.Get ("ButtonState_2"));

					downloadInfo.mIfDownLoaded = true;
					}
				if (downloadInfo.mIfDownLoaded && !downloadInfo.mIfDownLoadedFinishd)
					{
					KOFHelperFunction.ChangeTextContent (clone, "Bg/Btn/Text", Localization.Get ("ButtonState_2"));
					}

				// A finished download shows ButtonState_3. All of these labels are applied only
				// when the store plugin exists.
				if (downloadInfo.mIfDownLoaded && downloadInfo.mIfDownLoadedFinishd)
					{
					KOFHelperFunction.ChangeTextContent (clone, "Bg/Btn/Text", Localization.Get ("ButtonState_3"));
					}
				
				
				}

			// The personal entry overrides any earlier label with ButtonState_4, gets its own
			// listener and takes mPersonalTexture.
			if (downloadInfo.mId == NewWorldModel.PersonEnterId)
				{
					KOFHelperFunction.ZapperActionListener(clone, "Bg/Btn", "OnEnterPersonalVideo");
					KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_4"));
					KOFHelperFunction.ChangeRawImageTexture(clone, mPersonalTexture);
				}
				
				// Colour follows mStatus for every item, personal entry included.
				KOFHelperFunction.ChangeButtonColor(clone, "Bg/Btn", downloadInfo.mStatus);

			StartCoroutine(KOFCacheTexture.Instance.LoadTexture(downloadInfo.mIconUrl, clone));
				
			clone.gameObject.SetActive(true);
				
				// Only the item at tmp.start loses its Bg/DetailBtn child, removed at once by
				// DestroyImmediate. If that item was skipped by a continue, no item on the page
				// loses it.
				if(i == tmp.start)
				{
				Transform DetailInfoTrans = clone.FindChild ("Bg/DetailBtn");

					if(DetailInfoTrans != null)
					{
						DestroyImmediate(DetailInfoTrans.gameObject);
					}
				}
			#endregion
				
			// Yields once per item, so a page is built across several frames. A newer page
			// stops this coroutine before it starts its own.
			yield return 0;
        }

       
    }
    /// <summary>
    /// Creates the one download game page.
    /// </summary>
    /// <returns>The one download game page.</returns>
    /// <param name="Args">Arguments.</param>
    IEnumerator CreateOneDownloadGamePage(EventArgs Args)
    {
        ShowDataCount tmp = (ShowDataCount)Args;
        if (mNewWorldModel == null) yield break;

        long[] allKeys = mNewWorldModel.GetAllDownloadGameInfo();

        if (allKeys == null) yield break;

        DownloadInfo info = null;

        // Same clearing, range, duplicate and slot rules as the video page. Unlike it, there is no
        // personal-entry item and no detail button is removed.
        KOFHelperFunction.ClearChildObj(mDownloadGameClone.parent);

        for (int i = tmp.start; i < ((allKeys.Length > tmp.end) ? tmp.end : allKeys.Length); i++)
        {

            info = mNewWorldModel.GetDownloadGameInfoByID(allKeys[i]);

            if (info == null) continue;

            Transform tt = mDownloadGameClone.parent.FindChild(string.Format("Image_{0}", allKeys[i]));

            if (tt != null) continue;

            Transform clone = Instantiate(mDownloadGameClone);
            KOFHelperFunction.UGUISetParent(clone, mDownloadGameClone.parent);

            clone.name = string.Format("Image_{0}", allKeys[i]);

            clone.position = ArcUiTransformMng.vPosition[(i%12!=0)? i%12:0];

            
            clone.forward = -clone.forward;

            KOFHelperFunction.ChangeTextContent(clone, "Bg/Text", info.mTitle);
            if (KOFMain.StoreDownloadPlugin != null)
            {
                string curContent = KOFMain.StoreDownloadPlugin.Call<string>("getStateDes", info.mStatus,info.mTotalBytes);

                KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", curContent);

                if (!info.mIfDownLoaded && info.mCurrentBytes < info.mTotalBytes && info.mCurrentBytes > 0)
                {
                    KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));

                    // As on the video page, a partly downloaded item is flagged on the returned
                    // DownloadInfo so the following check labels it ButtonState_2.
                    info.mIfDownLoaded = true;
                }
                if (info.mIfDownLoaded && !info.mIfDownLoadedFinishd)
                {
                    KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                }

                if (info.mIfDownLoaded && info.mIfDownLoadedFinishd)
                {
                    KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_3"));
                }


            }
            KOFHelperFunction.ChangeButtonColor(clone, "Bg/Btn", info.mStatus);
            StartCoroutine(KOFCacheTexture.Instance.LoadTexture(info.mIconUrl, clone));

            clone.gameObject.SetActive(true);

            yield return 0;

        }

    }

    /// <summary>
    /// Creates the one local video page.
    /// </summary>
    /// <returns>The one local video page.</returns>
    /// <param name="Args">Arguments.</param>
    IEnumerator CreateOneLocalVideoPage(EventArgs Args)
    {

        ShowDataCount tmp = (ShowDataCount)Args;

        if (mNewWorldModel == null) yield break;

        long[] allKeys = mNewWorldModel.GetAllLocalVideoInfo();

        if (allKeys == null) yield break;

        DownloadInfo info = null;

        // Same clearing, range and slot rules as the download pages, reading the local list.
        KOFHelperFunction.ClearChildObj(mLocalVideoClone.parent);

        for (int i = tmp.start; i < ((allKeys.Length > tmp.end) ? tmp.end : allKeys.Length); i++)
        {
            info = mNewWorldModel.GetLocalVideoInfoByID(allKeys[i]);

            if (info == null) continue;

            Transform tt = mLocalVideoClone.parent.FindChild(string.Format("Image_{0}", allKeys[i]));

            if (tt != null) continue;

            Transform clone = Instantiate(mLocalVideoClone);
            KOFHelperFunction.UGUISetParent(clone, mLocalVideoClone.parent);

            clone.name = string.Format("Image_{0}", allKeys[i]);

            clone.position = ArcUiTransformMng.vPosition[(i%12!=0)? i%12:0];
            
            clone.forward = -clone.forward;

            KOFHelperFunction.ChangeTextContent(clone, "Bg/Text", info.mTitle);
            if (KOFMain.StoreDownloadPlugin != null)
            {
                // Local items show ButtonState_3 whenever the store plugin exists, without any
                // status checks or button colouring.
                KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_3"));
            }
			string uriPath = string.Format ("file://{0}", info.mIconUrl);

			StartCoroutine (KOFCacheTexture.Instance.LoadTexture (uriPath, clone));
            clone.gameObject.SetActive(true);

            yield return 0;

        }
    }

    /// <summary>
    /// Creates the one personal video page.
    /// </summary>
    /// <returns>The one personal video page.</returns>
    /// <param name="Args">Arguments.</param>
    IEnumerator CreateOnePersonalVideoPage(EventArgs Args)
    {

        ShowDataCount tmp = (ShowDataCount)Args;

        if (mNewWorldModel == null) yield break;

        long[] allKeys = mNewWorldModel.GetAllPersonalVideoInfo();

        if (allKeys == null) yield break;

        // An empty private list clears the panel too, as the other tabs do.
        if (allKeys.Length == 0) { KOFHelperFunction.ClearChildObj(mPersonVideoClone.parent); yield break; }

        DownloadInfo info = null;

        // Same per-item build as the local page, reading the personal list.
        KOFHelperFunction.ClearChildObj(mPersonVideoClone.parent);

        for (int i = tmp.start; i < ((allKeys.Length > tmp.end) ? tmp.end : allKeys.Length); i++)
        {
            info = mNewWorldModel.GetPersonalVideoInfoByID(allKeys[i]);

            if (info == null) continue;

            Transform tt = mPersonVideoClone.parent.FindChild(string.Format("Image_{0}", allKeys[i]));

            if (tt != null) continue;

            Transform clone = Instantiate(mPersonVideoClone);
            KOFHelperFunction.UGUISetParent(clone, mPersonVideoClone.parent);

            clone.name = string.Format("Image_{0}", allKeys[i]);

            clone.position = ArcUiTransformMng.vPosition[(i%12!=0)? i%12:0];
            
            clone.forward = -clone.forward;

            KOFHelperFunction.ChangeTextContent(clone, "Bg/Text", info.mTitle);
            if (KOFMain.StoreDownloadPlugin != null)
            {
                KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_3"));
            }

			string uriPath = string.Format ("file://{0}", info.mIconUrl);

			StartCoroutine (KOFCacheTexture.Instance.LoadTexture (uriPath, clone));
            clone.gameObject.SetActive(true);

            yield return 0;

        }
    }


    /// <summary>
    /// 统一接收下载进度条
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    void ReceiveDownloadProcess(object obj, EventArgs args)
    {
        if (this == null || args == null) return;

        ButtonState process = args as ButtonState;

        if (process == null) return;

        // Only unfinished updates act here. The progress text goes to the DownloadProcess label
        // and the button text under both the video and game panels, since the id alone does not
        // say which panel holds the clone.
        if (!process.mIsFinished)
        {
            KOFHelperFunction.SetVisible(mCacheTransform, "VideoPanel/Image_" + process.mID + "/DownloadProcess", true);
            KOFHelperFunction.SetVisible(mCacheTransform, "GamePanel/Image_" + process.mID + "/DownloadProcess", true);

            KOFHelperFunction.ChangeTextContent(mCacheTransform, "VideoPanel/Image_" + process.mID + "/DownloadProcess", process.mProcess);
            KOFHelperFunction.ChangeTextContent(mCacheTransform, "GamePanel/Image_" + process.mID + "/DownloadProcess", process.mProcess);
            KOFHelperFunction.ChangeTextContent(mCacheTransform, "VideoPanel/Image_" + process.mID + "/Bg/Btn/Text", process.mProcess);
            KOFHelperFunction.ChangeTextContent(mCacheTransform, "GamePanel/Image_" + process.mID + "/Bg/Btn/Text", process.mProcess);
        }

    }
    /// <summary>
    /// Receives the download finished.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="args">Arguments.</param>
    void ReceiveDownloadFinished(object obj, EventArgs args)
    {
        if (this == null || args == null) return;

        ButtonState process = args as ButtonState;

        if (process == null) return;

        if (process.mIsFinished)
        {
            // Finished labels are set only when the store plugin exists. The video list is checked
            // first, and any id not found there is treated as a game.
            if (KOFMain.StoreDownloadPlugin != null)
            {
                // The item's own list decides the label: "打开" for a video, "安装" for a game.
                if (mNewWorldModel.GetDownloadVideoInfoByID(process.mID) != null)
                {
                    KOFHelperFunction.ChangeTextContent(mCacheTransform, "VideoPanel/Image_" + process.mID + "/Bg/Btn/Text", "打开");
                    KOFHelperFunction.ChangeButtonColor(mCacheTransform, "VideoPanel/Image_" + process.mID + "/Bg/Btn", "打开");
                }
                else
                {
                    KOFHelperFunction.ChangeTextContent(mCacheTransform, "GamePanel/Image_" + process.mID + "/Bg/Btn/Text", "安装");
                    KOFHelperFunction.ChangeButtonColor(mCacheTransform, "GamePanel/Image_" + process.mID + "/Bg/Btn", "安装");
                }


            }
        }
        else
        {
            // An unfinished update recolours only the video panel's button with the 继续 state. The
            // game panel and the button text are left unchanged.
            KOFHelperFunction.ChangeButtonColor(mCacheTransform,"VideoPanel/Image_" + process.mID + "/Bg/Btn","继续");
        }
    }



    //接收到click下载按钮事件,需要因为Btn可能点击后文字不同，需要改变成文字
    void ReceiveButtonStateChange(object obj, EventArgs args)
    {
        if (this == null || args == null) return;

        ButtonState state = args as ButtonState;

        if (state == null) return;

        // Acts only when a button was clicked earlier and the id that GetStringLongNumBySymble
        // parses from its name with '_' equals state.mID.
        if (mCurrentClickButton != null && KOFHelperFunction.GetStringLongNumBySymble(mCurrentClickButton.name, '_') == state.mID)
        {
            // The state text is expected to be "id:label". Only a value with exactly one colon
            // changes the clicked button's text, and only for the clicked button's own item.
            string[] tmp = state.mButtonState.Split(':');

            if (tmp.Length == 2)
            {

                KOFHelperFunction.ChangeTextContent(mCurrentClickButton, "Bg/Btn/Text", tmp[1]);
            }

        }

    }

    /// <summary>
    /// Resolves an id against the given tab's list. NoneType falls back to the model's general
    /// lookup, and the result is null when there is no model.
    /// </summary>
    private DownloadInfo GetDownloadInfoByTableType(TableType type, long id)
    {
        if (mNewWorldModel == null)
            return null;

        switch (type)
        {
            case TableType.GameType:
                return mNewWorldModel.GetDownloadGameInfoByID(id);
            case TableType.VideoType:
                return mNewWorldModel.GetDownloadVideoInfoByID(id);
            case TableType.LocalVideoType:
                return mNewWorldModel.GetLocalVideoInfoByID(id);
            case TableType.PersonVideoType:
                return mNewWorldModel.GetPersonalVideoInfoByID(id);
            default:
                return mNewWorldModel.GetDownloadInfoByID(id);
        }
    }




    //接收到click下载按钮事件。已安装的直接打开，其余交给模型处理

    void ReceiveClickButton(object obj, EventArgs args)
    {
        // The hidden tabs stay alive and get the same presses; only the tab on screen acts.
        if (this == null || !gameObject.activeInHierarchy || args == null) return;

        ClickUIInfo clickUI = args as ClickUIInfo;

        if (clickUI == null) return;

        if (mNewWorldModel != null)
        {
            // Stored before the lookup, so a later ReceiveButtonStateChange targets this button
            // even if the item is not found.
            mCurrentClickButton = clickUI.mClickButton;

            // True when the button's root object name contains DetailInfo. It chooses the open-log
            // tag and is passed on to RequestClickButton.
            bool bDetail = mCurrentClickButton.root.name.Contains("DetailInfo");

            //clickUIState  true同时有详情和下载。false只有下载
            long id = KOFHelperFunction.GetStringLongNumBySymble(clickUI.mClickButton.name, '_');

            DownloadInfo downloadInfo = GetDownloadInfoByTableType(mCurrentTable, id);

            if (downloadInfo != null)
            {
                // Status 5 takes the open path here. Any other status is handed to the model's
                // RequestClickButton with the id and bDetail.
                if (downloadInfo.mStatus == 5)
                {


                    // Opening a video needs LocalDataManagerPlugin. The path comes from the plugin
                    // unless the item is flagged deleted, in which case the item's stored address
                    // is used.
                    if (downloadInfo.mApkType.Contains(GlobalDefine.TYPE_VIDEO))
                    {
                        if (KOFMain.LocalDataManagerPlugin != null)
                        {
                            string contentUri = null;
                            if (!downloadInfo.mDeleted)
                            {
                                contentUri = KOFMain.LocalDataManagerPlugin.Call<string>("GetFilePath", id);
                            }
                            else
                            {
                                contentUri = downloadInfo.mAddress;
                            }
                            // Queued on UIOpenTask before the scene opens. Its Update plays the
                            // video after its ten-call wait.
                            UIOpenTask.Instance.AddOpenTask(new UIOpenTask.UITask(contentUri, downloadInfo.mId, downloadInfo.mTitle));
                            // The download-video and personal tabs open the full video scene.
                            // Every other table opens hall-2dVideoMoon.
                            if (mCurrentTable == TableType.VideoType || mCurrentTable == TableType.PersonVideoType)
                            {
                                KOFSceneManage.Instance.OpenScene("hall-fullVideo");
                            }
                            else
                            {
                                KOFSceneManage.Instance.OpenScene("hall-2dVideoMoon");
                            }

                        }
                    }
                    else if (downloadInfo.mApkType.Contains(GlobalDefine.TYPE_GAME))
                    {
                        if (KOFMain.OpenAppPlugin != null)
                        {
                            KOFMain.OpenAppPlugin.CallStatic("openApk", KOFMain.MainActivity, downloadInfo.mPkgName);
                        }
                        //点击游戏打开游戏为阅读了，点击游戏下载不是为阅读
                        if (!KOFMain.PreferencePlugin.Call<bool>("GetIsRead", downloadInfo.mId))
                        {
                            KOFMain.PreferencePlugin.Call("SaveReadedName", downloadInfo.mId);
                        }
                        NotificationCenter.Instance.SendDownloadInfoToServer(downloadInfo, "打开");
                    }


                    // The open log is written for status-5 items whatever their type, tagged by
                    // whether the press had bDetail set.
                    if (KOFMain.StoreDownloadPlugin != null)
                    {
                        if (bDetail)
                        {
                            KOFMain.StoreDownloadPlugin.Call("LauncherSaveOpenLog", id, "我的_detail");
                        }
                        else
                        {
                            KOFMain.StoreDownloadPlugin.Call("LauncherSaveOpenLog", id, "我的_feed");
                        }

                    }
                }
                else
                {
                    mNewWorldModel.RequestClickButton(id, bDetail);
                }
            }
        }
    }


    void ReceiveOnEnterDetailButton(object obj, EventArgs args)
    {
        // Only the tab on screen acts, as with ordinary clicks.
        if (this == null || !gameObject.activeInHierarchy || args == null) return;

        ClickUIInfo clickUI = args as ClickUIInfo;

        if (clickUI == null) return;

        if (mNewWorldModel != null)
        {
            long id = KOFHelperFunction.GetStringLongNumBySymble(clickUI.mClickButton.name, '_');

            // Set before the lookup, so the requested id is stored even when the lookup fails and
            // no window opens.
            DetailInfoLogic.RequestDetailInfoId = id;

            // Unlike a click, this looks up the model's general list rather than the current tab's
            // list.
            DownloadInfo downloadInfo = mNewWorldModel.GetDownloadInfoByID(id);

            if (downloadInfo != null)
            {
                // These static fields carry the item and its button to the detail window opened
                // below.
                DetailInfoLogic.mDownloadInfo = downloadInfo;
                DetailInfoLogic.mClickButtonTrans = clickUI.mClickButton;
            }
            else
            {
                KofEngine.KOFDebug.LogError("DownLoadInfo is null ");
                return;
            }


            KOFWindowManage.Instance.OpenWindow(UIPathEnum.DetailUI, null);
        }
    }

    void ReceiveOnReturnButton(object obj, EventArgs args)
    {
        if (this == null) return;

        SwitchVideo();

		// Pairs with ReceiveOnEnterPersonalVideo, which enabled the settings return button.
		NotificationCenter.Instance.NotifyEvent(EventEnums.DisableSettingReturnButton, null);
    }
}
