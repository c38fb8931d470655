/*
 * Shows a map whose path images reflect the FaseManager's level and lets the player pick a
 * destination through a bouncing confirmation popup. Confirming calls CloseMap(true) only when the
 * destination differs from atual, which UpdateMap sets, so UpdateMap should run before a choice is
 * confirmed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Cysharp.Threading.Tasks;

public class MapManager : MonoBehaviour
{

    public int destino;
    public int atual;
    [SerializeField] private GameObject popUp;
    [SerializeField] private Image caminho1;
    [SerializeField] private Image caminho2;
    [SerializeField] private FaseManager faseManager;

    private AudioSource audioSource;

    void Start()
    {
        // Created at runtime here, so MudarVila fails if called before Start.
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.loop = false;
    }

    public void UpdateMap()
    {

        atual = faseManager.level;

        if (faseManager.level == 0)
        {
            caminho1.gameObject.SetActive(false);
            caminho2.gameObject.SetActive(false);
        }
        else if (faseManager.level == 1)
        {
            caminho1.gameObject.SetActive(true);
            caminho2.gameObject.SetActive(false);
        }
        else
        {
            // Any other level, negatives included, shows both paths.
            caminho1.gameObject.SetActive(true);
            caminho2.gameObject.SetActive(true);
        }

    }

    public void MudarVila(int i)
    {
        destino = i;
        audioSource.PlayOneShot(AudioManager.GetAudioClip("ClickVolta_2"));
        LeanTween.scale(popUp, Vector3.one, 1f).setEaseOutBounce();
    }

    // Confirmar mudança e avisar o FaseManager
    public void ConfirmarMudanca()
    {
        LeanTween.scale(popUp, Vector3.zero, 0.5f).setEaseInBounce().setOnComplete(() =>
        {
            // Checked after the shrink animation ends, so the popup still closes when nothing
            // changes.
            if (atual == destino) return;
            faseManager.CloseMap(true);
        });
    }

    public void CancelarMudanca()
    {
        LeanTween.scale(popUp, Vector3.zero, 0.5f).setEaseInBounce();
        // Resetting the choice makes a later confirm without a new pick do nothing.
        destino = atual;
    }
}
