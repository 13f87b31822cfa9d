using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Work off the main thread (RunAsync), and actions queued back to it (QueueOnMainThread), run
/// on the next frame by the Loom object that Initialize makes on the main thread.
/// </summary>
public class Loom : MonoBehaviour
{
    private static Loom mCurrent;

    private static List<Action> mActions = new List<Action>();

    public static void Initialize()
    {
        if (mCurrent == null)
        {
            GameObject go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            mCurrent = go.AddComponent<Loom>();
        }
    }

    public static void RunAsync(Action action)
    {
        ThreadPool.QueueUserWorkItem(state =>
        {
            // As on the engine's threads, a failure is logged and ends only this work.
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (mActions)
        {
            mActions.Add(action);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (mActions)
        {
            actions = mActions.ToArray();
            mActions.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
