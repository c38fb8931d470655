using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A weighed prop the player drags: pressed, it leaves its slot and is held; dragged, it follows
/// the pointer; let go where no slot took it, it goes back to where it started.
/// </summary>
public class Prop : MonoBehaviour, IDraggable, IPointerDownHandler, IDragHandler, IEndDragHandler
{
    public enum States { Free, Held, InSlot }

    public float weight;
    [HideInInspector] public Slot slot;
    private Transform startParent;
    private Vector3 startPosition;

    public States State { get; set; }
    public float Height => ((RectTransform) transform).sizeDelta.y;
    public float Width => ((RectTransform) transform).sizeDelta.x;
    public float Weight { get => weight; set => weight = value; }
    public float Scale { get => transform.localScale.x; set => transform.localScale = Vector3.one * value; }
    public Vector3 Position { get => transform.position; set => transform.position = value; }
    public bool interactable { get; set; } = true;

    private void Awake()
    {
        startParent = transform.parent;
        startPosition = transform.localPosition;
    }

    public void RemoveFromSlot()
    {
        if (slot == null) return;
        var oldSlot = slot;
        slot = null;
        State = States.Free;
        oldSlot.Remove(this);
    }

    public void ResetState()
    {
        RemoveFromSlot();
        transform.SetParent(startParent);
        transform.localPosition = startPosition;
        State = States.Free;
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!interactable) return;
        RemoveFromSlot();
        State = States.Held;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (State == States.Held)
            Position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A slot that took the prop has already set it InSlot.
        if (State == States.Held)
            ResetState();
    }
}
