using UnityEngine;

/// <summary>
/// Runs a market level. Once the day's outcome has played, the seller closes the day, and the
/// chat box's "next" opens the map after a good day, the final screen after the last village's
/// good day, or the same level again after a bad one.
/// </summary>
public class FaseManager : MonoBehaviour
{
    public int level;
    public bool transicao;
    public bool nextScene;
    [SerializeField] private FaseAudioManager faseAudioManager;
    [SerializeField] private SellerManager sellerManager;
    [SerializeField] private MapManager mapManager;
    [SerializeField] private CanvasGroup sceneGroup;
    [SerializeField] private GameObject loader;
    private bool goodDay;

    private void Update()
    {
        // nextScene is set by SellerManager.NextScene; it only counts once the day is over.
        if (!nextScene) return;
        nextScene = false;
        if (!transicao) return;

        if (!goodDay)
            ChangeScene(Loader.Scenes.Fase1 + level);
        else if (level == 2)
            ChangeScene(Loader.Scenes.Final);
        else
        {
            faseAudioManager.MapSound();
            mapManager.UpdateMap();
            mapManager.gameObject.SetActive(true);
        }
    }

    public FaseAudioManager GetAudioManager()
    {
        return faseAudioManager;
    }

    public void SetSceneInteractivity(bool interactive)
    {
        sceneGroup.interactable = interactive;
        sceneGroup.blocksRaycasts = interactive;
    }

    public void NextScene(bool good)
    {
        transicao = true;
        goodDay = good;
        SetSceneInteractivity(false);
        // 6 closes a bad day, 5 a good one and 7 the last village's good day.
        sellerManager.SellerTalk(!good ? 6 : level == 2 ? 7 : 5);
    }

    public void CloseMap(bool mudar)
    {
        mapManager.gameObject.SetActive(false);
        faseAudioManager.BackgroundSound();
        // Moving on goes to the next village's pre-level.
        if (mudar)
            ChangeScene(Loader.Scenes.PreFase1 + level + 1);
    }

    private void ChangeScene(Loader.Scenes scene)
    {
        Instantiate(loader).GetComponent<Loader>().ChangeScene(scene, false, Loader.Cities.CIDADE_1);
    }
}
