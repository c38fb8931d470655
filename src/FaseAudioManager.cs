/*
 * Plays the phase result, sale and map sounds and decides when the phase scene moves on.
 * FaseSituation silences the music, plays a result clip, waits for its length plus five seconds
 * and then asks FaseManager for the next scene; SoldItens ducks the ambience during the sale
 * sound; MapSound and BackgroundSound switch between the map track and the music with ambience.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

public class FaseAudioManager : AudioManager
{
    public const string FAILED = "FaseFalha";
    public const string COMPLETED = "FaseConcluida";
    public const string SOLD = "CompraMoedas";
    
    public AudioSource backgroundAudio;
    public AudioSource ambienceAudio;
    public AudioSource mapAudio;
    private AudioSource sfxSounds;
    
    [SerializeField] private FaseManager faseManager;

    private CancellationTokenSource tokenSource;
    
    void Start()
    {
        sfxSounds = gameObject.AddComponent<AudioSource>();
        sfxSounds.playOnAwake = false;
        sfxSounds.loop = false;
        mapAudio.Stop();
        backgroundAudio.volume = 0.8f;
        tokenSource = new CancellationTokenSource();
    }

    public async void FaseSituation(string situation, bool good)
    {
        backgroundAudio.Stop();
        // Ambience is halved here and this method does not restore it.
        ambienceAudio.volume /= 2;
        var clip = GetAudioClip(situation);
        backgroundAudio.PlayOneShot(clip);
        if (clip)
            await UniTask.Delay((int) (clip.length * 1000));

        await UniTask.Delay(5000, cancellationToken: tokenSource.Token);
        
        if (tokenSource.IsCancellationRequested)
            return;
        
        // Skips NextScene when FaseManager already reports a transition in progress.
        if(!faseManager.transicao)
            faseManager.NextScene(good);
    }
    
    public async void SoldItens()
    {
        backgroundAudio.Stop();
        ambienceAudio.volume /= 2;
        // PlayOneShot leaves sfxSounds.clip unset, so the wait below uses the sale sound itself.
        var clip = GetAudioClip(SOLD);
        sfxSounds.PlayOneShot(clip);
        if (clip)
        {
            await UniTask.Delay((int) (clip.length * 1000), cancellationToken: tokenSource.Token);
            if (tokenSource.IsCancellationRequested)
                return;
        }
        
        // Doubling undoes the halving above, for example 0.8 to 0.4 and back to 0.8; a cancelled
        // wait returns first and leaves it halved.
        ambienceAudio.volume *= 2;
    }
    
    public void WrongItens()
    {
        sfxSounds.PlayOneShot(GetAudioClip("CompraCancelada"));
    }

    public void MapSound()
    {
        mapAudio.Play();
        backgroundAudio.Stop();
        ambienceAudio.Stop();
    }
    
    public void BackgroundSound()
    {
        backgroundAudio.Play();
        ambienceAudio.Play();
        mapAudio.Stop();
    }
}
