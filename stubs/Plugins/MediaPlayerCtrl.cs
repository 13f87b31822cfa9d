// Stand-in for the MediaPlayerCtrl video-player plug-in component: its state and clock, no decoding.
//
// Load takes "file://PATH", a plain PATH or an http(s):// address (a stream, taken as it is). A missing file sets
// ERROR. The duration comes from the file: a file of at most 32 bytes whose text is a whole number gives the
// duration in milliseconds (write "90000" for a 90-second film); any other file counts its size in bytes as
// milliseconds, at most two hours. A stream has no known duration (0) and plays until it is stopped.
// Start announces the player to the project (MediaPlayerCtrlReady, see Start).
// A loaded film starts playing on the next frame, as the plug-in does when it plays on load; while it plays, each
// Update advances the position by Time.deltaTime, and reaching the duration sets END and calls OnEnd.
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

    public delegate void VideoEnd();

    const int MaxDuration = 2 * 60 * 60 * 1000;

    /// <summary>The objects whose renderer shows the film's texture once it is loaded.</summary>
    public GameObject[] m_TargetMaterial = new GameObject[0];
    public string title;
    public VideoEnd OnEnd;

    MEDIAPLAYER_STATE mState = MEDIAPLAYER_STATE.NOT_READY;
    int mDuration;
    double mPosition;

    public void Load(string path)
    {
        UnLoad();
        if (string.IsNullOrEmpty(path))
        {
            mState = MEDIAPLAYER_STATE.ERROR;
            return;
        }
        string file = path.StartsWith("file://") ? path.Substring("file://".Length) : path;
        if (path.StartsWith("http://") || path.StartsWith("https://"))
        {
            mDuration = 0;
        }
        else if (File.Exists(file))
        {
            mDuration = ReadDuration(file);
        }
        else
        {
            Debug.LogWarning("MediaPlayerCtrl: no video file " + path);
            mState = MEDIAPLAYER_STATE.ERROR;
            return;
        }
        mState = MEDIAPLAYER_STATE.READY;
        var texture = new Texture2D(1, 1) { name = Path.GetFileName(file) };
        foreach (GameObject target in m_TargetMaterial)
        {
            Renderer renderer = target != null ? target.GetComponent<Renderer>() : null;
            if (renderer != null) renderer.material.mainTexture = texture;
        }
    }

    static int ReadDuration(string file)
    {
        long size = new FileInfo(file).Length;
        int ms;
        if (size <= 32 && int.TryParse(File.ReadAllText(file).Trim(), out ms) && ms >= 0) return ms;
        return (int)System.Math.Min(size, MaxDuration);
    }

    public void UnLoad()
    {
        mState = MEDIAPLAYER_STATE.NOT_READY;
        mDuration = 0;
        mPosition = 0;
    }

    bool Loaded
    {
        get { return mState != MEDIAPLAYER_STATE.NOT_READY && mState != MEDIAPLAYER_STATE.ERROR; }
    }

    /// <summary>Plays from the current position; after the end or a Stop it plays from the start.</summary>
    public void Play()
    {
        if (!Loaded) return;
        if (mState == MEDIAPLAYER_STATE.END || mState == MEDIAPLAYER_STATE.STOPPED) mPosition = 0;
        mState = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause()
    {
        if (mState == MEDIAPLAYER_STATE.PLAYING) mState = MEDIAPLAYER_STATE.PAUSED;
    }

    /// <summary>Goes on playing after a Pause.</summary>
    public void RePlay()
    {
        if (mState == MEDIAPLAYER_STATE.PAUSED) mState = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Stop()
    {
        if (!Loaded) return;
        mState = MEDIAPLAYER_STATE.STOPPED;
        mPosition = 0;
    }

    /// <summary>Moves to a position in milliseconds, kept within the film.</summary>
    public void SeekTo(int position)
    {
        if (!Loaded) return;
        mPosition = mDuration > 0 ? Mathf.Clamp(position, 0, mDuration) : System.Math.Max(position, 0);
    }

    public int GetSeekPosition() { return (int)System.Math.Round(mPosition); }

    public int GetDuration() { return mDuration; }

    public MEDIAPLAYER_STATE GetCurrentState() { return mState; }

    /// <summary>
    /// The project's build of the plug-in tells the project's NotificationCenter that the player is ready
    /// (EventEnums.MediaPlayerCtrlReady) when it starts; the stand-in, built without the project, finds it by name.
    /// </summary>
    void Start()
    {
        foreach (System.Reflection.Assembly a in System.AppDomain.CurrentDomain.GetAssemblies())
        {
            System.Type center = a.GetType("NotificationCenter");
            if (center == null) continue;
            object instance = center.BaseType.GetProperty("Instance").GetValue(null);
            center.GetMethod("NotifyEvent", new[] { typeof(string), typeof(System.EventArgs), typeof(bool) })
                .Invoke(instance, new object[] { "MediaPlayerCtrlReady", null, false });
            return;
        }
    }

    void Update()
    {
        if (mState == MEDIAPLAYER_STATE.READY)
        {
            mState = MEDIAPLAYER_STATE.PLAYING;
            return;
        }
        if (mState != MEDIAPLAYER_STATE.PLAYING) return;
        mPosition += Time.deltaTime * 1000.0;
        if (mDuration > 0 && mPosition >= mDuration)
        {
            mPosition = mDuration;
            mState = MEDIAPLAYER_STATE.END;
            if (OnEnd != null) OnEnd();
        }
    }
}
