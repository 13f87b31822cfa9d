/*
 * Drives a two-level game list on a curved UI: a category view where each category shows a header
 * and its games, and a child view that shows one page of a chosen category's games. Awake finds
 * the hidden templates, builds two Ctrl_Pagination pagers and subscribes the handlers to
 * NotificationCenter events, and OnDestroy removes them again; Start asks the GameModel for the
 * categories. Pages are built by coroutines that clone a template, place each clone on an
 * ArcUiTransformMng.vPosition slot and record each game's button in a dictionary keyed by game id.
 * Click, progress and finish events map a button back to its DownloadInfo through the index
 * written into the clone's name, and mCurrentTable decides which view's lookup and dictionary
 * apply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Sits on the object that holds the GamePanel, ChildPanel, TitleText and PageCtrlGameObject
/// children, whose paths Awake and the handlers look up.
/// </summary>
public class UIGameLogic : MonoBehaviour
{
    /// <summary>
    /// Which view is on screen: CategoryType uses GetCategoryGameDownloadInfo and
    /// mCurrentPageTransform, while ChildType uses the current-page lookups and
    /// mCurrentChildPageTransform.
    /// </summary>
    public enum TableType
    {
        CategoryType = 0,
        ChildType = 1,
        NoneType = 2
    }
    /// <summary>
    /// Fetched once in Awake; the handlers read Category and DownloadInfo data from it.
    /// </summary>
    private GameModel mGameModel = null;
    private Transform mCacheTransform = null;
    /// <summary>
    /// Hidden templates; their parents are the containers that each page build clears and fills
    /// with clones.
    /// </summary>
    private Transform mGameClone = null;
    private Transform mChildClone = null;

    /// <summary>
    /// Category whose child page is shown; it is set on entering a category and read by the
    /// child-view lookups and the title.
    /// </summary>
    private Category   mCurrentCategory    = null;
    private Transform  mCurrentClickButton = null;
    // The page builds running; a newer page stops the older build before its own starts.
    private Coroutine  mCategoryPageBuild  = null;
    private Coroutine  mChildPageBuild     = null;

#region 游戏分类
    //记录当前的类型
    public TableType mCurrentTable = TableType.CategoryType;
    //记录当前一页的内容
    private int mCurrentPage = 1;
    //记录当前分类下面的游戏
    public Dictionary<long, Transform> mCurrentPageTransform = new Dictionary<long, Transform>();
    //记录当前页面的游戏
    public Dictionary<long, Transform> mCurrentChildPageTransform = new Dictionary<long, Transform>();
    //分页插件
    public Ctrl_Pagination ctrl_Game;
    public Ctrl_Pagination ctrl_ChildGame;
    public GameObject ctrl_Parent;
    private bool childIsNext = false;
#endregion

    //默认一个分类包含 4个位置
    private static readonly int CATEGORYCHILDNUMS = 4;
    /// <summary>
    /// Runs before Start, so ctrl_Game already exists when Start hands its PageWithLogic to the
    /// model.
    /// </summary>
    void Awake()
    {
        ctrl_Parent = transform.FindChild("PageCtrlGameObject").gameObject;
        mCacheTransform = transform;
        mGameClone = mCacheTransform.FindChild("GamePanel/Image_");
        mChildClone = mCacheTransform.FindChild("ChildPanel/Image_");

        // The templates stay hidden; only their clones are shown.
        KOFHelperFunction.SetVisible(mGameClone, false);
        KOFHelperFunction.SetVisible(mChildClone, false);

        mGameModel = NetModelManager.Instance.GetOneModel<GameModel>();

        InitPageControl();

        // These handlers receive events raised from anywhere, which is why each one first checks
        // whether this component still exists before acting.
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveCategoryGame, ReceiveCategoryGame);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveCategoryPageGame, ReceiveCategoryPageGame);
        NotificationCenter.Instance.AddEventHandler(EventEnums.UIButtonClick, ReceiveButtonClick);
        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterCategory, ReceiveOnEnterCategory);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);
        NotificationCenter.Instance.AddEventHandler(EventEnums.OnReturnButton, ReceiveOnReturnButton);
        NotificationCenter.Instance.AddEventHandler(EventEnums.StoreDownloadProcess,ReceiveDownloadProcess);
        NotificationCenter.Instance.AddEventHandler(EventEnums.DownloadFinished,ReceiveDownloadFinished);
        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterDetailBtn,ReceiveOnEnterDetailButton);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchGameForUIGame, SwitchGamePageNext);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchChildGameForUIGame, SwitchChildGamePageNext);
    }

    /// <summary>
    /// Removes the same handler pairs Awake added, so the shared NotificationCenter no longer calls
    /// into a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveCategoryGame, ReceiveCategoryGame);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveCategoryPageGame, ReceiveCategoryPageGame);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.UIButtonClick, ReceiveButtonClick);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterCategory, ReceiveOnEnterCategory);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnReturnButton, ReceiveOnReturnButton);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterDetailBtn, ReceiveOnEnterDetailButton);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchGameForUIGame, SwitchGamePageNext);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchChildGameForUIGame, SwitchChildGamePageNext);
    }

    #region interface
    /// <summary>
    /// The category pager shows three categories per page and calls CreateGameCategoryGamePage with
    /// a start and end range. The child pager reports a page index to ReceiveCategoryPageChildGame
    /// and stays hidden until a category is opened. Each pager's third constructor argument matches
    /// the name of the EventEnums member whose handler pages it.
    /// </summary>
    private void InitPageControl()
    {
        //分页插件初始化
        ctrl_Game = new Ctrl_Pagination(ctrl_Parent, "UIGame", "ReceiveSwitchGameForUIGame");
        ctrl_Game.isCount = true;
        ctrl_Game.data_count = 3;
        ctrl_Game.start_num = 0;
        ctrl_Game.end_num = 3;
        ctrl_Game.action += this.CreateGameCategoryGamePage;
        ctrl_Game.thisGameObject.SetActive(true);

        ctrl_ChildGame = new Ctrl_Pagination(ctrl_Parent, "Game", "ReceiveSwitchChildGameForUIGame");
        ctrl_ChildGame.isCount = true;
        // action is cleared, so this pager reports only through actionByIndex.
        ctrl_ChildGame.action = null;
        ctrl_ChildGame.actionByIndex += this.ReceiveCategoryPageChildGame;
        ctrl_ChildGame.thisGameObject.SetActive(false);
    }

    //下一页
    public void SwitchGamePageNext(object obj, EventArgs args)
    {
        // This is a direct cast, so any args that is not a PageCtrl throws InvalidCastException; a
        // false flag calls PageControl(1).
        PageCtrl _args = (PageCtrl)args;
        if (_args.flag)
        {
            //该上一页
            ctrl_Game.PageControl(2);
        }
        else
        {
            ctrl_Game.PageControl(1);
        }
    }

    //下一页
    public void SwitchChildGamePageNext(object obj, EventArgs args)
    {
        // Same cast and flag rule as SwitchGamePageNext, applied to the child pager.
        PageCtrl _args = (PageCtrl)args;
        if (_args.flag)
        {
            //该上一页
            ctrl_ChildGame.PageControl(2);
        }
        else
        {
            ctrl_ChildGame.PageControl(1);
        }
    }
    #endregion

    /// <summary>
    /// Clearing action first leaves the category pager's PageWithLogic as the model's only listener
    /// before RequestGame is sent.
    /// </summary>
    void Start()
    {
        if (mGameModel != null)
        {
            mGameModel.action = null;
            mGameModel.action += ctrl_Game.PageWithLogic;
            mGameModel.RequestGame();
        }
    }
#region 委托
    /// <summary>
    /// Resets the category pager to its first range, 0 to 3, and calls PageControl(0), a mode the
    /// switch handlers do not use.
    /// </summary>
    void ReceiveCategoryGame(object obj,EventArgs args)
    {
        // Unity's overloaded == makes a destroyed component compare equal to null, so an event
        // that arrives late is dropped.
        if(this ==null)
        {
            return;
        }
        ctrl_Game.isCount = true;
        ctrl_Game.data_count = 3;
        ctrl_Game.start_num = 0;
        ctrl_Game.end_num = 3;
        ctrl_Game.PageControl(0);
    }

    void ReceiveButtonClick(object obj,EventArgs args)
    {
        // The hidden tabs stay alive and get the same presses; only the tab on screen acts.
        if(this ==null || !gameObject.activeInHierarchy)
        {
            return;
        }
        // The as cast returns null for any other EventArgs type, and that case is ignored.
        ClickUIInfo _args = (args  as  ClickUIInfo);
        if(_args == null )
        {
            return;
        }
        if(mGameModel!=null)
        {
            mCurrentClickButton = _args.mClickButton;
			// A press from inside the detail window's hierarchy is logged with the detail tag
			// further down.
			bool isDetail = _args.mClickButton.root.name.Contains("DetailInfo");
			// The index is read back from the clone name that the page builds set.
			int nums = KOFHelperFunction.GetStringNumBySymble(_args.mClickButton.name,'_');
			DownloadInfo mCurrentDownload  = null;
            if(mCurrentTable == TableType.CategoryType)
            {
				// The category view splits the index into category and game: Image_10 gives 10/4 =
				// 2 and 10%4-1 = 1, the second game of the third category. A header name such as
				// Image_8 yields -1 as the game index.
				mCurrentDownload = mGameModel.GetCategoryGameDownloadInfo(nums / CATEGORYCHILDNUMS , nums % CATEGORYCHILDNUMS -1 );
            }else 
            {
				// In the child view the index is the slot on the page, looked up in
				// mCurrentCategory on mCurrentPage.
				mCurrentDownload = mGameModel.GetCategoryOnePageInfor(mCurrentCategory.category ,mCurrentPage ,nums);
            }
            // Nothing happens when the model has no entry for the index.
            if(mCurrentDownload == null)
            {
                return;
            }
            //此处是从服务器获取点击之后的按钮状态
            if(mCurrentDownload.mStatus == 5)
            {
                if(KOFMain.OpenAppPlugin!=null)
                {
                    KOFMain.OpenAppPlugin.CallStatic("openApk",KOFMain.MainActivity,mCurrentDownload.mPkgName);
                }
                if (!KOFMain.PreferencePlugin.Call<bool>("GetIsRead",mCurrentDownload.mId))
                {
                    KOFMain.PreferencePlugin.Call("SaveReadedName", mCurrentDownload.mId);
                }
                NotificationCenter.Instance.SendDownloadInfoToServer(mCurrentDownload, "打开");
                if (KOFMain.StoreDownloadPlugin != null)
                {
                    if(isDetail)
                    {
                        KOFMain.StoreDownloadPlugin.Call("LauncherSaveOpenLog", mCurrentDownload.mId ,"游戏_detail") ;
                    }else
                    {
                        KOFMain.StoreDownloadPlugin.Call("LauncherSaveOpenLog", mCurrentDownload.mId ,"游戏_feed") ;
                    }
                }
            }else
            {
                //首先  给服务器发请求  获取是下载  还是  打开 ，还是暂停
                mGameModel.RequestClickButton(mCurrentDownload, isDetail);
            }
        }
    }



    /// <summary>
    /// Opens a category's child view. The header's name index divided by four gives the category,
    /// so Image_8 selects category 2.
    /// </summary>
    void ReceiveOnEnterCategory(object obj,EventArgs args)
    {
        if(this ==null || !gameObject.activeInHierarchy || args ==null)
        {
            return;
        }
        ClickUIInfo _args = (args  as  ClickUIInfo);
        if(_args == null )
        {
            return;
        }
        int nums =KOFHelperFunction.GetStringNumBySymble(_args.mClickButton.name,'_') / CATEGORYCHILDNUMS ;

        if(mGameModel !=null)
        {
            Category c = mGameModel.GetGameCategoryInfoByIndex(nums);
            if(c!=null)
            {
                // The child pager is reset to page 1 with twelve items before the request, so the
                // following page build starts from page 1.
                ctrl_ChildGame.isCount = true;
                ctrl_ChildGame.data_count = 12;
                ctrl_ChildGame.start_num = 0;
                ctrl_ChildGame.end_num = 12;
                ctrl_ChildGame.page_index = 1;
                mCurrentPage = 1;
                mCurrentCategory = c;
                // Replacing the subscriber leaves the child pager as the only listener for this
                // reply.
                mGameModel.actionBool = null;
                mGameModel.actionBool += ctrl_ChildGame.PageWithLogic;
                mGameModel.RequestCategoryGame(mCurrentCategory.category ,mCurrentPage);
            }
        }
        // The view switches at once, so clicks and download events use the child lookups before
        // the page data arrives; the panels themselves switch in ReceiveCategoryPageGame.
        mCurrentTable = TableType.ChildType;
        NotificationCenter.Instance.SendTableInfoToServer(string.Format("进入游戏分类：{0}子页面",mCurrentCategory.label));
		NotificationCenter.Instance.NotifyEvent(EventEnums.EnableSettingReturnButton,null,false);
    }

    /// <summary>
    /// Writes a state text onto the button of the game with that id; ids that are not in the
    /// current view's dictionary are ignored.
    /// </summary>
    void ReceiveButtonStateChange(object obj,EventArgs args)
    {
        if(this ==null || args ==null)
        {
            return;
        }
         ButtonState _args = (args  as  ButtonState);
        if(_args == null )
        {
            return;
        }
        // Only the dictionary of the view on screen is searched, so a game shown only in the other
        // view is not updated.
        Dictionary<long, Transform> buttons = (mCurrentTable == TableType.CategoryType) ? mCurrentPageTransform : mCurrentChildPageTransform;
        if(buttons.ContainsKey(_args.mID))
        {
            // The state string is expected as "prefix:text". Only the part after the colon is
            // shown, on the button of that id, and any other shape is ignored.
            string [] strs = _args.mButtonState.Split(':');
            if(strs.Length ==2)
            {
                KOFHelperFunction.ChangeTextContent(buttons[_args.mID],"Bg/Btn/Text",strs[1]);
            }
        }
    }

    /// <summary>
    /// Shows progress text on the game's button and flags its DownloadInfo as downloading, so a
    /// rebuilt page keeps showing ButtonState_2 for it. Reports marked finished are skipped here
    /// and left to ReceiveDownloadFinished.
    /// </summary>
    void ReceiveDownloadProcess(object obj, EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }
        ButtonState _args = (args as ButtonState);
        if (_args == null)
        {
            return;
        }
        if(mCurrentTable == TableType.CategoryType)
        {
            if (mCurrentPageTransform.ContainsKey(_args.mID))
            {
				if (!_args.mIsFinished)
                {
					KOFHelperFunction.ChangeTextContent(mCurrentPageTransform[_args.mID], "Bg/Btn/Text",_args.mProcess);
                    // The DownloadInfo is found from the button's name index, using the same /4
                    // and %4-1 split as a click.
                    int nums =KOFHelperFunction.GetStringNumBySymble(mCurrentPageTransform[_args.mID].name,'_') ;
                    DownloadInfo mCurrentDownload = null;
                    mCurrentDownload = mGameModel.GetCategoryGameDownloadInfo(nums / CATEGORYCHILDNUMS, nums % CATEGORYCHILDNUMS - 1);
                    if (mCurrentDownload != null)
                    {
						mCurrentDownload.mIfDownLoaded = true;
                    }
                }
            }
        }else if(mCurrentTable == TableType.ChildType )
        {
            if (mCurrentChildPageTransform.ContainsKey(_args.mID))
            {
				if (!_args.mIsFinished)
                {
					KOFHelperFunction.ChangeTextContent(mCurrentChildPageTransform[_args.mID], "Bg/Btn/Text",_args.mProcess);
                    int nums =KOFHelperFunction.GetStringNumBySymble(mCurrentChildPageTransform[_args.mID].name,'_') ;
                    DownloadInfo mCurrentDownload = null;
                    // Uses mCurrentPage, the page set when CreateChildOnePage last began.
                    mCurrentDownload = mGameModel.GetCategoryOnePageInfor(mCurrentCategory.category,mCurrentPage,nums);
                    if (mCurrentDownload != null)
                    {
						mCurrentDownload.mIfDownLoaded = true;
                    }
                }
            }
        }

    }


    /// <summary>
    /// Sets the game's button to the ButtonState_5 text and colour and flags its DownloadInfo as
    /// finished; the page builds read this flag to keep that state. Any view other than
    /// CategoryType takes the child lookups.
    /// </summary>
    void ReceiveDownloadFinished(object obj, EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }
        ButtonState _args = (args as ButtonState);
        if (_args == null)
        {
            return;
        }
        if(mCurrentTable == TableType.CategoryType)
        {
			if (mCurrentPageTransform.ContainsKey(_args.mID) )
            {
				KOFHelperFunction.ChangeTextContent(mCurrentPageTransform[_args.mID], "Bg/Btn/Text", Localization.Get("ButtonState_5"));
				KOFHelperFunction.ChangeButtonColor(mCurrentPageTransform[_args.mID],"Bg/Btn",Localization.Get("ButtonState_5"));
                int nums = KOFHelperFunction.GetStringNumBySymble(mCurrentPageTransform[_args.mID].name,'_');
                DownloadInfo mCurrentDownload = null;
                mCurrentDownload = mGameModel.GetCategoryGameDownloadInfo(nums / CATEGORYCHILDNUMS, nums % CATEGORYCHILDNUMS - 1);
                if (mCurrentDownload != null)
                {
                    mCurrentDownload.mIfDownLoadedFinishd = true;
                }
            }
        }
        else
        {
            if (mCurrentChildPageTransform.ContainsKey(_args.mID))
            {
				KOFHelperFunction.ChangeTextContent(mCurrentChildPageTransform[_args.mID], "Bg/Btn/Text", Localization.Get("ButtonState_5"));
				KOFHelperFunction.ChangeButtonColor(mCurrentChildPageTransform[_args.mID],"Bg/Btn",Localization.Get("ButtonState_5"));
                int nums = KOFHelperFunction.GetStringNumBySymble(mCurrentChildPageTransform[_args.mID].name,'_');
                DownloadInfo mCurrentDownload = null;
                mCurrentDownload = mGameModel.GetCategoryOnePageInfor(mCurrentCategory.category, mCurrentPage,nums);
                if (mCurrentDownload != null)
                {
                    mCurrentDownload.mIfDownLoadedFinishd = true;
                }
            }
        }
    }

    void  ReceiveCategoryPageGame(object obj,EventArgs args)
    {
        if(this == null)
        {
            return;
        }
        // The child panel is shown only after the model reports page data, and the pager's page is
        // built; a build still running for an earlier page stops first.
        KOFHelperFunction.SetVisible(mCacheTransform,"GamePanel",false);
        KOFHelperFunction.SetVisible(mCacheTransform,"ChildPanel",true);
        if(mChildPageBuild!=null)
        {
            StopCoroutine(mChildPageBuild);
        }
        // Builds the page number the child pager holds, which ReceiveOnEnterCategory sets to 1.
        mChildPageBuild = StartCoroutine(CreateChildOnePage(ctrl_ChildGame.page_index));
        ctrl_Game.thisGameObject.SetActive(false);
        //第一页
        ctrl_ChildGame.thisGameObject.SetActive(true);
        KOFHelperFunction.ChangeTextContent(mCacheTransform,"TitleText",mCurrentCategory.label);
    }

    /// <summary>
    /// Returns to the category view. The category clones were only hidden with GamePanel, not
    /// cleared, so they show again without a rebuild and mCurrentPageTransform still maps their
    /// ids.
    /// </summary>
    void ReceiveOnReturnButton(object obj, EventArgs args)
    {
        if(this == null)
        {
            return;
        }
        KOFHelperFunction.SetVisible(mCacheTransform,"GamePanel",true);
        KOFHelperFunction.SetVisible(mCacheTransform,"ChildPanel",false);
        KOFHelperFunction.ChangeTextContent(mCacheTransform,"TitleText","游戏");
        mCurrentTable = TableType.CategoryType;
        ctrl_ChildGame.thisGameObject.SetActive(false);
        ctrl_Game.thisGameObject.SetActive(true);
        NotificationCenter.Instance.SendTableInfoToServer("进入游戏分类页面");
		NotificationCenter.Instance.NotifyEvent(EventEnums.DisableSettingReturnButton,null,false);
    }

    /// <summary>
    /// Passes the chosen game to DetailInfoLogic through its static fields and then opens the
    /// detail window; the lookup is the same as in ReceiveButtonClick.
    /// </summary>
    void ReceiveOnEnterDetailButton(object obj ,EventArgs args)
    {
        if(this  ==null || !gameObject.activeInHierarchy || args == null)
        {
            return;
        }
        ClickUIInfo _args = (args  as  ClickUIInfo);
        if(_args == null )
        {
            return;
        }
        if(mGameModel!=null)
        {
            mCurrentClickButton = _args.mClickButton;
            int nums = KOFHelperFunction.GetStringNumBySymble(_args.mClickButton.name,'_');
            DownloadInfo mCurrentDownload  = null;
            if(mCurrentTable == TableType.CategoryType)
            {
                mCurrentDownload= mGameModel.GetCategoryGameDownloadInfo(nums / CATEGORYCHILDNUMS , nums % CATEGORYCHILDNUMS -1 );
            }else 
            {
                mCurrentDownload = mGameModel.GetCategoryOnePageInfor(mCurrentCategory.category ,mCurrentPage ,nums);
            }
            if(mCurrentDownload != null)
            {
                DetailInfoLogic.mDownloadInfo = mCurrentDownload;
                DetailInfoLogic.RequestDetailInfoId = mCurrentDownload.mId;
                DetailInfoLogic.mClickButtonTrans = _args.mClickButton;
                DetailInfoLogic.mUIGameLogic = this;
            }else
            {
                // Without an entry the error is logged and no window opens.
                KofEngine.KOFDebug.LogError("DownLoadInfo is null ");
                return ;
            }
            KOFWindowManage.Instance.OpenWindow(UIPathEnum.DetailUI, null);
        }
    }
#endregion

#region ReceiveCategoryPageGame

	/// <summary>
	/// Called by the child pager through actionByIndex, set in InitPageControl, with the chosen
	/// page.
	/// </summary>
	public void ReceiveCategoryPageChildGame(int index)
	{
		if(mGameModel!=null)
		{
		    // The page index chosen in the pager is requested; it becomes the current page only
		    // when CreateChildOnePage builds it, so the lookups keep the page on screen until then.
            mGameModel.actionBool = null;
            mGameModel.actionBool += ctrl_ChildGame.PageWithLogic;
            mGameModel.RequestCategoryGame(mCurrentCategory.category ,index);
		}
	}

    /// <summary>
    /// Restores the child pager to the first-page settings that ReceiveOnEnterCategory uses, then
    /// shows it.
    /// </summary>
    private void CtrlChildGameSetActiveToTrue()
    {
        ctrl_ChildGame.isCount = true;
        ctrl_ChildGame.data_count = 12;
        ctrl_ChildGame.start_num = 0;
        ctrl_ChildGame.end_num = 12;
        ctrl_ChildGame.page_index = 1;
        ctrl_ChildGame.thisGameObject.SetActive(true);
	}

    /// <summary>
    /// Restores the category pager to its InitPageControl range of three, then shows it.
    /// </summary>
    void CtrlGameSetActiveToTrue()
    {
        ctrl_Game.isCount = true;
        ctrl_Game.data_count = 3;
        ctrl_Game.start_num = 0;
        ctrl_Game.end_num = 3;
        ctrl_Game.thisGameObject.SetActive(true);
    }

    /// <summary>
    /// Pager callback for a category range. A running build is stopped first, so two ranges are not
    /// filled into GamePanel at the same time.
    /// </summary>
    void CreateGameCategoryGamePage(int start ,int end)
    {
        if(mCategoryPageBuild!=null)
        {
            StopCoroutine(mCategoryPageBuild);
        }
        mCategoryPageBuild = StartCoroutine(AsynCreateGameCategoryGamePage(start ,end));
    }

    /// <summary>
    /// Builds categories from start up to end, exclusive: a header clone for each, then one clone
    /// per game, yielding a frame after each game and after each category. mCurrentPageTransform is
    /// refilled from scratch, keyed by game id, for the state and download handlers.
    /// </summary>
    IEnumerator AsynCreateGameCategoryGamePage(int start ,int end)
    {
        if(mGameModel==null ||  mCurrentPageTransform ==null )
        {
            yield break;
        }
        //先清空  mCurrentPageTransform
        mCurrentPageTransform.Clear();
		Category mCategory = null;
        KOFHelperFunction.ClearChildObj(mGameClone.parent);
		// Tells the pager whether categories remain past this range. With seven categories, end 6
		// gives true and end 9 gives false.
		ctrl_Game.PageWithLogic((mGameModel.GetAllGameCategoryCount() > end ) ? true:false);
        for(int i = start;i<end;i++)
        {
            mCategory = mGameModel.GetGameCategoryInfoByIndex(i);
            // Indices past the last category are skipped, so the last page can hold fewer than
            // three.
            if(mCategory ==null )
            {
                continue;
            }
		    // An index whose clone is still found under the parent is not cloned again.
		    Transform isExisted   = mGameClone.parent.FindChild(string.Format("Image_{0}",i*CATEGORYCHILDNUMS));
		    if(isExisted!=null)
		    {
			    continue ;
		    }
            Transform clone = Instantiate(mGameClone);
            KOFHelperFunction.UGUISetParent(clone,mGameClone.parent);
            clone.name =string.Format("Image_{0}",i*CATEGORYCHILDNUMS);
            // i%3 is the position on the page, 0 to 2, so the header takes slot 0, 4 or 8;
            // category 4 lands in slot 4.
            clone.position = ArcUiTransformMng.vPosition[(i%3 )* CATEGORYCHILDNUMS];
            // Each clone is turned to face the other way after it is placed on the arc.
            clone.transform.forward = -clone.transform.forward;
			KOFHelperFunction.ChangeTextContent(clone,"Text",mCategory.label+"("+mCategory.sum+")");
			// Icons load in their own coroutines, which stopping the page build does not stop.
			StartCoroutine(KOFCacheTexture.Instance.LoadTexture(mCategory.iconAccess,clone));
			// Only the header button raises OnEnterCategory, which is handled by
			// ReceiveOnEnterCategory.
			KOFHelperFunction.ZapperActionListener(clone,"Bg/Btn","OnEnterCategory");
            clone.gameObject.SetActive(true);
            // i*4 is always a multiple of four, so every header loses its DetailBtn.
            if( ( (i *CATEGORYCHILDNUMS) % CATEGORYCHILDNUMS) == 0)
            {
                //游戏分类  第一个不用详情按钮
                Transform DetailInfoTran = clone.FindChild("Bg/DetailBtn");
                if(DetailInfoTran!=null)
                {
                    DestroyImmediate(DetailInfoTran.gameObject);
                }
            }
            if(mCategory.AllDonwnloadInfo!=null)
            {
                int childLength = mCategory.AllDonwnloadInfo.Length;
                for(int j =0;j < childLength ;j++)
                {
					DownloadInfo mTmpDownLoad = mCategory.AllDonwnloadInfo[j];
                    Transform childClone = Instantiate(mGameClone);
                    KOFHelperFunction.UGUISetParent(childClone,mGameClone.parent);
                    childClone.name =string.Format("Image_{0}",i*CATEGORYCHILDNUMS + j+1);

                    // The games of page position p take slots 4p+1 onward, next to their header.
                    // For i = 5, p is 2 and the first game goes to slot 9.
                    int necChildPos = 0 ;
                    if(i % 3 == 0)
                    {
                        necChildPos = j+1;
                    }else if(i % 3 == 1)
                    {
                        necChildPos = 4+j+1;
                    }else if(i % 3 == 2)
                    {
                        necChildPos = 8+j+1;
                    }
                    childClone.position = ArcUiTransformMng.vPosition[necChildPos];
                    childClone.transform.forward = -childClone.transform.forward;
                    KOFHelperFunction.ChangeTextContent(childClone,"Text",mTmpDownLoad.mTitle);
                    StartCoroutine(KOFCacheTexture.Instance.LoadTexture(mTmpDownLoad.mIconUrl,childClone));

                    if(KOFMain.StoreDownloadPlugin!=null)
                    {
                        // The plugin's description is the default text, and the flags below
                        // override it. A partly downloaded game (0 < current < total) that is not
                        // yet flagged shows ButtonState_2 and becomes flagged.
                        string _text =KOFMain.StoreDownloadPlugin.Call<string>("getStateDes",mTmpDownLoad.mStatus,mTmpDownLoad.mTotalBytes) ;
                        KOFHelperFunction.ChangeTextContent(childClone,"Bg/Btn/Text",_text);
                        if(!mTmpDownLoad.mIfDownLoaded && mTmpDownLoad.mCurrentBytes < mTmpDownLoad.mTotalBytes
						   && mTmpDownLoad.mCurrentBytes > 0)
                        {
							KOFHelperFunction.ChangeTextContent(childClone,"Bg/Btn/Text",Localization.Get("ButtonState_2"));
							mTmpDownLoad.mIfDownLoaded = true;
                        }
                        // A flagged but unfinished download shows ButtonState_2; a finished one
                        // shows ButtonState_5 with the install colour.
                        if(mTmpDownLoad.mIfDownLoaded && !mTmpDownLoad.mIfDownLoadedFinishd)
                        {
							KOFHelperFunction.ChangeTextContent(childClone,"Bg/Btn/Text",Localization.Get("ButtonState_2"));
                        }
                        if (mTmpDownLoad.mIfDownLoaded && mTmpDownLoad.mIfDownLoadedFinishd)
                        {
                            KOFHelperFunction.ChangeTextContent(childClone, "Bg/Btn/Text", Localization.Get("ButtonState_5"));
                            KOFHelperFunction.ChangeButtonColor(childClone,"Bg/Btn","安装");
                        }
                    }
        		    // The status colour is applied after the text and colour above, and also when
        		    // no plugin is present.
        		    KOFHelperFunction.ChangeButtonColor(childClone,"Bg/Btn",mTmpDownLoad.mStatus);
                    // If an id appears more than once, the first button is kept, so state events
                    // update only that one.
                    if(!mCurrentPageTransform.ContainsKey(mTmpDownLoad.mId))
                    {
                        //缓存 下载包名和对应的按钮
                        mCurrentPageTransform.Add(mTmpDownLoad.mId,childClone);
                    }
                    childClone.gameObject.SetActive(true);
                    // Building one game per frame spreads the cloning over several frames.
                    yield return 0;
                }
            }
            yield return 0;
        }
    }


    //这里是创建一页    
    IEnumerator CreateChildOnePage(int page)
    {

        // Builds the given page of mCurrentCategory in ChildPanel: the old clones and the
        // dictionary are cleared, then item i is cloned to slot i, one item per frame.
        if(mGameModel==null ||  mCurrentChildPageTransform ==null )
        {
            yield break;
        }
        mCurrentChildPageTransform.Clear();
        // mCurrentPage changes only here, so the click and download lookups switch to the new page
        // as soon as its build starts.
        mCurrentPage = page;
        // num is the item count the model holds for this category and page.
        int num =  mGameModel.GetCategoryOnePageNum(mCurrentCategory.category , page);
        //首先  清空所有缓存   
        DownloadInfo mCurrentDownload = null;

            KOFHelperFunction.ClearChildObj(mChildClone.parent);
            for (int i = 0; i < num; i++)
            {
                mCurrentDownload = mGameModel.GetCategoryOnePageInfor(mCurrentCategory.category, page, i);
                if (mCurrentDownload == null)
                {
                    continue;
                }
                Transform isExisted = mChildClone.parent.FindChild(string.Format("Image_{0}", i));
                if (isExisted != null)
                {
                    continue;
                }
                Transform clone = Instantiate(mChildClone);
                KOFHelperFunction.UGUISetParent(clone, mChildClone.parent);
                clone.name = string.Format("Image_{0}", i);
                //在标设置位置
                clone.position = ArcUiTransformMng.vPosition[i];
                clone.transform.forward = -clone.transform.forward;
                KOFHelperFunction.ChangeTextContent(clone, "Text", mCurrentDownload.mTitle);

                if (KOFMain.StoreDownloadPlugin != null)
                {
                    string _text = KOFMain.StoreDownloadPlugin.Call<string>("getStateDes", mCurrentDownload.mStatus, mCurrentDownload.mTotalBytes);
                    KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", _text);
                    // The same button-state rules as in the category build: partial bytes flag the
                    // download, and the flags choose ButtonState_2 or ButtonState_5.
                    if (!mCurrentDownload.mIfDownLoaded && mCurrentDownload.mCurrentBytes < mCurrentDownload.mTotalBytes 
						&& mCurrentDownload.mCurrentBytes > 0)
                    {
                        KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                        mCurrentDownload.mIfDownLoaded = true;
                    }
                    if (mCurrentDownload.mIfDownLoaded && !mCurrentDownload.mIfDownLoadedFinishd)
                    {
                        KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", Localization.Get("ButtonState_2"));
                    }
					if(mCurrentDownload.mIfDownLoaded && mCurrentDownload.mIfDownLoadedFinishd)
					{
						KOFHelperFunction.ChangeTextContent(clone,"Bg/Btn/Text",Localization.Get("ButtonState_5"));
						KOFHelperFunction.ChangeButtonColor(clone, "Bg/Btn", "安装");
					}
                }
				KOFHelperFunction.ChangeButtonColor(clone, "Bg/Btn", mCurrentDownload.mStatus);
                StartCoroutine(KOFCacheTexture.Instance.LoadTexture(mCurrentDownload.mIconUrl, clone));
                clone.gameObject.SetActive(true);
                // If an id appears more than once, the first button is kept.
                if (!mCurrentChildPageTransform.ContainsKey(mCurrentDownload.mId))
                {
                    //缓存 下载包名和对应的按钮
                    mCurrentChildPageTransform.Add(mCurrentDownload.mId, clone);
                }
            // Skipped indices do not yield, since continue jumps past this line.
            yield return 0;
        }
    }
	
	#endregion

}
