/*
 * Tilts a balance beam toward the heavier of two slots whenever either slot reports a change, then
 * eases both slot objects back upright and plays a random scale sound. Start registers the
 * component as listener on both slots, so every slot change reaches OnSlotChanged.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class Balance : MonoBehaviour , ISlotListener
{
    [SerializeField] public float seconds = 2f;

    [FormerlySerializedAs("slot_one")] [SerializeField]
    public Slot slotOne;
    [FormerlySerializedAs("slot_two")] [SerializeField]
    public Slot slotTwo;
    
    public AudioSource audioSource;
    
    void Start()
    {
        slotOne.AddListener(this);
        slotTwo.AddListener(this);
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.loop = false;
        audioSource.volume = 1.5f;
    }

    void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.loop = false;
    }


    public void OnSlotChanged(Slot slot)
    {
        
        // Cancels tweens still running on the beam so a new target angle replaces an unfinished
        // swing.
        LeanTween.cancel(gameObject);


        var CalculateWeight = slotOne.weight - slotTwo.weight;
        
        // Differences under 0.0001 count as equal; otherwise 4 against 3.5 gives 0.5 and turns the
        // beam to +15 degrees on z, while 3.5 against 4 gives -15.
        if (Math.Abs(slotOne.weight - slotTwo.weight) < 0.0001f)
        {
            CalculateWeight = 0;
        }

        if (CalculateWeight > 0)
        {
            LeanTween.rotate(gameObject, new Vector3(0, 0, 15), seconds).setEaseOutElastic();
        }
            
        else if (CalculateWeight < 0)
        {
            LeanTween.rotate(gameObject, new Vector3(0, 0, -15), seconds).setEaseOutElastic();
        }
        else
        {
            LeanTween.rotate(gameObject, new Vector3(0, 0, 0), seconds).setEaseOutElastic();
        }

        LeanTween.rotate(slotOne.gameObject, new Vector3(0, 0, 0), seconds + 0.5f).setEaseOutElastic();
        LeanTween.rotate(slotTwo.gameObject, new Vector3(0, 0, 0), seconds + 0.5f).setEaseOutElastic();
        
        //Som da balança
        var number = UnityEngine.Random.Range(1, 8);
        // The integer Random.Range above excludes 8, so one of Balanca_1 to Balanca_7 is played.
        audioSource.PlayOneShot(AudioManager.GetAudioClip("Balanca_" + number));
    }
}
