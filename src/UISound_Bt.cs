/*
 * Gives a UI control hover and click sounds and an optional grow-on-hover effect, ignoring enter
 * and click while the control is not interactable. Each event picks a clip either at random or
 * from the configured number and plays it on a source created in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UISound_Bt : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private int soundNumber;
    [SerializeField] private bool random;
    [SerializeField] private bool scale;
    [SerializeField] private Selectable ui;
    private AudioSource audioSource;

    private void awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.loop = false;
    }

    private void Start()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.loop = false;
    }

    private void randowHover()
    {
        // Random.Range(1, 4) yields 1 to 3 and overwrites soundNumber, so the field keeps the last
        // random pick.
        if (random)
            soundNumber = Random.Range(1, 4);
        audioSource.clip = AudioManager.GetAudioClip("Hover_" + soundNumber);
        audioSource.Play();
    }

    private void hover(int i)
    {
        // The fixed path adds one, so a soundNumber of 0 plays Hover_1 and 2 plays Hover_3.
        audioSource.clip = AudioManager.GetAudioClip("Hover_" + (i + 1));
        audioSource.Play();
    }

    private void randomClick()
    {
        if (random)
            soundNumber = Random.Range(1, 4);
        audioSource.clip = AudioManager.GetAudioClip("ClickIda_" + soundNumber);
        audioSource.Play();
    }

    private void click(int i)
    {
        audioSource.clip = AudioManager.GetAudioClip("ClickIda_" + (i + 1));
        audioSource.Play();
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if (!ui.interactable) return;

        if (random)
            randowHover();
        else
            hover(soundNumber);

        if (scale)
            LeanTween.scale(gameObject, Vector3.one * 1.1f, 0.15f).setEaseLinear();
    }

    /// <summary>
    /// Exit is not gated on interactable, so a control that became non-interactable while hovered
    /// still shrinks back to normal size.
    /// </summary>
    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        if (scale)
            LeanTween.scale(gameObject, Vector3.one, 0.15f).setEaseLinear();
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (!ui.interactable) return;

        if (random)
            randomClick();
        else
            click(soundNumber);

        // A click resets the hover growth to normal size.
        if (scale)
            LeanTween.scale(gameObject, Vector3.one, 0.15f).setEaseLinear();
    }

    [ContextMenu("GetUI")]
    private void GetUi()
    {
        // Editor context-menu helper that fills ui from a Selectable on the same GameObject.
        ui = GetComponent<Selectable>();
    }
}
