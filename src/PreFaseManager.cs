using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Runs a pre-level: the seller opens it, the player weighs and packs the items, and once it is
/// completed the level of the same village is loaded.
/// </summary>
public class PreFaseManager : MonoBehaviour
{
    public int level;
    public bool camelSound;
    [SerializeField] private PreFaseAudioManager preFaseAudioManager;
    [SerializeField] private SellerManager sellerManager;
    [SerializeField] private CanvasGroup sceneGroup;
    [SerializeField] private GameObject loader;
    private float nextCamelSound;

    private void Start()
    {
        // The playing area waits until the seller's opening line is dismissed.
        SetSceneInteractivity(false);
        sellerManager.SellerTalk(0);
        nextCamelSound = Time.time + Random.Range(4f, 8f);
    }

    private void Update()
    {
        // The camel grunts now and then until Pause clears camelSound before leaving.
        if (!camelSound || Time.time < nextCamelSound) return;
        GetAudioManager().CamelSounds();
        nextCamelSound = Time.time + Random.Range(4f, 8f);
    }

    public PreFaseAudioManager GetAudioManager()
    {
        return preFaseAudioManager;
    }

    public void SetSceneInteractivity(bool interactive)
    {
        sceneGroup.interactable = interactive;
        sceneGroup.blocksRaycasts = interactive;
    }

    public void End()
    {
        SetSceneInteractivity(false);
        preFaseAudioManager.PreFaseSituation(PreFaseAudioManager.COMPLETED);
    }

    public void NextScene()
    {
        Instantiate(loader).GetComponent<Loader>().ChangeScene(Loader.Scenes.Fase1 + level, false, Loader.Cities.CIDADE_1);
    }
}
