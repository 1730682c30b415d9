/*
 * Defines the LED blink states and the plugin contract: a named plugin that is asked to show one
 * state for the device at a given bus, device and function.
 */
namespace IAStorEnclosurePlugin
{
    public enum BlinkState
    {
        eStateNormal = 0x0,
        eStateLocate = 0x1,
        eStateLocateOff = 0x2,
        eStateFailed = 0x3,
        eStateRebuild = 0x4,
        eStateHotSpare = 0x5,
        eStatePFA = 0x6,
        eStateCriticalArray = 0x7,
        eStateFailedArray = 0x8,
    };

    public interface LedEnclosurePlugin
    {
        string Name { get; }
        bool Blink(BlinkState State, byte Bus, byte Device, byte Function);
    }
}
