/*
 * States of the slot stop button, which Slots stores in LocalData.canStop.
 */
namespace DataPersistence
{
    public enum StopButtonState
    {
        Hidden,
        Enabled,
        Disabled
    }
}
