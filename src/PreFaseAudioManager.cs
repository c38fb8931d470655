/*
 * Plays pre-phase outcome and camel sounds: after the outcome clip finishes, a failure returns to
 * the market ambience while any other outcome advances the pre-phase.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

public class PreFaseAudioManager : AudioManager
{
    public const string FAILED = "PreFaseFalha";
    public const string COMPLETED = "PreFaseConcluida";

    public AudioSource backgroundAudio;
    public AudioSource cameloAudio;

    [SerializeField] private PreFaseManager preFase;

    private CancellationTokenSource tokenSource;

    void Awake()
    {
      
    }
	
    // Start is called before the first frame update
    void Start()
    {
        cameloAudio = gameObject.AddComponent<AudioSource>();
        cameloAudio.playOnAwake = false;
        cameloAudio.loop = false;
        tokenSource = new CancellationTokenSource();
    }

    public async void PreFaseSituation(string situation)
    {
        backgroundAudio.clip = GetAudioClip(situation);
        backgroundAudio.Play();
        // Without a clip there is no wait, so the branch below runs at once.
        if (backgroundAudio.clip)
            await UniTask.Delay((int) (backgroundAudio.clip.length * 1000), cancellationToken: tokenSource.Token);

        // Only the exact FAILED string loops back to ambience; COMPLETED or any other value calls
        // NextScene.
        if (situation == FAILED)
        {
            backgroundAudio.clip = GetAudioClip("AmbienteFeira");
            backgroundAudio.Play();
        }
        else
        {
            preFase.NextScene();
        }
    }

    public void CamelSounds()
    {
        // Integer Random.Range excludes 3, so Camelo_1 or Camelo_2 plays.
        var number = Random.Range(1, 3);
        cameloAudio.clip = GetAudioClip("Camelo_" + number);
        cameloAudio.Play();
    }
}
