/***********************************************
 * 全局打开任务
 **********************************************/
using System.Collections.Generic;

/// <summary>
/// Keeps pending window-open requests in a queue that holds at most one task. AddOpenTask drops any
/// new task while one is waiting, and GetTask hands out the waiting task or returns null.
/// </summary>
public class UIOpenTask
{
    public class UITask
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath;

        /// <summary>
        /// 用于接收Plugin下载返回的 id 否则传入-1
        /// </summary>
        public long ID;

        /// <summary>
        /// 标题 默认为文件名
        /// </summary>
        public string Title;

        public UITask(string filePath, long id = -1, string title = null)
        {
            FilePath = filePath;
            ID = id;
            // Title defaults to the file name without its extension, so "Video/clip.mp4" gives
            // "clip". With a null path, as FullSceneTask passes, Title stays null.
            Title = title ?? System.IO.Path.GetFileNameWithoutExtension(filePath);
        }
    }

    /// <summary>
    /// 全屏场景任务: 要重新打开的页签类型、分类与页码
    /// </summary>
    public class FullSceneTask : UITask
    {
        public int openType;
        public string openCategory;
        public int openPage;

        /// <summary>
        /// Carries no file, so FilePath is null and ID is -1.
        /// </summary>
        public FullSceneTask(int type, string category, int page) : base(null)
        {
            openType = type;
            openCategory = category;
            openPage = page;
        }
    }

    private static UIOpenTask mInstance;
    public static UIOpenTask Instance
    {
        get
        {
            if (mInstance == null)
            {
                // The instance is fetched once from Singleton<UIOpenTask> and then cached.
                mInstance = Singleton<UIOpenTask>.Instance;
            }
            return mInstance;
        }
    }
    private Queue<UITask> mOpenTask = new Queue<UITask>();
    public UIOpenTask()
    {
    }

    /// <summary>
    /// 添加UI Task
    /// </summary>
    public void AddOpenTask(UITask task)
    {
        // Example: calling AddOpenTask(A) and then AddOpenTask(B) before any GetTask keeps A and
        // discards B.
        if (mOpenTask.Count == 0)
        {
            mOpenTask.Enqueue(task);
        }
    }

    /// <summary>
    /// 获取UI Task
    /// </summary>
    public UITask GetTask()
    {
        if (mOpenTask.Count == 0)
        {
            return null;
        }

        return mOpenTask.Dequeue();
    }
}
