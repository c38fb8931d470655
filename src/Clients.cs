/*
 * Asset holding a client's four mood sprites and driving an Image through them: Ordering shows the
 * normal face, then the talking face after one second, and schedules a return to normal two
 * seconds later that Happy or Angry can suppress.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;
using UI = UnityEngine.UI;

[CreateAssetMenu(fileName = "Client", menuName = "Scriptable Object/ Clients")]
public class Clients : ScriptableObject
{
    public int vila;

    private bool waiting;

    private bool _override;

    public Sprite normal;
    public Sprite bravo;
    public Sprite falando;
    public Sprite feliz;

    public async void Ordering(UI.Image source)
    {
        _override = true;

        source.sprite = normal;

        // Scales the Image relative to a 346 by 528 sprite, so a 692 by 528 normal sprite gives x
        // scale 2 and y scale 1.
        var height = normal.rect.height / 528f;

        var width = normal.rect.width / 346f;

        source.rectTransform.localScale = new Vector3(width, height, 1f);

        await UniTask.Delay(1000);
        
        _override = false;

        source.sprite = falando;

        TimeToNormalSprite(source, normal.GetInstanceID());
    }
    

    public void Happy(UI.Image source)
    {
        // Setting the flag only while a return is pending makes TimeToNormalSprite skip its
        // restore, keeping this face on screen.
        if (waiting) _override = true;
        
        source.sprite = feliz;
    }

    public void Angry(UI.Image source)
    {
        if (waiting) _override = true;
        
        source.sprite = bravo;
    }

    private async void TimeToNormalSprite(UI.Image source, int normalID)
    {
        if (_override) return;
        
        waiting = true;

        await UniTask.Delay(2000);

        if (_override) return;
        source.sprite = normal;
            
        waiting = _override = false;
    }
}
