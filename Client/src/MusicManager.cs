/*
 * Plays named audio clips from the Resources "Music/" folder and caches the loaded clips in an
 * ObjectPool. Each Play adds a new AudioSource component to this GameObject and records it under
 * the clip name in m_playing_hash. A DestroyAudio coroutine removes and destroys the source once
 * it stops playing. The pool's CanRemove hook refuses to evict a clip while its name is in
 * m_playing_hash, and eviction unloads the asset. Init must run before any other call, because the
 * pool and the hash are created there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicManager : UnitySingleton<MusicManager>
{
    static string music_source_path = "Music/";

    static ObjectPool<string, AudioClip> m_music_pool;

    static MusicManager music_manager;

    /// <summary>
    /// Names in this list are treated as background music and follow m_music_switch; every other
    /// name follows m_sound_switch.
    /// </summary>
    static List<string> m_scene_music_array = new List<string>(); //which music belongs to scene?
    static bool m_music_switch = true; // 背景音乐	
    static bool m_sound_switch = true; // 游戏音效
    static Dictionary<string, List<AudioSource>> m_playing_hash; // music name to audio source

    #region init

    public void Init()
    {
        m_music_pool = new ObjectPool<string, AudioClip>(10);
        m_music_pool.HandleRemove = UnloadMusic;
        m_music_pool.CanRemove = CheckCanRemove;

        m_playing_hash = new Dictionary<string,List<AudioSource>>();
    }

    public void UnInit()
    {
        m_playing_hash.Clear();
    }
    #endregion

    public bool Play(string music, bool restart = false, float volume = 1, bool is_loop = false)
    {
        if (string.IsNullOrEmpty(music))
        {
            return false;
        }
      
        // If the name is already playing and restart is false, no second source is made. With
        // restart true, a new source plays alongside the existing ones rather than replacing them.
        if (m_playing_hash.ContainsKey(music) && !restart)
        {
            return true;
        }
        
        AudioClip audio = null;
        if (!m_music_pool.GetObject(music, ref audio))
        {
            audio = LoadMusic(music);
        }

        if (audio == null)
        {
            return false;
        }

        AudioSource source = this.transform.gameObject.AddComponent<AudioSource>();
        source.clip = audio;
        
        if (m_scene_music_array.Contains(music))
        {
            // A switched-off channel still plays at volume 0, so the name stays in m_playing_hash
            // and IsPlaying reports true until the clip ends.
            volume = m_music_switch ? volume : 0;

        }
        else
        {
            volume = m_sound_switch ? volume : 0;
        }
        source.loop = is_loop;
        source.volume = volume;
        source.Play();

        if (m_playing_hash.ContainsKey(music))
        {
            m_playing_hash[music].Add(source);
        }
        else
        {

            List<AudioSource> sources = new List<AudioSource>();
            sources.Add(source);
            m_playing_hash.Add(music, sources);
        }

        // A looping source keeps isPlaying true, so its cleanup waits until Stop destroys it or
        // SetLoop(false) lets it finish.
        StartCoroutine(DestroyAudio(music, source));

        return true;
    }

    public void Stop(string music)
    {
        if (string.IsNullOrEmpty(music))
        {
            return;
        }

        if (!m_playing_hash.ContainsKey(music))
        {
            return ;
        }

        List<AudioSource> sources = m_playing_hash[music];

        // Removing the entry before destroying the sources leaves the pending DestroyAudio
        // coroutines with destroyed sources, which compare equal to null, so they exit without
        // touching the hash.
        m_playing_hash.Remove(music);

        for (int i = 0; i < sources.Count; i++)
        {
            AudioSource source = sources[i];
            Destroy(source);
        }
    }

    public bool IsPlaying(string music)
    {
        if (string.IsNullOrEmpty(music))
        {
            return false;
        }

        // This reflects whether tracked sources exist, not AudioSource state; the entry goes away
        // when the last source is cleaned up or stopped.
        return m_playing_hash.ContainsKey(music);
    }

    public bool IsLoop(string music)
    {
        if (string.IsNullOrEmpty(music))
        {
            return false;
        }
        List<AudioSource> sources = m_playing_hash[music];
        for (int i = 0; i < sources.Count; i++)
        {
            AudioSource source = sources[i];
            if (source.loop)
            {
                return true;
            }
        }
        return false;
    }

    public void SetLoop(string music, bool flag)
    {
        if (string.IsNullOrEmpty(music))
        {
            return;
        }
        List<AudioSource> sources = m_playing_hash[music];
        for (int i = 0; i < sources.Count; i++)
        {
            AudioSource source = sources[i];
            source.loop = flag;
        }
    }

    #region private function
    bool CheckCanRemove(string music, AudioClip audio)
    {
        if (m_playing_hash.ContainsKey(music))
        {
            return false;
        }
        return true;
    }

    void UnloadMusic(string cur_music, AudioClip cur_audio)
    {
        Resources.UnloadAsset(cur_audio);
    }


    AudioClip LoadMusic(string cur_music)
    {
        // For example, "bgm" loads "Music/bgm". A missing asset is not pooled, and Play then
        // returns false.
        AudioClip cur_audio = Resources.Load(music_source_path + cur_music) as AudioClip;
        if (cur_audio != null)
        {
            m_music_pool.AddObject(cur_music, cur_audio);
        }

        return cur_audio;
    }

    IEnumerator DestroyAudio(string music, AudioSource source)
    {
        // The coroutine polls every 0.1 s. Unity's overloaded null check also catches a source
        // destroyed by Stop.
        while (source != null && source.isPlaying)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (source != null && source.clip != null 
            && source.clip.name != null)
        {
            // This looks up the name passed to Play, which may hold a folder part the clip's own
            // asset name lacks.
            if (m_playing_hash.ContainsKey(music))
            {
                List<AudioSource> source_list = m_playing_hash[music];
                source_list.Remove(source);

                if (source_list.Count == 0)
                {
                    m_playing_hash.Remove(music);
                }

                Destroy(source);
            }
        }
    }
    #endregion
}
