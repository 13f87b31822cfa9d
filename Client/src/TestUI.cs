/*
 * Drives a recommendation screen that has a video panel and a game panel. Awake subscribes
 * handlers to NotificationCenter events, and OnDestroy removes the same nine. Five seconds after
 * Awake, a first video request goes to RecommendModel, whose replies arrive as events that start
 * coroutines to fill the panels. Click events read an id from the clicked object's name and look
 * it up in the model. Finished items are opened through Android plugins; other clicks are passed
 * to the model. Later download events rewrite the label and colour of the matching Image_{id}
 * item. The Switch methods choose the active Ctrl_Pagination and the model callback that receives
 * page results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using KofEngine;


public class TestUI : MonoBehaviour
{
	// 表结构
	public enum TableType
	{
		VideoType,			// 显示视频列表
		GameType,			// 显示游戏列表
		NoneType,			
	}

    private Transform mCacheTransform;
    private Transform mRmGameClone; // 第一个游戏图片, 克隆它

    private TableType mCurrentTable = TableType.NoneType;

    private Transform mCurrentClickButton;

    private Coroutine mGamePageBuilding; // the game page being built, stopped when a newer page starts

    private RecommendModel mRecommendModel;

    public Ctrl_Pagination ctrl_Game;
    public Ctrl_Pagination ctrl_Video;
    
	void Awake()
	{
		mCacheTransform = transform;
        // Template item for the game panel. Its parent is the container that game clones are added
        // to, and that container is cleared before each game page is built.
        mRmGameClone = mCacheTransform.FindChild("RMGamePanel/Image_");

        // DelayRequest fetches the model again before using it, so a null result here does not
        // block the first request.
        mRecommendModel = NetModelManager.Instance.GetOneModel<RecommendModel>();

        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveRmVideo, ReceiveRequestRmVideo);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveRmGame, ReceiveRequestRmGame);
        NotificationCenter.Instance.AddEventHandler(EventEnums.UIButtonClick, ReceiveClickButton);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);

        NotificationCenter.Instance.AddEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);
        NotificationCenter.Instance.AddEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchVideoForUIRecommendLogic, SwitchVideoPageNext);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSwitchGameForUIRecommendLogic, SwitchGamePageNext);

        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterDetailBtn, ReceiveOnEnterDetailButton);
        // The first video request is sent by method name through Invoke, so renaming DelayRequest
        // would silently stop it.
        Invoke("DelayRequest", 5.0f);

    }

    void OnDestroy()
    {
        // Removes every handler added in Awake, so the shared NotificationCenter keeps no
        // delegates pointing at this destroyed component.
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveRmVideo, ReceiveRequestRmVideo);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveRmGame, ReceiveRequestRmGame);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.UIButtonClick, ReceiveClickButton);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ButtonStateChange, ReceiveButtonStateChange);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StoreDownloadProcess, ReceiveDownloadProcess);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.DownloadFinished, ReceiveDownloadFinished);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterDetailBtn, ReceiveOnEnterDetailButton);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchVideoForUIRecommendLogic, SwitchVideoPageNext);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSwitchGameForUIRecommendLogic, SwitchGamePageNext);

    }

    void DelayRequest()
    {
        mRecommendModel = NetModelManager.Instance.GetOneModel<RecommendModel>();
        if (mRecommendModel != null)
        {
            mRecommendModel.RequestRmVideo(0, 11, 1);
        }
    }

    void ReceiveRequestRmVideo(object obj, EventArgs args)
    {
        // A destroyed MonoBehaviour compares equal to null through Unity's overloaded operator, so
        // this guard skips events delivered after destruction; the other handlers use the same
        // check.
        if (this == null)
        {
            return;
        }

        StartCoroutine(CreateOneRmVideoPage(args));
    }

    void ReceiveRequestRmGame(object obj, EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        // Only the newest game page keeps building. An older coroutine would otherwise keep adding
        // its clones after the newer page cleared the container.
        if (mGamePageBuilding != null) StopCoroutine(mGamePageBuilding);
        mGamePageBuilding = StartCoroutine(CreateOneRmGamePage(args));
    }

    void ReceiveClickButton(object obj, EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }

        ClickUIInfo clickInfo = args as ClickUIInfo;
        if (clickInfo == null)
        {
            return;
        }

        if (mRecommendModel != null)
        {
            try
            {
                // Stored before the lookup so that later ButtonStateChange events know which
                // item's label to update.
                mCurrentClickButton = clickInfo.mClickButton;
                // The id is read from the button's name using '_' as the separator, matching clone
                // names such as Image_{id}.
                long pkgId = KOFHelperFunction.GetStringLongNumBySymble(clickInfo.mClickButton.name, '_');
                DownloadInfo downloadInfo = mRecommendModel.GetDownloadInfoByID(pkgId);
                if (downloadInfo != null)
                {
                    // Status 5 is handled as finished content: videos open from a local file path
                    // and games launch by package name. Any other status is sent to the model as a
                    // click request.
                    if (downloadInfo.mStatus == 5)
                    {
                        if (downloadInfo.mApkType.Contains(GlobalDefine.TYPE_VIDEO))
                        {
                            if (KOFMain.LocalDataManagerPlugin != null)
                            {
                                string filePath = KOFMain.LocalDataManagerPlugin.Call<string>("GetFilePath", new object[] { pkgId });
                                // The open task is queued with the file path and id before the
                                // full-video scene load starts.
                                UIOpenTask.Instance.AddOpenTask(new UIOpenTask.UITask(filePath, pkgId, null));
                                StartCoroutine(KOFSceneManage.Instance.SlowOpenScene("hall-fullVideo"));
                            }
                        }
                        else if (downloadInfo.mApkType.Contains(GlobalDefine.TYPE_GAME))
                        {
                            if (KOFMain.OpenAppPlugin != null)
                            {
                                KOFMain.OpenAppPlugin.CallStatic("openApk", new object[] { KOFMain.MainActivity, downloadInfo.mPkgName });
                            }

                            // 统计 
                            if (!KOFMain.PreferencePlugin.Call<bool>("GetIsRead", new object[] { downloadInfo.mId }))
                            {
                                // The item is marked as read only the first time, but the open
                                // event is reported to the server on every launch.
                                KOFMain.PreferencePlugin.Call("SaveReadedName", new object[] { downloadInfo.mId });
                            }

                            NotificationCenter.Instance.SendDownloadInfoToServer(downloadInfo, "打开");
                        }
                    }
                    else
                    {
                        mRecommendModel.RequestClickButton(pkgId, true);
                    }
                }
            }
            catch (AndroidJavaException ex)
            {
                // Only Android plugin exceptions are caught and logged here; any other exception
                // propagates to the caller.
                KOFDebug.LogError(ex.ToString());
            }
        }
    }

    void ReceiveButtonStateChange(object obj, EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }

        ButtonState downloadButtonState = args as ButtonState;
        if (downloadButtonState == null)
        {
            return;
        }

        // Only the most recently clicked button is updated; a state change for any other id is
        // ignored.
        if (mCurrentClickButton != null && KOFHelperFunction.GetStringLongNumBySymble(mCurrentClickButton.name, '_') == downloadButtonState.mID)
        {
            // The state text is expected as "id:label"; only the part after the colon is shown,
            // on the clicked button's own item, and any other shape is ignored.
            string[] content = downloadButtonState.mButtonState.Split(':');
            if (content.Length == 2)
            {
                KOFHelperFunction.ChangeTextContent(mCurrentClickButton, "Bg/Btn/Text", content[1]);
            }
        }
    }

    void ReceiveDownloadProcess(object obj, EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }
        ButtonState state = args as ButtonState;
        if (state == null)
        {
            return;
        }
        // The item may sit on either panel, so the same id is written under both paths. For
        // example, id 42 touches RMVideoPanel/Image_42 and RMGamePanel/Image_42.
        KOFHelperFunction.SetVisible(mCacheTransform, "RMVideoPanel/Image_" + state.mID  + "/DownloadProcess", true);
        KOFHelperFunction.SetVisible(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/DownloadProcess", true);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/DownloadProcess", state.mProcess);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/DownloadProcess", state.mProcess);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn/Text", state.mProcess);
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/Bg/Btn/Text", state.mProcess);
        if (state.mIsFinished)
        {
            if (KOFMain.StoreDownloadPlugin != null)
            {
                DownloadInfo tmpInfo = null;
                // When finished, the label is the plugin's description for status 5 with the total
                // size, while the button colour follows the status stored in the model.
                tmpInfo = mRecommendModel.GetDownloadInfoByID(state.mID);


                if (tmpInfo != null)
                {
                    try
                    {
                        // 状态描述
                        string tmp = KOFMain.StoreDownloadPlugin.Call<string>("getStateDes", new object[] { 5, state.mTotalBytes });
                        KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn/Text", tmp);
                        KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/Bg/Btn/Text", tmp);
                        KOFHelperFunction.ChangeButtonColor(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn", tmpInfo.mStatus);
                        KOFHelperFunction.ChangeButtonColor(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/Bg/Btn", tmpInfo.mStatus);
                    }
                    catch (AndroidJavaException ex)
                    {
                        KOFDebug.LogError(ex.ToString());
                    }
                }
            }
        }
    }

    void ReceiveDownloadFinished(object obj, EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }

        ButtonState state = args as ButtonState;
        if (state == null)
        {
            return;
        }

        if (state.mIsFinished)
        {
            if (KOFMain.StoreDownloadPlugin != null)
            {
                // The item's own list decides between the "open" label in blue on the video panel
                // and the "install" label in green on the game panel.
                if (mRecommendModel.GetRmVideoDownloadInfoByID(state.mID) != null)
                {
                    KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn/Text", "打开");
                    KOFHelperFunction.ChangeButtonColor(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn", new Color(0 / 255.0f, 183 / 255.0f, 238 / 255.0f, 255 / 255.0f));
                }
                else
                {
                    KOFHelperFunction.ChangeTextContent(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/Bg/Btn/Text", "安装");
                    KOFHelperFunction.ChangeButtonColor(mCacheTransform, "RMGamePanel/Image_" + state.mID + "/Bg/Btn", new Color(20 / 255.0f, 182 / 255.0f, 0 / 255.0f, 255 / 255.0f));
                }
            }
        }
        else
        {
            // An unfinished download recolours only the video panel's button for that id.
            KOFHelperFunction.ChangeButtonColor(mCacheTransform, "RMVideoPanel/Image_" + state.mID + "/Bg/Btn", new Color(255 / 255.0f, 155 / 255.0f, 204 / 255.0f, 255 / 255.0f));
        }
    }
	// 处理进入视频详情页面按钮.
	void ReceiveOnEnterDetailButton(object obj, EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }

        ClickUIInfo clickInfo = args as ClickUIInfo;
        if (clickInfo == null)
        {
            return;
        }

        if (mRecommendModel != null)
        {
            // The id, and when it is found the model's info and the clicked transform, are handed
            // to DetailInfoLogic through static fields before the detail window opens. An unknown
            // id logs an error and opens nothing, but RequestDetailInfoId has already been set.
            long pkgId = KOFHelperFunction.GetStringLongNumBySymble(clickInfo.mClickButton.name, '_');
            DetailInfoLogic.RequestDetailInfoId = pkgId;
            DownloadInfo downloadInfo = mRecommendModel.GetDownloadInfoByID(pkgId);

            if (downloadInfo != null)
            {
                DetailInfoLogic.mDownloadInfo = downloadInfo;
                DetailInfoLogic.mClickButtonTrans = clickInfo.mClickButton;
            }
            else
            {
                KOFDebug.LogError("DownLoadInfo is null ");
                return;
            }

            KOFWindowManage.Instance.OpenWindow(UIPathEnum.DetailUI, null, "UI", null);
        }

    }


    public void SwitchVideoPageNext(object obj, System.EventArgs args)
    {
        // args must be a PageCtrl, or the cast throws InvalidCastException. A true flag calls
        // PageControl(2) and a false flag calls PageControl(1).
        PageCtrl pc = (PageCtrl)args;
        if (pc.flag)
        {
            ctrl_Video.PageControl(2);
        }
        else
        {
            ctrl_Video.PageControl(1);
        }
    }
    public void SwitchGamePageNext(object obj, System.EventArgs args)
    {
        // Same mapping as the video handler, applied to the game pagination.
        PageCtrl pc = (PageCtrl)args;
        if (pc.flag)
        {
            ctrl_Game.PageControl(2);
        }
        else
        {
            ctrl_Game.PageControl(1);
        }
    }


	/// <summary>
	/// Shows the video pagination with PageControl(0); the two-argument overload also sets the
	/// toggles and panels and sends the model request.
	/// </summary>
	public void SwitchVideo(){
		ctrl_Game.thisGameObject.SetActive(false);
		ctrl_Video.PageControl(0);
		ctrl_Video.thisGameObject.SetActive(true);
	}


    public void SwitchVideo(int start,int end)
    {
        mCurrentTable = TableType.VideoType;
        KOFHelperFunction.SetToggleOn(mCacheTransform, "TableGroup/ToggleVideo", true);
        KOFHelperFunction.SetToggleOn(mCacheTransform, "TableGroup/ToggleGame",false);
        KOFHelperFunction.SetVisible(mCacheTransform, "RMVideoPanel",true);
        KOFHelperFunction.SetVisible(mCacheTransform, "RMGamePanel", false);
        NotificationCenter.Instance.SendTableInfoToServer("进入推荐视频页面");
		ctrl_Game.thisGameObject.SetActive(false);

		ctrl_Video.thisGameObject.SetActive(true);
        if (mRecommendModel != null)
        {
			// Clearing the delegate before adding leaves ctrl_Video.PageWithLogic as the only
			// callback, so repeated switches do not stack duplicate handlers.
			mRecommendModel.action = null;

			mRecommendModel.action += ctrl_Video.PageWithLogic;
			mRecommendModel.RequestRmVideo(start,end,ctrl_Video.page_index);
		}
	}
	public void SwitchGame(){
		// The game clones are cleared before the game pagination is shown, so items from the
		// previous page do not remain.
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
        KOFHelperFunction.SetVisible(mCacheTransform, "RMGamePanel",true);
        if (mRecommendModel != null)
        {
			// Reset and then subscribe, so only ctrl_Game.PageWithLogic receives game page
			// results.
			mRecommendModel.actionGame = null;
			mRecommendModel.actionGame += ctrl_Game.PageWithLogic;
			mRecommendModel.RequestRmGame(start,end, ctrl_Game.page_index);
		}
        NotificationCenter.Instance.SendTableInfoToServer("进入推荐游戏页面");
    }

    IEnumerator CreateOneRmVideoPage(EventArgs args)
    {
        // args must be a ShowDataBool; its start and end values bound the key indices that are
        // used.
        ShowDataBool tmp = (ShowDataBool)args;
        if (mRecommendModel == null)
        {
            yield break;
        }

        long[] allKeys = mRecommendModel.GetAllRMVideoInfo();

        if (allKeys == null)
        {
            yield break;
        }



        DownloadInfo tmpInfo = null;

		// The loop stops at the smaller of end and the key count. With 20 keys, start 0 and end
		// 11, it visits indices 0 to 10; with 8 keys it stops after index 7.
		for (int i = tmp.start; i < (allKeys.Length > tmp.end?tmp.end:allKeys.Length); ++i)
        {
            tmpInfo = mRecommendModel.GetRmVideoDownloadInfoByID(allKeys[i]);

            if (tmpInfo == null)
            {
                continue;
            }


            // Video slots are found by loop index, not by id, so TestHead_3 receives the icon of
            // the key at index 3. A missing slot skips that item without yielding.
            Transform child = mCacheTransform.FindChild(string.Format("TestHead_{0}/MenuItem180Shooter", i));
            if (child != null)
            {
                
                StartCoroutine(KOFCacheTexture.Instance.LoadMaterialTexture(tmpInfo.mIconUrl, child));
                
                // Waits one frame per icon load, spreading texture loads across frames.
                yield return 0;
            }

        }
    }

    IEnumerator CreateOneRmGamePage(EventArgs args)
    {

        ShowDataBool tmp = (ShowDataBool)args;
        if (mRecommendModel == null)
        {
            yield break;
        }

        long[] allKeys = mRecommendModel.GetAllRMGameInfo();

        if (allKeys == null)
        {
            yield break;
        }

        DownloadInfo tmpInfo = null;
        

        // Existing clones are removed first, so the name lookup below finds an item only when the
        // same key appeared earlier in this page.
        KOFHelperFunction.ClearChildObj(mRmGameClone.parent);


        for (int i = tmp.start; i < (allKeys.Length > tmp.end ? tmp.end : allKeys.Length); ++i)
        {
            tmpInfo = mRecommendModel.GetRmGameDownloadInfoByID(allKeys[i]);

            if (tmpInfo == null)
            {
                continue;
            }

            Transform child = mRmGameClone.parent.FindChild(string.Format("Image_{0}", allKeys[i]));
            if (child == null)
            {
                Transform clone = Transform.Instantiate(mRmGameClone);
                KOFHelperFunction.UGUISetParent(clone, mRmGameClone.parent);
                clone.name = string.Format("Image_{0}", allKeys[i]);
                // The position entry is i modulo 12, so i = 13 uses entry 1 and i = 12 uses entry
                // 0.
                clone.position = ArcUiTransformMng.vPosition[i%12 == 0 ?0: i%12];
                clone.transform.forward = -clone.transform.forward;
                KOFHelperFunction.ChangeTextContent(clone, "Bg/Text", tmpInfo.mTitle);
                if (KOFMain.StoreDownloadPlugin != null)
                {
                    // The button label is the plugin's description of the stored status and size,
                    // and the colour below follows the same status.
                    string tmpStr = KOFMain.StoreDownloadPlugin.Call<string>("getStateDes", new object[] { tmpInfo.mStatus, tmpInfo.mTotalBytes });
                    KOFHelperFunction.ChangeTextContent(clone, "Bg/Btn/Text", tmpStr);                        
                }
                KOFHelperFunction.ChangeButtonColor(clone, "Bg/Btn", tmpInfo.mStatus);
                StartCoroutine(KOFCacheTexture.Instance.LoadTexture(tmpInfo.mIconUrl, clone));
                clone.gameObject.SetActive(true);


                // Yields one frame only after an item is actually created; skipped or already
                // present items cost no frame.
                yield return 0;
            }

        }
   }

}
