/*
 * Loads named audio clips from Resources into a dictionary in Awake and hands them out through the
 * static GetAudioClip. The Instance getter and GetAudioClip both create a GameObject with this
 * component if none exists yet, and that object's Awake fills the dictionary. The string lists
 * group some of the dictionary keys. audioListenerVolume mirrors Unity's global
 * AudioListener.volume.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AudioManager loads and holds all audio clips of the scene.
/// To get a clip, call the static function GetAudioClip
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    public static AudioManager Instance{
        get{
            // Creating the object runs its Awake at once, which loads every clip and sets instance
            // itself, so the clips are ready before the getter returns.
            if (instance == null)
            {
                instance = new GameObject("AudioManager").AddComponent<AudioManager>();
            }
            return instance;
        }
        set => instance = value;
    }

    public Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
    public List<string> hoverSounds = new List<string>();
    public List<string> clickVoltaSounds = new List<string>();
    public List<string> clickIdaSounds = new List<string>();
    public List<string> cameloSounds = new List<string>();
    /// <summary>
    /// Starts at 0.5 but reaches AudioListener.volume only once the setter runs. Until then the
    /// getter reports 0.5, whatever the listener's real volume is.
    /// </summary>
    private static float _audioListenerVolume = 0.5f;
    public static float audioListenerVolume{
        get => _audioListenerVolume;
        set{
            _audioListenerVolume = value;
            AudioListener.volume = value;
        }
    }

    private void Awake() {
        PlaceAudios();
        // Set only after loading, so if any Add above throws, instance stays unset. A second
        // AudioManager waking later replaces the static reference with itself.
        instance = this;
    }

    private void PlaceAudios(){
        // The loop builds the key from i and the file suffix from "0"+i, so i = 2 gives key
        // Hover_2 and file sfx_ui_menu_hover_02. This suffix form only works for single-digit i.
        // Dictionary.Add throws on a repeated key.
        for (int i = 1; i < 4; i++)
        {
            // Resources.Load returns null for a missing path, so the key is still stored.
            // GetAudioClip then returns null for it without logging an error.
            audioClips.Add("Hover_"+i, Resources.Load<AudioClip>("Audios/SFX/sfx_ui_menu_hover_0"+i));
            Debug.Log(Resources.Load<AudioClip>("Audios/SFX/sfx_ui_menu_hover_0"+i).name);
            hoverSounds.Add("Hover_"+i);
        }
        for (int i = 1; i < 4; i++)
        {
            audioClips.Add("ClickIda_"+i, Resources.Load<AudioClip>("Audios/SFX/sfx_ui_menu_click_ida_0"+i));
            clickIdaSounds.Add("ClickIda_"+i);
        }
        for (int i = 1; i < 4; i++)
        {
            audioClips.Add("ClickVolta_"+i, Resources.Load<AudioClip>("Audios/SFX/sfx_ui_menu_click_volta_0"+i));
            clickVoltaSounds.Add("ClickVolta_"+i);
        }

        audioClips.Add("CompraConcluida", Resources.Load<AudioClip>("Audios/SFX/sfx_game_compra_concluida"));
        audioClips.Add("CompraCancelada", Resources.Load<AudioClip>("Audios/SFX/sfx_game_compra_cancelada"));
        audioClips.Add("CompraMoedas", Resources.Load<AudioClip>("Audios/SFX/sfx_game_compra_moedas"));

        for (int i = 1; i < 5; i++)
        {
            audioClips.Add("Cesta_"+i, Resources.Load<AudioClip>("Audios/SFX/sfx_game_cesta_0"+i));
            clickVoltaSounds.Add("Cesta_"+i);
            
        }

        audioClips.Add("Camelo_1", Resources.Load<AudioClip>("Audios/SFX/sfx_game_camelo_01"));
        audioClips.Add("Camelo_2", Resources.Load<AudioClip>("Audios/SFX/sfx_game_camelo_02"));
        cameloSounds.Add("Camelo_1");
        cameloSounds.Add("Camelo_2");



        // The loop runs i from 1 to 7, which gives keys Balanca_1 to Balanca_7 and files _01 to
        // _07.
        for (int i = 1; i < 8; i++)
        {
            audioClips.Add("Balanca_"+i, Resources.Load<AudioClip>("Audios/SFX/sfx_game_balanca_0"+i));
            clickVoltaSounds.Add("Balanca_"+i);
        }

        audioClips.Add("TemaMenu", Resources.Load<AudioClip>("Audios/Musics/feiradebugigangas_mus_tema_menu"));
        audioClips.Add("TemaMapa", Resources.Load<AudioClip>("Audios/Musics/feiradebugigangas_mus_tema_mapa"));
        audioClips.Add("GameIntro", Resources.Load<AudioClip>("Audios/Musics/feiradebugigangas_mus_gameplay_intro"));
        audioClips.Add("GameLoop", Resources.Load<AudioClip>("Audios/Musics/feiradebugigangas_mus_gameplay_loop"));

        audioClips.Add("AmbienteAreia", Resources.Load<AudioClip>("Audios/Ambience/ambience_areia_gameplay"));
        audioClips.Add("AmbienteFeira", Resources.Load<AudioClip>("Audios/Ambience/ambience_feira_gameplay"));

        audioClips.Add("FaseConcluida", Resources.Load<AudioClip>("Audios/Fanfarras/fan_fase_concluida"));
        audioClips.Add("FaseFalha", Resources.Load<AudioClip>("Audios/Fanfarras/fan_fase_falha"));
        audioClips.Add("PreFaseConcluida", Resources.Load<AudioClip>("Audios/Fanfarras/fan_prefase_concluida"));
        audioClips.Add("PreFaseFalha", Resources.Load<AudioClip>("Audios/Fanfarras/fan_prefase_falha"));
    }

    /// <summary>
    /// This function returns the audioClip if the audioClip is within AudioManager, returns null and logs an error if it doesnt
    /// </summary>
    public static AudioClip GetAudioClip(string audioClipName){
        // Uses the same lazy creation as Instance: the new component's Awake fills audioClips
        // before the lookup below.
        if(instance == null){
            instance = new GameObject("AudioManager").AddComponent<AudioManager>();
        }

        if(instance.audioClips.ContainsKey(audioClipName)){
            return instance.audioClips[audioClipName];
        }else{
            // A name such as "Hover_4" ends up here, since only Hover_1 to Hover_3 are loaded.
            Debug.LogError("AudioClip " + audioClipName + " not found!");
            return null;
        }
    }
}
