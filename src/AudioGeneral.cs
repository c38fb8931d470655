/*
 * Plays UI hover and click sounds, chosen at random or by index, through one AudioSource on the
 * AudioManager object, and fetches each clip by name from AudioManager. It also keeps static
 * lengths keyed by clip names, plus two static holding flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AudioGeneral : MonoBehaviour
{
    /// <summary>
    /// Each key is a clip name that AudioManager loads, so the same string works here and in
    /// GetAudioClip.
    /// </summary>
    public static Dictionary<string, int> lengthSounds = new Dictionary<string, int>()
    {
    {"PreFaseConcluida", 2000},
    {"PreFaseFalha", 2000},
    {"FaseConcluida", 3500},
    {"FaseFalha", 3500},
    {"CompraMoedas", 1377}};

    public static bool holdingItem = false;
    public static bool holdingWeight = false;

    public static void Static_PopUpSound(){
        
    }

    public static int Static_RandomHover(){
        // With int arguments, Range excludes the maximum, so type is 0, 1 or 2. It is returned so
        // the caller knows which hover sound played.
        int type = UnityEngine.Random.Range(0, 3);
        Static_Hover(type);
        return type;
    }

    public static void Static_RandomClick(){
        Static_Click(UnityEngine.Random.Range(0, 3));
    }

    // type 0-2 plays Hover_1..Hover_3, as UISound_Bt maps its soundNumber.
    public static void Static_Hover(int type){
        Source().PlayOneShot(AudioManager.GetAudioClip("Hover_" + (type + 1)));
    }

    public static void Static_Click(int type){
        Source().PlayOneShot(AudioManager.GetAudioClip("ClickIda_" + (type + 1)));
    }

    // The AudioSource on the AudioManager's object, added the first time it is needed.
    private static AudioSource Source(){
        var source = AudioManager.Instance.GetComponent<AudioSource>();
        if (source == null)
            source = AudioManager.Instance.gameObject.AddComponent<AudioSource>();
        return source;
    }
}
