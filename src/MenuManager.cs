/*
 * Runs the main menu by switching between the menu, credits and player-editing panels, toggling
 * each CanvasGroup's active state, alpha and interactable flag, and plays UI sounds through an
 * AudioSource it adds at start. The player's name and gender go into PlayerPrefs as they are
 * chosen, while two public flags record whether both choices have been made. Play loads the first
 * pre-phase scene through a spawned Loader only once both flags are set; otherwise a bouncing
 * pop-up names what is missing. Leaving the edit panel clears the form and both flags but not the
 * stored PlayerPrefs values.
 */
using System;using System.Collections;using System.Collections.Generic;using TMPro;using UnityEngine;using UnityEngine.Serialization;using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    [FormerlySerializedAs("edicaoJogador_group")] [SerializeField]
    private CanvasGroup edicaoJogadorGroup;

    [FormerlySerializedAs("menu_group")] [SerializeField]
    private CanvasGroup menuGroup;

    [SerializeField] private CanvasGroup creditosGroup;

    [FormerlySerializedAs("nomeJogador_txt")] [SerializeField]
    private TMP_InputField nomeJogadorTxt;
    
    [Header("Game Objects")]
    [SerializeField] private GameObject loader;
    [SerializeField] private GameObject PopUpError;
    [SerializeField] private GameObject backgroundAudio;

    [Header("Buttons")]
    [SerializeField] private Button editingBt;
    [SerializeField] private Button quitBt;
    [SerializeField] private Button creditsBt;
    [SerializeField] private Button playBt;
    [SerializeField] private Button backEditBt;
    [SerializeField] private Toggle masculino, feminino;
    
    
    [Header("Texts")]
    [SerializeField] private TextMeshProUGUI popUptext;

    /// <summary>
    /// Set by ChooseName and cleared by EditingPlayer(false); NextScene requires it together with
    /// _escolheuGenero.
    /// </summary>
    [HideInInspector] public bool _escolheuNome;
    /// <summary>
    /// Mirrors whether either gender toggle is on, as recomputed in ChooseGender.
    /// </summary>
    [HideInInspector] public bool _escolheuGenero;
    
    private AudioSource audioSource;
    
    private void Awake()
    {
    }

    private void Start()
    {
        AudioManager.audioListenerVolume = 0.5f;

        // Created here before the listeners are attached; every sound method below plays through
        // it with PlayOneShot.
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.loop = false;

        Muter.Instance.IsMuted();

        // Only the main menu starts visible; the edit and credits panels start hidden, transparent
        // and non-interactive, the same state EditingPlayer(false) and GoBack restore.
        edicaoJogadorGroup.alpha = 0;
        edicaoJogadorGroup.interactable = false;
        edicaoJogadorGroup.gameObject.SetActive(false);
        menuGroup.gameObject.SetActive(true);
        creditosGroup.gameObject.SetActive(false);
        creditosGroup.alpha = 0;
        creditosGroup.interactable = false;

        
            quitBt.onClick.AddListener(() =>
            {
                Quit();
            });
        
            editingBt.onClick.AddListener(() =>
            {
                EditingPlayer(true);
            });
        
            creditsBt.onClick.AddListener(() =>
            {
                Credits();
            });
        
            playBt.onClick.AddListener(() =>
            {
                NextScene();
            });
        
            // The back button on the edit panel discards the form through EditingPlayer(false).
            backEditBt.onClick.AddListener(() =>
            {
                EditingPlayer(false);
            });
    }

    /// <summary>
    /// Credits and GoBack are mirrors: one panel is activated at full alpha and made interactable,
    /// the other is deactivated at zero alpha and made non-interactable.
    /// </summary>
    public void Credits()
    {
        menuGroup.gameObject.SetActive(false);
        creditosGroup.gameObject.SetActive(true);
        creditosGroup.alpha = 1;
        creditosGroup.interactable = true;
        menuGroup.alpha = 0;
        menuGroup.interactable = false;
    }

    public void GoBack()
    {
        menuGroup.gameObject.SetActive(true);
        creditosGroup.gameObject.SetActive(false);
        creditosGroup.alpha = 0;
        creditosGroup.interactable = false;
        menuGroup.alpha = 1;
        menuGroup.interactable = true;
    }

    public void NextScene()
    {
        if (_escolheuGenero && _escolheuNome)
        {
            // Hides and clears the form, and the menu is hidden next, so neither panel shows
            // during loading; the name and gender already written to PlayerPrefs remain, which is
            // why they can still be printed.
            EditingPlayer(false);
            menuGroup.gameObject.SetActive(false);
            
            print(PlayerPrefs.GetString("NOME_JOGADOR"));
            print("Genero: " + PlayerPrefs.GetInt("GENERO_JOGADOR"));
            
            var l = Instantiate(loader);
            // The menu's background music is switched off before the loader changes to PreFase1
            // for CIDADE_1.
            backgroundAudio.SetActive(false);
            l.GetComponent<Loader>().ChangeScene(Loader.Scenes.PreFase1, false, Loader.Cities.CIDADE_1);
        }
        else
        {
            popUptext.text = "";
            // The message names only what is missing: both choices, the gender alone, or otherwise
            // the name alone.
            if (!_escolheuGenero && !_escolheuNome)
            {
                popUptext.text = "Escolha a menina ou o menino.\n Além disso, digite um nome para seu personagem";
            }
            else if (!_escolheuGenero)
            {
                popUptext.text = "Escolha a menina ou o menino.";
            }
            else
            {
                popUptext.text = "Por favor, digite um nome para seu personagem";
            }
            
            audioSource.PlayOneShot(AudioManager.GetAudioClip("ClickVolta_3"));
            // The pop-up grows to full size with a bounce; ClosePopUp shrinks it back to zero.
            LeanTween.scale(PopUpError, Vector3.one, 1f).setEaseOutBounce();
        }
    }

    /// <summary>
    /// Fades the edit panel in by adding 0.05 to its alpha after each wait of about 0.01 s,
    /// restarting itself until alpha reads 1 (about 20 steps from 0), and only then makes the panel
    /// interactable.
    /// </summary>
    IEnumerator TransitionEditionMenu()
    {
        yield return new WaitForSeconds(0.01f);
        edicaoJogadorGroup.alpha += 0.05f;
        if (edicaoJogadorGroup.alpha != 1)
        {
            StartCoroutine(TransitionEditionMenu());
        }
        else
        {
            edicaoJogadorGroup.interactable = true;
        }
    }

    public void Quit()
    {
        Application.Quit();
    }
    
    public void EditingPlayer(bool b)
    {
        if (b)
        {
            // The panel is activated before the fade starts so its rising alpha is visible; the
            // coroutine runs on this component, not on the panel.
            edicaoJogadorGroup.gameObject.SetActive(true);
            StartCoroutine(TransitionEditionMenu());
            menuGroup.gameObject.SetActive(false);
        }
        else
        {
            // Closing the panel resets both flags and empties the name field and both toggles, so
            // a new visit starts from an unfilled form.
            _escolheuNome = _escolheuGenero = false;
            edicaoJogadorGroup.alpha = 0;
            edicaoJogadorGroup.interactable = false;
            edicaoJogadorGroup.gameObject.SetActive(false);
            nomeJogadorTxt.text = "";
            masculino.isOn = feminino.isOn = false;
            menuGroup.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only a toggle that is on writes its value (0 for "M", 1 for "F"); switching one off writes
    /// nothing. Example: turn M off while F is also off and the flag becomes false, yet
    /// GENERO_JOGADOR still holds 0.
    /// </summary>
    public void ChooseGender(string genero)
    {
        switch (genero)
        {
            case "M":
                if (masculino.isOn)
                    PlayerPrefs.SetInt("GENERO_JOGADOR", 0);
                break;
            case "F":
                if (feminino.isOn)
                    PlayerPrefs.SetInt("GENERO_JOGADOR", 1);
                break;
        }
        
        _escolheuGenero = masculino.isOn || feminino.isOn;
    }

    public void ChooseName()
    {
        string t = nomeJogadorTxt.text;

        // An empty field clears the flag but leaves any name saved earlier in PlayerPrefs.
        if (t != "")
        {   
            PlayerPrefs.SetString("NOME_JOGADOR", t);
            
            _escolheuNome = true;
        }
        else
        {
            _escolheuNome = false;
        }
        
    }
    
    public void ClosePopUp()
    {
        LeanTween.scale(PopUpError, Vector3.zero, 0.5f).setEaseInBounce();
    }

    public void Bt_RandomHoverSound()
    {
        // Random.Range with int bounds excludes the maximum, so this picks Hover_1, Hover_2 or
        // Hover_3.
        audioSource.PlayOneShot(AudioManager.GetAudioClip($"Hover_{UnityEngine.Random.Range(1, 4)}"));
    }
    
    public void Bt_HoverSounds(int type)
    {
        // The caller's number goes straight into the clip name, e.g. 2 plays Hover_2.
        audioSource.PlayOneShot(AudioManager.GetAudioClip($"Hover_{type}"));
    }
    
    public void Bt_RandomClickSound()
    {
        // Picks ClickVolta_1 to ClickVolta_3 the same way.
        audioSource.PlayOneShot(AudioManager.GetAudioClip($"ClickVolta_{UnityEngine.Random.Range(1, 4)}"));
    }
    
    public void Bt_ClickSounds(int type)
    {
        audioSource.PlayOneShot(AudioManager.GetAudioClip($"ClickVolta_{type}"));
    }
}
