/*
 * Runs the pause panel for both pre-phase and phase scenes, choosing which manager to drive by
 * whether preFaseManager is assigned. The pause button scales the panel open; the slider and mute
 * toggle write the shared AudioManager volume and keep Muter's flag in step; Restart and
 * BackToMenu lock the scene, show a feedback sprite for one second, close the panel, stop the
 * scene's audio and load the target scene through a spawned Loader.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class Pause : MonoBehaviour
{
    [SerializeField] private PreFaseManager preFaseManager;
    [SerializeField] private FaseManager faseManager;
    [SerializeField] private GameObject pauseSceneObj;
    [SerializeField] private GameObject somOn;
    [SerializeField] private GameObject loader;
    [SerializeField] private Image back;
    [SerializeField] private Sprite normal, recomecar, menu;
    [SerializeField] private Slider volumeSlider;
    [SerializeField] private Button pauseBtn;
    public float volumeAnterior;
    private CancellationTokenSource tokenSource;
    
    private void Start()
    {
        // The slider starts at the shared listener volume, and that value is remembered as the
        // level to restore after unmuting.
        volumeSlider.value = AudioManager.audioListenerVolume;
        volumeAnterior = volumeSlider.value;
        pauseBtn.onClick.AddListener(() => { LeanTween.scale(pauseSceneObj, Vector3.one, 0.1f).setEaseInOutQuad(); });
        tokenSource = new CancellationTokenSource();
    }

    public void ChangeVolume()
    {
        AudioManager.audioListenerVolume = volumeSlider.value;
        // At zero the sound icon is hidden; any other value shows it and clears the mute flag, so
        // dragging the slider up also unmutes.
        if (volumeSlider.value == 0)
        {
            somOn.SetActive(false);
        }
        else if(volumeSlider.value != 0)
        {
            somOn.SetActive(true);
            Muter.Instance.isMuted = false;
        }
    }

    public void OnOffVolume()
    {
        print(Muter.Instance.isMuted);
        if (Muter.Instance.isMuted)
        {
            somOn.SetActive(true);
            // Unmuting restores the volume saved when muting, or 0.5 if that was 0: muting at 0.7
            // stores 0.7 and unmuting gives 0.7 back, while muting at 0 brings back 0.5.
            if (volumeAnterior == 0)
                volumeSlider.value = .5f;
            else
            {
                volumeSlider.value = volumeAnterior;
			}
            AudioManager.audioListenerVolume = volumeSlider.value;
			Muter.Instance.isMuted = false;
		}
		else
		{
            somOn.SetActive(false);
            volumeAnterior = volumeSlider.value;
            AudioManager.audioListenerVolume = volumeSlider.value = 0;
			Muter.Instance.isMuted = true;
		}
    }

    //recarrega a última cena
    public async void Restart()
    {
        // Interactivity is turned off first so nothing in the scene reacts during the one-second
        // wait below.
        if (preFaseManager != null)
        {
            preFaseManager.SetSceneInteractivity(false);
        }
        else
        {
            faseManager.SetSceneInteractivity(false);
        }

        back.sprite = recomecar;
        await UniTask.Delay(1000, cancellationToken: tokenSource.Token);
        // If the token is cancelled, the panel stays open and no scene is loaded.
        if (tokenSource.IsCancellationRequested)
            return;
        LeanTween.scale(pauseSceneObj, Vector3.zero, 0.1f).setEaseInOutQuad();
        if (preFaseManager != null)
        {
            RestartPreFase();
        }
        else
        {
            RestartFase();
        }
    }

    private void RestartPreFase()
    {
        preFaseManager.camelSound = false;
        preFaseManager.GetAudioManager().backgroundAudio.Stop();
        // Levels 0 to 2 map to PreFase1 to PreFase3; any other level loads nothing.
        switch (preFaseManager.level)
        {
            case 0:
                Instantiate(loader).GetComponent<Loader>().ChangeScene(Loader.Scenes.PreFase1, false, Loader.Cities.CIDADE_1);
                break;
            case 1:
                Instantiate(loader).GetComponent<Loader>().ChangeScene(Loader.Scenes.PreFase2, false, Loader.Cities.CIDADE_1);
                break;
            case 2:
                Instantiate(loader).GetComponent<Loader>().ChangeScene(Loader.Scenes.PreFase3, false, Loader.Cities.CIDADE_1);
                break;
        }
    }
    private void RestartFase()
    {
        faseManager.GetAudioManager().backgroundAudio.Stop();
        faseManager.GetAudioManager().mapAudio.Stop();
        // Same mapping for phases: levels 0 to 2 reload Fase1 to Fase3, other values load nothing.
        switch (faseManager.level)
        {
            case 0:
                Instantiate(loader).GetComponent<Loader>().ChangeScene(Loader.Scenes.Fase1, false, Loader.Cities.CIDADE_1);
                break;
            case 1:
                Instantiate(loader).GetComponent<Loader>().ChangeScene(Loader.Scenes.Fase2, false, Loader.Cities.CIDADE_1);
                break;
            case 2:
                Instantiate(loader).GetComponent<Loader>().ChangeScene(Loader.Scenes.Fase3, false, Loader.Cities.CIDADE_1);
                break;
        }
    }
    //back para o menu
    public async void BackToMenu()
    {

        if (preFaseManager != null)
        {
            preFaseManager.SetSceneInteractivity(false);
        }
        else
        {
            faseManager.SetSceneInteractivity(false);
        }
        back.sprite = menu;
        await UniTask.Delay(1000, cancellationToken: tokenSource.Token);
        if (tokenSource.IsCancellationRequested)
            return;
        LeanTween.scale(pauseSceneObj, Vector3.zero, 0.1f).setEaseInOutQuad();
        
        // Stops the scene's music before the loader starts; a pre-phase also switches off its
        // camel sound flag.
        if (preFaseManager != null)
        {
            preFaseManager.camelSound = false;
            preFaseManager.GetAudioManager().backgroundAudio.Stop();
        }
        else
        {
            faseManager.GetAudioManager().backgroundAudio.Stop();
            faseManager.GetAudioManager().mapAudio.Stop();
        }
        Instantiate(loader).GetComponent<Loader>().ChangeScene(Loader.Scenes.Menu, false, Loader.Cities.CIDADE_1);
    }

    //back para cena atual
    public void BackToGame()
    {
        Debug.Log("BackToGame");
        // Only shrinks the panel; interactivity is not changed here.
        LeanTween.scale(pauseSceneObj, Vector3.zero, 0.1f).setEaseInOutQuad();
    }
}
