/*
 * Plays music that survives scene loads, picking a random track from the first six AudioSources
 * and queuing the next when it ends.
 */
using System;
using LitJson;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class musicManager : MonoBehaviour
{
    private GameData gD;
    bool playMusic;
    AudioSource[] music = new AudioSource[7];
    /// <summary>
    /// 99 means no track yet, so ToggleMusic skips Stop and the first pick may be any of 0-5.
    /// </summary>
    int current = 99;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        AudioSource[] aSources = GetComponents<AudioSource>();
        music[0] = aSources[0];
        music[1] = aSources[1];
        music[2] = aSources[2];
        music[3] = aSources[3];
        music[4] = aSources[4];
        music[5] = aSources[5];

        gD = new GameData(Application.persistentDataPath + "/gD.json");
        if (gD.getMusic() == true)
        {
            RandomTrack();
        }
    }

    public void ToggleMusic(bool state)
    {
        if (state == true)
        {
            ToggleMusic(false);
            RandomTrack();
        }
        else
        {
            CancelInvoke();
            if (current < music.Length) { music[current].Stop(); }
        }
    }

    void RandomTrack()
    {
        int r = current;
        while (r == current)
        {
            // The int upper bound is exclusive, giving 0-5; the loop avoids repeating the current
            // track.
            r = UnityEngine.Random.Range(0, 6);
        }
        current = r;
        music[current].Play();
        // The next pick runs one second after this clip ends; CancelInvoke in ToggleMusic stops
        // the chain.
        Invoke("RandomTrack", music[current].clip.length + 1);
    }
}
