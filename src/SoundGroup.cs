/*
 * Plays one named sound out of a group for its master. In Start, each entry's comma-separated
 * refName is split into refNames. A play request stops every entry that does not match, plays the
 * first match, and, when that entry returns to the previous state and a default entry exists,
 * plays the default once it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using System.Linq;
using Debug = UnityEngine.Debug;
using Newtonsoft.Json.Linq;
using System;

public class SoundGroup : MonoBehaviour
{
    public Transform masterTF;

    public List<SoundPlayBack> listSound;

    private SoundPlayBack defaultSound;

    // Start is called before the first frame update
    void Start()
    {
        foreach (var sound in listSound)
        {
            // For example, "walk,run" becomes ["walk","run"]. Spaces are kept, so "walk, run"
            // gives " run".
            sound.refNames = new List<string>(sound.refName.Split(','));
        }

        // The default is the first flagged entry, or null if none is flagged.
        defaultSound = listSound.Find(sound => sound.isDefaultState);
        Req.Ins.RegisterNotify(masterTF.gameObject, ZMCConst.GameEvent.OnPlaySound.ToString(), OnPlaySound);
    }

    object OnPlaySound(object[] data)
    {
        string refNameToPlay;
        Parser.GetPlaySound(data, out refNameToPlay);

        PlaySound(refNameToPlay);   
        return null;
    }

    void PlaySound(string refNameToPlay)
    {
       SoundPlayBack soundPlayBack = null;
        foreach (var sound in listSound)
        {
            // Matching entries after the first are neither stopped nor played.
            if (!sound.IsRefName(refNameToPlay))
            {
                sound.soundFx.Stop();
                continue;
            }

            if (soundPlayBack == null)
            {
                soundPlayBack = sound;
            } 
        }

        if (soundPlayBack != null)
        {
            soundPlayBack.soundFx.Play();
            if (defaultSound != null && soundPlayBack.isReturnToPrevState)
            {
                // The default sound is queued only for entries that return to the previous state.
                soundPlayBack.soundFx.SetOnEnd(() =>
                {
                    defaultSound.soundFx.Play();
                });
            }
        }
    }
    
    [System.Serializable]
    public class SoundPlayBack
    {
        public SoundFx soundFx;
        public bool isDefaultState;
        public string refName;
        [HideInInspector]
        public List<string> refNames;
        public bool isReturnToPrevState = true;

        public bool IsRefName(string refName)
        {
            return refNames.Contains(refName);
        }
    }
}
