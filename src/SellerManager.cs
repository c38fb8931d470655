/*
 * Drives the seller character's speech bubble and idle blinking. SellerTalk moves the seller to
 * the first anchor, fills the chat box with a line chosen by index and sets a matching pose;
 * EnoughTalking hides the bubble, moves the seller to the second anchor, hands interactivity back
 * to the phase or pre-phase manager and restarts the wink loop. The speaking and _override flags
 * are shared by these paths: they stop winking while talking and keep a superseded speech from
 * closing itself. A counter lets a newer wink loop silence any older one still waiting on a delay.
 */
using System;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SellerManager : MonoBehaviour
{
    [SerializeField]
    private bool naFase;
    private bool speaking = false;
    private bool _override = false;
    /// <summary>
    /// Generation number of the wink loop; each Winking call increments it, and a loop continues
    /// only while its own number is still the latest.
    /// </summary>
    private int winkingLoop;
    [SerializeField] private Transform primeiroLugar;
    [SerializeField] private Transform segundoLugar;
    [SerializeField] private GameObject sellerChatBox;
    [SerializeField] private Image sourceImg, arm, sad;
    [SerializeField]
    private Sprite normal, wink, doubt;
    [SerializeField] private TextMeshProUGUI sellerTxt;
    private AudioSource audioSource;

    private void Start()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.loop = false;
    }

    private void Awake() {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.loop = false;
    }

    /// <summary>
    /// Shows the normal pose with the arm, waits 1 to 2.5 s, switches to the wink sprite, waits 150
    /// to 350 ms and calls itself again, so the seller blinks at random intervals until a speech
    /// starts.
    /// </summary>
    async void Winking()
    {
        // A destroyed Unity object compares equal to null, so these checks end the loop once the
        // image is gone.
        if (sourceImg == null) return;
        if (sourceImg.gameObject == null) return;
        int loop = ++winkingLoop;
        
        sourceImg.sprite = normal;
        arm.gameObject.SetActive(true);
        await UniTask.Delay(UnityEngine.Random.Range(1000, 2500));
        // The delay may end after a speech has begun or the image has been destroyed, so every
        // condition is checked again; a loop that a newer one has replaced stops.
        if (!speaking && !_override && loop == winkingLoop)
            if (sourceImg != null)
                if (sourceImg.gameObject != null)
                    sourceImg.sprite = wink;
        await UniTask.Delay(UnityEngine.Random.Range(150, 350));
        if (!speaking && !_override && loop == winkingLoop)
            Winking();
    }

    public async void SellerTalk(int i)
    {
        if (gameObject.activeSelf == false)
            gameObject.SetActive(true);
        // A talk that starts while another is showing sets _override, which keeps the earlier
        // talk's 7 s timer from closing the new text; the flag stays set until EnoughTalking, so
        // no talk closes itself in the meantime.
        if (speaking)
            _override = true;

        // Setting speaking also stops any running wink loop at its next check.
        speaking = true;
        PrimeiroLugar();
        string[] falas1 =
        {
            "Hmm, acho que ainda não está certo.",
            "Que tal organizar de novo as sacolas?",
        };
        string[] falas2 =
        {
            "O dia foi produtivo, " + PlayerPrefs.GetString("NOME_JOGADOR") + "! Amanhã vamos para a próximavila.",
            "Bom trablaho " + PlayerPrefs.GetString("NOME_JOGADOR") + "! Vamos descansar e partir para a próxima vila amanhã.",
        };
        // Index picks the line; 4 and 5 choose at random from the two-line arrays above, and any
        // index outside 0 to 8 gets the fallback text.
        sellerTxt.text = i switch
        {
            0 => PlayerPrefs.GetString("NOME_JOGADOR") + ", vamos pesar os itens?",
            1 => "Muito bem! Agora precisamos organizar as sacolas do camelo, vamos lá?",
            2 => "Tudo certo para partir, venha!",
            3 => "Oops, algo está errado.",
            4 => falas1.PickRandom_Array(),
            5 => falas2.PickRandom_Array(),
            6 => "Hoje foi bem difícil. Vamos tentar vender mais amanhã",
            7 => "Parabéns, " + PlayerPrefs.GetString("NOME_JOGADOR") + "! Conseguimos vender todas as bugigangas, muito obrigado pela sua ajuda!",
            8 => "Conseguimos vender todas as bugigangas, " + PlayerPrefs.GetString("NOME_JOGADOR") + ", você fez um excelente trabalho!! Quando eu precisar vender mais bugigangas te chamarei!",
            _ => "CEGI"
        };
        audioSource.PlayOneShot(AudioManager.GetAudioClip("ClickVolta_3"));
        sellerChatBox.SetActive(true);
        ImageChanging(i);
        
        if (i > 2 && i < 5)
        {
            // The active scene is captured before waiting so the code after the delay can tell
            // that a scene load happened and then do nothing.
            Scene scene = SceneManager.GetActiveScene();
            await UniTask.Delay(7000);
            if (scene != SceneManager.GetActiveScene()) return;
            if (speaking && !_override)
                EnoughTalking();
        }
        
    }

    /// <summary>
    /// Indices 0 to 2 show the normal pose with the arm, 3 the doubt pose without it, and 4 adds
    /// the sad overlay to whatever pose is current; any other index leaves the images unchanged.
    /// </summary>
    void ImageChanging(int i)
    {
        switch (i)
        {
            case 0:
            case 1:
            case 2:
                sourceImg.sprite = normal;
                arm.gameObject.SetActive(true);
                sad.gameObject.SetActive(false);
                break;
            case 3:
                sourceImg.sprite = doubt;
                arm.gameObject.SetActive(false);
                sad.gameObject.SetActive(false);
                break;
            case 4:
                sad.gameObject.SetActive(true);
                break;
        }
    }

    public void NextScene()
    {
        // Raises the nextScene flag on the first FaseManager found in the scene.
        FindObjectOfType<FaseManager>().nextScene = true;
    }

    /// <summary>
    /// Parents the seller to the first anchor at its origin and shows child 0; SegundoLugar undoes
    /// this and also hides the chat box.
    /// </summary>
    public void PrimeiroLugar()
    {
        transform.SetParent(primeiroLugar.transform);
        transform.localPosition = Vector3.zero;
        transform.GetChild(0).gameObject.SetActive(true);
    }
    
    public void SegundoLugar()
    {
        transform.SetParent(segundoLugar.transform);
        transform.localPosition = Vector3.zero;
        transform.GetChild(0).gameObject.SetActive(false);
        sellerChatBox.SetActive(false);
    }

    public void EnoughTalking()
    {
        if (sellerTxt.text == "Tudo certo para partir, venha!") 
        {
            FindObjectOfType<PreFaseManager>().End(); 
            return;
        }
        
        // naFase, set in the Inspector, selects which manager regains scene interactivity: the
        // phase manager when true, otherwise the pre-phase manager.
        if (naFase)
            FindObjectOfType<FaseManager>().SetSceneInteractivity(true);
        else
            FindObjectOfType<PreFaseManager>().SetSceneInteractivity(true);
        SegundoLugar();

        // Both flags are cleared before Winking so the new loop's checks pass.
        speaking = false;
        _override = false;
        Winking();
    }
}
