using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AudioGeneral : MonoBehaviour
{
    /// <summary>
    /// Keys match the clip keys registered in AudioManager.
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
        // The int Range excludes its max, so type is 0, 1 or 2.
        int type = UnityEngine.Random.Range(0, 3);
        Static_Hover(type);
        // Returned so the caller knows which variant played.
        return type;
    }

    public static void Static_RandomClick(){
        Static_Click(UnityEngine.Random.Range(0, 3));
    }
}
