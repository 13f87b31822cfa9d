/*
 * Keeps catalogs of downloaded videos, downloaded games, local videos, private videos and fetched
 * app details, each in a dictionary keyed by a long id. Download and detail requests go to Android
 * plugins together with this GameObject's name and the name of a Receive method, and the plugin
 * answers by calling that method with a string. Each Receive method merges its parsed items.
 * GetVideoData, GetGamesData or GetLocalVideoData then reports the item count to action and to a
 * NotificationCenter event, and closes the loading window the request opened. Local and private
 * videos are built synchronously from UIDataFactory and a folder scan, and the UI reads items back
 * through the id getters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class NewWorldModel : MonoBehaviour 
{
	/// <summary>
	/// Id of the entry that SortVideo puts first in the download video list to stand for the
	/// private video folder; file sizes used as ids are never negative, so it cannot clash with a
	/// scanned file.
	/// </summary>
	public readonly static long PersonEnterId = -1;

	public delegate void PageWithLogic( int pageAllCount );
	
	public int                page = 1;
	public int                game_page = 1;
	public int                localvideo_page = 1;
	private int               pageCount = 10;

	private string            LocalPersonalPath;
	private long              mCurrentDetailID;

	/// <summary>
	/// Range last requested; RequestDownloadVideo and RequestPersonVideo share video_Start and
	/// video_end, so the later call's range is the one sent back in ShowDataCount.
	/// </summary>
	private int               video_Start;
	private int               video_end;
	private int               game_Start;
	private int               game_end;
	private int               localvideo_Start;
	private int               localvideo_end;

	Dictionary<long, DownloadInfo> mAllDownloadVideo = new Dictionary<long, DownloadInfo> ();
	Dictionary<long, DownloadInfo> mAllDownloadGame = new Dictionary<long, DownloadInfo> ();
	Dictionary<long, DownloadInfo> mAllLocalVideo = new Dictionary<long, DownloadInfo> ();
	Dictionary<long, DownloadInfo> mAllPersonalVideo = new Dictionary<long, DownloadInfo> ();
	Dictionary<long, AppInfo> mAllDetailInfo = new Dictionary<long, AppInfo>();

	public UnityEngine.EventSystems.EventSystem mCurrentEventSystem;
	/// <summary>
	/// Called with the item count each time a list finishes loading, before the matching event is
	/// sent.
	/// </summary>
	public PageWithLogic   action;


	void Awake( ){
		// The handler is removed again in OnDestroy, so no finished-download event reaches this
		// object after it is destroyed.
		NotificationCenter.Instance.AddEventHandler( EventEnums.DownloadFinished,  ReceiveDownloadFinished);
		if (KOFMain.LocalPath != null) {
						// The private video folder is derived by replacing "tordezo" in the local
						// path, and it is created at startup if absent.
						LocalPersonalPath = KOFMain.LocalPath.Replace ("tordezo", "私人全景视频");
			if( !string.IsNullOrEmpty( LocalPersonalPath )){
				DirectoryInfo fileInfo = new DirectoryInfo (LocalPersonalPath);
				if( !fileInfo.Exists ){
					fileInfo.Create();
				}
			}
				}
	}

	void OnDestroy(){
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.DownloadFinished,  ReceiveDownloadFinished);
	}

	public void RequestDownloadVideo( int start, int end ){
		// The loading window opened here is closed by GetVideoData, by the empty-data path of
		// ReceiveDownloadVideo, or at once when no plugin is present.
		KOFWindowManage.Instance.OpenLoading (UIPathEnum.Loading, Localization.Get ("LoadingText"), null);
		video_Start = start;
		video_end = end;
		if (KOFMain.LocalDataManagerPlugin != null) {
			// The plugin answers by invoking ReceiveDownloadVideo on the GameObject with this
			// name.
			KOFMain.LocalDataManagerPlugin.Call ("getVideo", new object[]{ this.name, "ReceiveDownloadVideo" });
		} else {
			KOFWindowManage.Instance.CloseWindow (UIPathEnum.Loading);
		}
	}

	public void RequestLocalVideo( int start, int end ){
		localvideo_Start = start;
		localvideo_end = end;
		List<UIData2dVideoList.VideoInfo> list = UIDataFactory.Instance.GetData (UIDataFactory.UIDataType.Type2dVideo);
		mAllLocalVideo.Clear ();
		if (list != null) {
			for(int i=0; i<list.Count; i++){
				UIData2dVideoList.VideoInfo info = list[i];
				// Local videos are keyed by their list index, refilled from the current list on
				// each request.
				if( !  mAllLocalVideo.ContainsKey( i ) ){
					DownloadInfo downInfo = new DownloadInfo();
					downInfo.mTitle = info.title;
					downInfo.mId = i;
					downInfo.mStatus = 5;
					downInfo.mAddress = info.filePath;
					downInfo.mApkType = GlobalDefine.TYPE_VIDEO;
					downInfo.mDeleted = true;
					
					downInfo.mIconUrl = UIDataFactory.Instance.CreateThumb (info.filePath, downInfo.mTitle);
					
					mAllLocalVideo.Add( i, downInfo );
				}
			}
		}

		GetLocalVideoData (mAllLocalVideo.Count);
	}

	public void RequestDownloadGame( int start, int end ){
		KOFWindowManage.Instance.OpenLoading (UIPathEnum.Loading, Localization.Get ("LoadingText"), null);
		game_Start = start;
		game_end = end;
		if ( KOFMain.LocalDataManagerPlugin != null) { 
			KOFMain.LocalDataManagerPlugin.Call("getGame", new object[] { this.name, "ReceiveDownloadGame" });
		} else {
			KOFWindowManage.Instance.CloseWindow (UIPathEnum.Loading);
		}
	}

	public void RequestPersonVideo( int  start, int end ){
		video_Start = start;
		video_end = end;
		// Runs synchronously and opens no loading window, so the count is ready for action and the
		// event at once.
		SearchPersonVideoFloder (LocalPersonalPath);
		if (action != null) {
			action( mAllPersonalVideo.Count );
		}

		NotificationCenter.Instance.NotifyEvent ( EventEnums.ReceivePersonVideo, new ShowDataCount(video_Start, video_end, mAllPersonalVideo.Count ), false ); 
	}

	public void RequestDetailInfo( long id ){
		if (KOFMain.NetDataManagerPlugin != null) {
						// The id is kept because ReceiveDetailInfo gets only the payload and needs
						// the id to cache and announce the result.
						mCurrentDetailID = id;
						KOFMain.NetDataManagerPlugin.Call ("requestDetail", new object[]{ id, this.name, "ReceiveDetailInfo" });
				}

		if (mCurrentEventSystem != null) {
			// Input stays off while the request is pending; in this class only the error branch of
			// ReceiveDetailInfo turns it back on.
			mCurrentEventSystem.enabled = false;
		}
	} 

	public void RequestClickButton( long id, bool isDetail = true ){
		if (KOFMain.StoreDownloadPlugin != null) {
						DownloadInfo downinfo = GetDownloadInfoByID (id);
						if (downinfo != null) {
			// The serialized item is sent with a source tag that tells a feed click from a
			// detail-page click; answers come back through ReceiveDownloadInfo.
			if( !  isDetail )
								KOFMain.StoreDownloadPlugin.Call ("command", new object[]{ SimpleJson.SimpleJson.SerializeObject (downinfo), "新世界_feed", this.name, "ReceiveDownloadInfo" });
			else 
								KOFMain.StoreDownloadPlugin.Call ("command", new object[]{ SimpleJson.SimpleJson.SerializeObject (downinfo), "新世界_detail", this.name, "ReceiveDownloadInfo" });						
						}
			NotificationCenter.Instance.SendDownloadInfoToServer(downinfo, "下载");
				}
	}

	void SearchPersonVideoFloder( string path ){
		if (string.IsNullOrEmpty (path))
						return;
		DirectoryInfo fileInfo = new DirectoryInfo (path);
		if( !fileInfo.Exists ){
			fileInfo.Create();
		}
		FileInfo[] fileInfos = fileInfo.GetFiles ();
		if (fileInfos == null) {
						return;		
				}
		mAllPersonalVideo.Clear ();
		for (int i = 0; i<fileInfos.Length; i++) {
						DownloadInfo downInfo = new DownloadInfo();
						downInfo.mTitle = fileInfos [i].Name;
						// The file size is the id, so two files of equal size collapse into one
						// entry: with two 10 MB files a.mp4 and b.mp4, only whichever GetFiles
						// lists first is kept.
						downInfo.mId = fileInfos [i].Length;
						downInfo.mAddress = fileInfos [i].FullName;
						downInfo.mApkType = GlobalDefine.TYPE_VIDEO;
						downInfo.mStatus = 5;
						downInfo.mDeleted = true;

			// The list is refilled from the folder on each search, so deleted files drop out.
			if( ! mAllPersonalVideo.ContainsKey( downInfo.mId  ) ){
				mAllPersonalVideo.Add( downInfo.mId, downInfo );
			}
		}
	}

	void SearchVideoFloder( string path ){
		DirectoryInfo fileInfo = new DirectoryInfo (path);
		if( !fileInfo.Exists ){
			fileInfo.Create();
		}
		FileInfo[] fileInfos = fileInfo.GetFiles ();
		if (fileInfos == null) {
						return;		
				}
		// Unlike the private scan, the dictionary is not cleared first, so files merge with the
		// plugin's entries and a file whose size equals an existing id is skipped.
		for (int i = 0; i<fileInfos.Length; i++) {
						DownloadInfo downInfo = new DownloadInfo();
						downInfo.mTitle = fileInfos [i].Name;
						downInfo.mId = fileInfos [i].Length;
						downInfo.mAddress = fileInfos [i].FullName;
						downInfo.mApkType = GlobalDefine.TYPE_VIDEO;
						downInfo.mStatus = 5;
			downInfo.mDeleted = true;

						if (!mAllDownloadVideo.ContainsKey (downInfo.mId)) {
								mAllDownloadVideo.Add (downInfo.mId, downInfo);
						}
				}
		// Sorting runs after every merge, so the rebuilt list starts with the private folder
		// entry.
		SortVideo ();
	}


	void SortVideo(){
		List< DownloadInfo > downListInfo = new List<DownloadInfo> ();
		// Snapshots the current items before the dictionary is cleared and refilled.
		long[] ids = GetAllDownloadVideoInfo ();
		if (ids != null) {
						for (int i = 0; i<ids.Length; i++) {
								DownloadInfo downInfo = new DownloadInfo ();
								downInfo = GetDownloadVideoInfoByID (ids [i]);
								downListInfo.Add (downInfo);
						}
				}
		// Items not marked deleted move ahead of deleted ones; List.Sort is not stable, so order
		// within each group can change.
		downListInfo.Sort (SortByDelete);	
		mAllDownloadVideo.Clear ();
		// The private folder entry is added right after Clear, so it is the first key inserted;
		// the sorted items follow in their new order.
		if( ! mAllDownloadVideo.ContainsKey( PersonEnterId  ) ){
			DownloadInfo downInfo = new DownloadInfo();
			downInfo.mTitle = "私人全景视频";
			downInfo.mId = PersonEnterId;
			downInfo.mAddress = string.Empty;
			downInfo.mApkType = GlobalDefine.TYPE_VIDEO;
			downInfo.mStatus = 5;
			mAllDownloadVideo.Add( PersonEnterId, downInfo );
		}
		for (int i = 0; i<downListInfo.Count; i++) {
						DownloadInfo downInfo = downListInfo [i];
						if (!mAllDownloadVideo.ContainsKey (downInfo.mId)) {
								mAllDownloadVideo.Add (downInfo.mId, downInfo);
						}
				}
		downListInfo.Clear ();
		downListInfo = null;
	}

	/// <summary>
	/// Comparer for SortVideo: a deleted item compares greater than a kept one, so with left
	/// deleted and right kept it returns 1 and left sorts after right; two items in the same state
	/// compare equal.
	/// </summary>
	int SortByDelete( DownloadInfo left, DownloadInfo right ){
		if (left.mDeleted == true && right.mDeleted != true)
			return 1;
		else if (left.mDeleted == true && right.mDeleted == true)
			return 0;
		else if (left.mDeleted != true && right.mDeleted != true)
			return 0;
		else
			return -1;
	}

	/// <summary>
	/// Finishing step for download videos: count goes to action and into the event's ShowDataCount
	/// with the stored range, then the loading window closes.
	/// </summary>
	void GetVideoData( int count = 100 ){
		if (action != null) {
			action(count);
				}
		NotificationCenter.Instance.NotifyEvent (EventEnums.ReceiveDownloadVideo, new ShowDataCount(video_Start, video_end, count ), false);

		KOFWindowManage.Instance.CloseWindow (UIPathEnum.Loading);
	}

	void GetGamesData( int count = 100 ){
		if (action != null) {
			action(count);
				}
		NotificationCenter.Instance.NotifyEvent (EventEnums.ReceiveDownloadGame, new ShowDataCount(game_Start, game_end, count ), false);
		KOFWindowManage.Instance.CloseWindow (UIPathEnum.Loading);
	}

	void GetLocalVideoData( int count = 100 ){
		if (action != null) {
			action(count);
		}
		NotificationCenter.Instance.NotifyEvent (EventEnums.ReceiveLocalVideo, new ShowDataCount(localvideo_Start, localvideo_end, count ), false);
		KOFWindowManage.Instance.CloseWindow (UIPathEnum.Loading);
	}

	public void ReceiveDownloadVideo( string data ){

		// Empty data ends the request without the folder scan or any event.
		if (string.IsNullOrEmpty (data)) {
			KOFWindowManage.Instance.CloseWindow (UIPathEnum.Loading);
			return;
		}

		NetModelManager.JasonData jsonData = new NetModelManager.JasonData ();
		NetModelManager.Instance.ParseDownloadData (data, ref jsonData);
		if (jsonData.AllDonwnloadInfo != null) {
						DownloadInfo downloadInfo = null;
						for (int i = 0; i<jsonData.AllDonwnloadInfo.Length; i++) {
								downloadInfo = jsonData.AllDonwnloadInfo [i];

								// An id already present keeps its first entry and later answers
								// never overwrite it; the item's Clone is what gets stored.
								if (!mAllDownloadVideo.ContainsKey (downloadInfo.mId)) {
										mAllDownloadVideo.Add (downloadInfo.mId, downloadInfo.Clone ());
								}
						}

				}

		// The download folder is derived from the same "tordezo" replacement; files found there are
		// merged in and the whole list is then resorted.
		string downloadPath = KOFMain.LocalPath.Replace ("tordezo", "alrolia/download/comein");
		SearchVideoFloder (downloadPath);
		// The count includes the private folder entry: 3 parsed items plus 2 files of new sizes
		// give 6.
		GetVideoData (mAllDownloadVideo.Count);
	}

	public void ReceiveDownloadGame( string data ){
		if (string.IsNullOrEmpty (data)) {
			KOFWindowManage.Instance.CloseWindow (UIPathEnum.Loading);
			return;
		}
			
				NetModelManager.JasonData jsonData = new NetModelManager.JasonData ();
				NetModelManager.Instance.ParseDownloadData (data, ref jsonData);
				if (jsonData.AllDonwnloadInfo != null) {
						DownloadInfo downloadInfo = null;
						for (int i = 0; i<jsonData.AllDonwnloadInfo.Length; i++) {
								downloadInfo = jsonData.AllDonwnloadInfo [i];

								if (!mAllDownloadGame.ContainsKey (downloadInfo.mId)) {
										mAllDownloadGame.Add (downloadInfo.mId, downloadInfo.Clone ());
								}
						}
				}
				// Games get no folder scan or sorting, so the count is just the merged parsed
				// items.
				GetGamesData (mAllDownloadGame.Count);
	}

	public void ReceiveDownloadInfo( string data ){
		NotificationCenter.Instance.NotifyEvent (EventEnums.ButtonStateChange, new ButtonState (data), false);
	}

	public void ReceiveDetailInfo( string data ){
		if (mAllDetailInfo == null)
			return;

		// An id already cached is announced again without parsing the new data.
		if (mAllDetailInfo.ContainsKey (mCurrentDetailID)) {
						if (mCurrentEventSystem != null) {
								mCurrentEventSystem.enabled = false;
						}
				
						NotificationCenter.Instance.NotifyEvent (EventEnums.ReceiveDetailInfo, new DetailInfoArgs (mCurrentDetailID), false);

						return;
		}
		if (string.IsNullOrEmpty (data))
			return;
		// The first character is read as a status digit and the payload starts at index 2,
		// skipping index 1; for a reply starting with 0, state0 is 0 and str is everything from
		// index 2 on. A non-digit first character leaves state0 at 0.
		string tempState0 = data.Substring (0, 1);
		int state0 = 0;
		int.TryParse (tempState0, out state0);
		string str = data.Substring (2, data.Length - 2);
		if (!string.IsNullOrEmpty (str) && state0 == 0 ) {
			// The body sits two levels deep: the top object's appInfoResponse value is parsed
			// again as an object, and its body value becomes the AppInfo cached under
			// mCurrentDetailID.
			SimpleJson.JsonObject json =  SimpleJson.SimpleJson.DeserializeObject( str ) as SimpleJson.JsonObject;
			if( json != null ){
				if( json.ContainsKey("appInfoResponse") ){
					str =  json["appInfoResponse"].ToString();
					json =  SimpleJson.SimpleJson.DeserializeObject( str ) as SimpleJson.JsonObject;
					if( json != null ){
						if( json.ContainsKey("body") ){
							str = json["body"].ToString();

							AppInfo appInfo =  SimpleJson.SimpleJson.DeserializeObject<AppInfo>(str);

							if( appInfo != null){
								mAllDetailInfo.Add( mCurrentDetailID, appInfo );
							}
						}
					}
				}
			}

			if (mCurrentEventSystem != null) {
				mCurrentEventSystem.enabled = false;
			}
			// The event fires even when a step above found nothing, so GetDetailInfoByID may
			// return null for the announced id.
			NotificationCenter.Instance.NotifyEvent (EventEnums.ReceiveDetailInfo, new DetailInfoArgs (mCurrentDetailID), false);
		} else {
			if (mCurrentEventSystem != null) {
				mCurrentEventSystem.enabled = true;
			}
			// A non-zero status or an empty payload shows the payload text itself as the message.
			KOFWindowManage.Instance.OpenMessageBox (UIPathEnum.MessageBox, str, null);
			return;
		}
	}

	public long[] GetAllDownloadVideoInfo(){
		if (mAllDownloadVideo == null) {
						return null;		
				}

		// Keys are copied into a new array, so callers get a snapshot that later merges or
		// SortVideo do not change.
		long[] info = new long[ mAllDownloadVideo.Keys.Count ];
		mAllDownloadVideo.Keys.CopyTo (info, 0);
		return info;
	}

	public DownloadInfo GetDownloadVideoInfoByID( long id ){
		if (mAllDownloadVideo == null) {
						return null;		
				}

		if (mAllDownloadVideo.ContainsKey (id)) {
						return mAllDownloadVideo [id];
				}

		return null;
	}

	public long[] GetAllDownloadGameInfo(){
		if (mAllDownloadGame == null) {
						return null;				
				}

		long[] info = new long[ mAllDownloadGame.Keys.Count ];
		mAllDownloadGame.Keys.CopyTo (info, 0);
		return info;
	}

	public DownloadInfo GetDownloadGameInfoByID( long id ){
		if (mAllDownloadGame == null) {
						return null;		
				}

		if (mAllDownloadGame.ContainsKey (id)) {
						return mAllDownloadGame [id];
				}
		
		return null;
	}

	/// <summary>
	/// Looks in download videos, then games, then private videos, and returns the first hit; local
	/// videos are not searched, and a private file whose size equals a video id resolves to the
	/// video.
	/// </summary>
	public DownloadInfo GetDownloadInfoByID( long id ){
		DownloadInfo info = GetDownloadVideoInfoByID (id);
		if (info != null) {
						return info;		
				}

		info = GetDownloadGameInfoByID (id);
		if (info != null) {
			return info;		
		}

		info = GetPersonalVideoInfoByID (id);
		if (info != null) {
			return info;		
		}
		return null;
	}

	public long[] GetAllLocalVideoInfo(){
		if (mAllLocalVideo == null) {
						return null;				
				}
		
		long[] info = new long[ mAllLocalVideo.Keys.Count ];
		mAllLocalVideo.Keys.CopyTo (info, 0);
		return info;
	}
	
	public DownloadInfo GetLocalVideoInfoByID( long id ){
		if (mAllLocalVideo == null) {
						return null;		
				}
		
		if (mAllLocalVideo.ContainsKey (id)) {
						return mAllLocalVideo [id];
				}
		
		return null;
	}

	public long[] GetAllPersonalVideoInfo(){
		if (mAllPersonalVideo == null) {
						return null;				
				}
		
		long[] info = new long[ mAllPersonalVideo.Keys.Count ];
		mAllPersonalVideo.Keys.CopyTo (info, 0);
		return info;
	}

	public int GetAllPersonalVideoInfoNums( ){
		if (mAllPersonalVideo == null) {
			return 0;		
		}
		
		return mAllPersonalVideo.Count;
	}

	public DownloadInfo GetPersonalVideoInfoByID( long id ){
		if (mAllPersonalVideo == null) {
						return null;		
				}
		
		if (mAllPersonalVideo.ContainsKey (id)) {
						return mAllPersonalVideo [id];
				}
		return null;
	}

	public DownloadInfo GetLocalVideoInfoByTitle( string iconUrl ){
		if (mAllLocalVideo == null || string.IsNullOrEmpty (iconUrl) )
			return null;
		
		long[] ids = GetAllLocalVideoInfo ();
		if (ids == null)
			return null;

		for (int i=0; i<ids.Length; i++) {
			DownloadInfo info = GetLocalVideoInfoByID (ids[i]);
			if( info == null )
						continue;
			// Compares against mIconUrl, the thumbnail path set in RequestLocalVideo, not against
			// mTitle.
			if (info.mIconUrl.CompareTo (iconUrl) == 0) {
				return info;		
			}
		}
		return null;
	}

	public AppInfo GetDetailInfoByID( long id ){
		if (mAllDetailInfo == null) {
						return null;		
				}
				
				if (mAllDetailInfo.ContainsKey (id)) {
						return mAllDetailInfo [id];
				}
		return null;
	}

	void ReceiveDownloadFinished( object obj,System.EventArgs args ){
		if (this == null && args == null) {
						return;		
				}
		ButtonState buttonInfo = args as ButtonState;
		if (buttonInfo == null) {
						return;		
				}

		// Uses the same lookup order as GetDownloadInfoByID, so only the first matching catalog
		// entry is set to status 5, the value scanned and local entries start with.
		DownloadInfo info = GetDownloadInfoByID( buttonInfo.mID );
		if (info != null) {
			info.mStatus = 5;		
		}

	}




}
