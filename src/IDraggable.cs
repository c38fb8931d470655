/*
 * Describes an object the player can drag: its state, size, weight, scale and position, whether it
 * takes input, and how it leaves a slot, resets or is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IDraggable
{
    public Prop.States State { get; set; }
    public float Height { get; }
    public float Width { get; }
    public float Weight { get; set; }
    public float Scale { get; set; }
    public Vector3 Position { get; set; }
    public bool interactable { get; set; }
    public bool isActiveAndEnabled { get; }

    public void RemoveFromSlot();
    public void ResetState();
    public void Destroy();
    public void OnPointerDown(PointerEventData eventData);
}
