using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A place where props are dropped. Its weight is the sum of the props it holds, and every change
/// is told to its listeners.
/// </summary>
public class Slot : MonoBehaviour, IDropHandler
{
    public float weight;
    private readonly List<Prop> props = new List<Prop>();
    private readonly List<ISlotListener> listeners = new List<ISlotListener>();

    public void AddListener(ISlotListener listener)
    {
        listeners.Add(listener);
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null) return;
        var prop = eventData.pointerDrag.GetComponent<Prop>();
        // Only a prop that is being held can be dropped in.
        if (prop == null || prop.State != Prop.States.Held) return;

        prop.slot = this;
        prop.State = Prop.States.InSlot;
        prop.transform.SetParent(transform);
        prop.transform.localPosition = Vector3.zero;
        props.Add(prop);
        Changed();
    }

    public void Remove(Prop prop)
    {
        props.Remove(prop);
        Changed();
    }

    private void Changed()
    {
        weight = 0;
        foreach (var prop in props)
            weight += prop.weight;

        foreach (var listener in listeners)
            listener.OnSlotChanged(this);
    }
}
