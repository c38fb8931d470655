/*
 * Holds a catalogue of named items with sprite and weight in kilograms, and applies one chosen
 * item to a slot's display. Awake fills the catalogue from the Sprites array by position, then
 * applies the ItemType set on the component; SetItemType copies the sprite to the item and its
 * ghost, hands the weight to the item's Prop, and for a discovered item replaces the weight input
 * with a readable label.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ItemPlace : MonoBehaviour
{
    /// <summary>
    /// Immutable pairing of an item's sprite with its weight in kilograms.
    /// </summary>
    public struct Item
    {
        public Sprite Image { get; }
        public float Weight { get; }
        public Item(Sprite image, float weight) { Image = image; Weight = weight; }
    }

    public Dictionary<string, Item> ItemTypes = new Dictionary<string, Item>();
    public Sprite[] Sprites;
    public GameObject item;
    public Image ghost;
    public GameObject weightArea;
    public TextMeshProUGUI text;
    public GameObject textArea;
    public string ItemType;
    private void Awake()
    {
        // Entry order fixes which Sprites index each name uses, so the array must match it; a
        // short array throws IndexOutOfRangeException, which is logged, and every name after the
        // failing one is left out.
        try
        {
            ItemTypes.Add("pa", new Item(Sprites[0], 4f));
            ItemTypes.Add("lata", new Item(Sprites[1], 4f));
            ItemTypes.Add("jarra", new Item(Sprites[2], 3.5f));
            ItemTypes.Add("vaso", new Item(Sprites[3], 3.5f));
            ItemTypes.Add("guarda-sol", new Item(Sprites[4], 2.0f));
            ItemTypes.Add("maleta", new Item(Sprites[5], 2.0f));
            ItemTypes.Add("corda", new Item(Sprites[6], 1.5f));
            ItemTypes.Add("cofre", new Item(Sprites[7], 1.5f));
            ItemTypes.Add("panela", new Item(Sprites[8], 1f));
            ItemTypes.Add("ouro", new Item(Sprites[9], 1f));
            ItemTypes.Add("lampada-magica", new Item(Sprites[10], 1f));
            ItemTypes.Add("caneca", new Item(Sprites[11], 0.250f));
            ItemTypes.Add("relogio", new Item(Sprites[12], 0.250f));
            ItemTypes.Add("chapeu", new Item(Sprites[13], 0.350f));
            ItemTypes.Add("leque", new Item(Sprites[14], 0.350f));
            ItemTypes.Add("colar", new Item(Sprites[15], 0.050f));
            ItemTypes.Add("colher", new Item(Sprites[16], 0.050f));
            ItemTypes.Add("cubo", new Item(Sprites[17], 0.100f));
            ItemTypes.Add("bola", new Item(Sprites[18], 0.100f));
            ItemTypes.Add("binoculo", new Item(Sprites[19], 0.740f));
            ItemTypes.Add("lanterna", new Item(Sprites[20], 0.740f));
            ItemTypes.Add("lamparina", new Item(Sprites[21], 0.460f));
            ItemTypes.Add("livro", new Item(Sprites[22], 0.460f));
            ItemTypes.Add("azeitona", new Item(Sprites[23], 0.460f));
            ItemTypes.Add("protetor", new Item(Sprites[24], 0.440f));
            ItemTypes.Add("tapete", new Item(Sprites[25], 0.440f));
            ItemTypes.Add("boia", new Item(Sprites[26], 0.020f));
            ItemTypes.Add("caneta", new Item(Sprites[27], 0.020f));
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        // Runs after the catalogue is built; an ItemType that is not a key throws
        // KeyNotFoundException here.
        SetItemType(ItemType);
    }

    public void SetItemType(string type, bool discovered = false)
    {
        ItemType = type;

        item.GetComponent<Image>().sprite = ItemTypes[type].Image;
        var weight = ItemTypes[type].Weight;
        item.GetComponent<Prop>().weight = weight;

        ghost.sprite = ItemTypes[type].Image;

        if (!discovered) return;
        weightArea.GetComponent<TMP_InputField>().enabled = false;
        textArea.SetActive(false);
        // Weights of one kilogram or more print in kg, lighter ones in grams: 4 prints 4 kg, 0.25
        // prints 250 g.
        text.text = weight >= 1f ? weight + " kg" : weight * 1000 + " g";
    }
}
