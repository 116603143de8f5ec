using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, in the shape of the class that Unity generates from them.
/// </summary>
public class PlayerInput
{
    public BallActions Ball { get; } = new BallActions();

    public class BallActions
    {
        // The camera's turn axis.
        public InputAction Camera { get; } = new InputAction("Camera", InputActionType.Value, "<Gamepad>/rightStick/x");

        // Brings the default camera back.
        public InputAction Defcam { get; } = new InputAction("Defcam", InputActionType.Button, "<Gamepad>/rightStickPress");
    }
}
