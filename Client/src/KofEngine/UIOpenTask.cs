/*
 * Defers opening one video. AddOpenTask stores a single pending UITask. Update waits ten calls,
 * then hands the task's title and address to the scene manager, starts playback through the video
 * plugin, marks the item read, reports a play event, writes an open log and clears the task.
 */
using UnityEngine;

namespace KofEngine
{
	public class UIOpenTask : KOFSingleton<UIOpenTask>
	{

		public class UITask
		{
			public UITask(string address, long id, string title)
			{
				mTitle = title;
				mAddress = address;
				mId = id;
			}

			public string mTitle;
			public string mAddress;
			public long mId;
		};


		#region 监听写入视频日志文件
		/// <summary>
		/// Last open id.
		/// </summary>
		long lastOpenId = -1;
		/// <summary>
		/// The video hasplayed time.
		/// </summary>
		float m_VideoHasplayedTime = 0;
		#endregion




		public void AddOpenTask(UITask task)
		{
			// Replaces any pending task without resetting delaytime, so the new task runs when the
			// existing count reaches ten.
			m_Task = task;
		}


		UITask m_Task;

		int delaytime = 0;

		// Update is called once per frame
		void Update () {

		m_VideoHasplayedTime += Time.deltaTime;

			if(m_Task != null)
			{
				// While a task is pending, calls one to ten raise delaytime to 10 and return. The
				// eleventh call opens the task and resets the count to 0.
				if(delaytime<10)
				{
					delaytime++;
					return;
				}
				delaytime = 0;

				KOFSceneManage.Instance.SetTitleName(m_Task.mTitle);
				KOFSceneManage.Instance.SetObjToture(m_Task.mAddress);
					KOFMain.VideoViewController.Call("playVideo");

					if(!KOFMain.PreferencePlugin.Call<bool>("GetIsRead",m_Task.mId))
					{
						KOFMain.PreferencePlugin.Call("SaveReadedName",m_Task.mId);
					}
					NotificationCenter.Instance.SendDownloadInfoToServer(new DownloadInfo(m_Task.mId), "播放");
					if(KOFMain.StoreDownloadPlugin != null)
						{
							KOFMain.StoreDownloadPlugin.Call("LauncherSaveOpenLog",m_Task.mId,"下载视频列表");
						}
				
				m_Task = null;
			}
		}
	}
}
