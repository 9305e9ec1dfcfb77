/*
 * Turns an on-screen button into one of UniversalInput's static key flags. PressEvent sets the
 * flag picked by buttonType to true and ReleaseEvent sets it back to false. The flag stays held
 * between the two calls, as a physical key would. Callers must pair every press with a release, or
 * the key stays on.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour 
{
    /// <summary>
    /// Both switches cover all nine values; a new value needs a case in both methods, or that
    /// button changes nothing.
    /// </summary>
    public enum Type { Left, Right, Up, Down, Nitro, Skip, Prev, Pause, Reset };

    public Type buttonType;

    public void PressEvent()
    {
        // One shared value for every case keeps the two methods identical except for true versus
        // false.
        bool state = true;

        switch (buttonType)
        {
            case Type.Left:
                UniversalInput.LeftKey = state;
                break;
            case Type.Right:
                UniversalInput.RightKey = state;
                break;
            case Type.Up:
                UniversalInput.UpKey = state;
                break;
            case Type.Down:
                UniversalInput.DownKey = state;
                break;
            case Type.Nitro:
                UniversalInput.NitroKey = state;
                break;
            case Type.Prev:
                UniversalInput.PrevKey = state;
                break;
            case Type.Skip:
                UniversalInput.SkipKey = state;
                break;
            case Type.Pause:
                UniversalInput.PauseKey = state;
                break;
            case Type.Reset:
                UniversalInput.ResetKey = state;
                break;
        }
    }

    public void ReleaseEvent()
    {
        bool state = false;

        switch (buttonType)
        {
            case Type.Left:
                UniversalInput.LeftKey = state;
                break;
            case Type.Right:
                UniversalInput.RightKey = state;
                break;
            case Type.Up:
                UniversalInput.UpKey = state;
                break;
            case Type.Down:
                UniversalInput.DownKey = state;
                break;
            case Type.Nitro:
                UniversalInput.NitroKey = state;
                break;
            case Type.Prev:
                UniversalInput.PrevKey = state;
                break;
            case Type.Skip:
                UniversalInput.SkipKey = state;
                break;
            case Type.Pause:
                UniversalInput.PauseKey = state;
                break;
            case Type.Reset:
                UniversalInput.ResetKey = state;
                break;
        }
    }
}
