/*
 * Plays, mutes and sets the volume of a fixed set of audio sources through global events.
 * listSoundName and listSoundAudio are parallel lists, so a name's index picks its source. Mute
 * starts from saved settings and then follows mute events. Volume events apply to every source.
 */
using System.Collections.Generic;
using UnityEngine;

public class Speaker : MonoBehaviour
{
    public List<string> listSoundName;
    public List<AudioSource> listSoundAudio;

    // Start is called before the first frame update
    void Start()
    {
        IsMuteSound(PlayerSave.Ins.GetIsMuteSound());
        
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnChangeSoundVolume.ToString(), OnChangeSoundVolume, gameObject);
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.IsMuteSound.ToString(), IsMuteSound, gameObject);
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnPlaySound.ToString(), OnPlaySound, gameObject);
    }

    private void OnPlaySound(object obj)
    {
        // The payload holds the root transform first and the sound name second.
        var data = obj as object[];

        var objRootTF = data[0] as Transform;
        // The sound plays only when Utils.IsParent holds for this speaker and the given root.
        if (Utils.IsParent(transform, objRootTF))
        {
            var soundName = data[1] as string;
            
            var soundIdx = listSoundName.IndexOf(soundName);
            // Names that are not in the list are ignored.
            if (soundIdx == -1)
            {
                return;
            }

            listSoundAudio[soundIdx].Play();
        }
    }

    void IsMuteSound(object obj)
    {
        // The mute and volume handlers cast their payloads directly, so they expect a boxed bool
        // and a boxed float.
        var isMute = (bool)obj;
        foreach (var audioSource in listSoundAudio)
        {
            audioSource.mute = isMute;
        }
    }
    
    void OnChangeSoundVolume(object obj)
    {
        var volume = (float)obj;
        foreach (var audioSource in listSoundAudio)
        {
            audioSource.volume = volume;
        }
    }
}
