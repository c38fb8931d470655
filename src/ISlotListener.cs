/// <summary>
/// Receives a callback with the slot whose contents changed.
/// </summary>
public interface ISlotListener
{
    public void OnSlotChanged(Slot slot);
}
