using UnityEngine;

/// <summary>
/// Follows one finger for PlayerCar_Script and turns it into the pedal state that the script's
/// statics hold. Positions are tested against the script's rects in GUI space (top-left origin).
/// </summary>
public class TouchTracker
{
    public int fingerId;
    public bool isDirty;
    private bool onForward;
    private bool onBrake;

    /// <summary>
    /// A finger that begins on the gear toggle flips the gear once.
    /// </summary>
    public TouchTracker(Touch touch)
    {
        fingerId = touch.fingerId;
        if (PlayerCar_Script.tglbtnParkingRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
        {
            PlayerCar_Script.isParkingGear = !PlayerCar_Script.isParkingGear;
        }
        Update(touch);
    }

    public virtual void Clean()
    {
        isDirty = false;
    }

    public virtual void Update(Touch touch)
    {
        isDirty = true;
        Vector2 position = new Vector2(touch.position.x, Screen.height - touch.position.y);
        bool down = touch.phase != TouchPhase.Ended;
        Hold(down && PlayerCar_Script.btnForwardRect.Contains(position), down && PlayerCar_Script.btnBrakeRect.Contains(position));
    }

    public virtual void End()
    {
        Hold(false, false);
    }

    /// <summary>
    /// Presses the accelerator (1 in the forward gear, -1 in reverse) and the brake (1000, the
    /// script's own brake torque) under the finger, and releases what it held and has left.
    /// </summary>
    private void Hold(bool forward, bool brake)
    {
        if (forward || onForward)
        {
            PlayerCar_Script.ForwardButtonPressed = forward;
            PlayerCar_Script.throttleValue = forward ? (PlayerCar_Script.isParkingGear ? 1 : -1) : 0;
        }
        if (brake || onBrake)
        {
            PlayerCar_Script.BrakeButtonPressed = brake;
            PlayerCar_Script.brakeValue = brake ? 1000 : 0;
        }
        onForward = forward;
        onBrake = brake;
    }
}
