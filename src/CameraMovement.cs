/*
 * Makes the camera rig follow the player and turn about the vertical axis from a camera input
 * action, while a second action snaps it back to its default heading. Awake creates the input
 * actions, OnEnable enables and subscribes them, and OnDisable releases them; Update turns input
 * into a direction that FixedUpdate applies.
 */
using UnityEngine.InputSystem;
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public Transform playerObject;
    public GameObject JoyStickControl, ButtonControls;
    public float smoothSpeed = 0.125f, RotateSpeed = 0.2f, RotateDirection;
    private PlayerInput playerControls;
    private InputAction myCam;
    private InputAction defCam;

    private void Awake()
    {
        playerControls = new PlayerInput();

        // A saved 1 shows the joystick; otherwise the joystick is hidden and the buttons are
        // switched on only on mobile.
        if (PlayerPrefs.GetInt("Joystick", 0) == 1)
        {
            ButtonControls.SetActive(false);
            JoyStickControl.SetActive(true);
        }
        else
        {
            JoyStickControl.SetActive(false);

            if(Application.isMobilePlatform)
            {
                ButtonControls.SetActive(true);
            }
        }
    }

    private void OnEnable()
    {
        myCam = playerControls.Ball.Camera;
        myCam.Enable();

        defCam = playerControls.Ball.Defcam;
        defCam.Enable();
        defCam.performed += DefCam_performed;
    }

    private void DefCam_performed(InputAction.CallbackContext obj)
    {
        RotateDirection = 0f;
        this.transform.rotation = Quaternion.identity;
    }

    private void OnDisable()
    {
        myCam.Disable();
        defCam.Disable();
        defCam.performed -= DefCam_performed;
    }

    private void Update()
    {
        // Only the input's sign matters, so analog strength does not change turn speed.
        var TurnInput = myCam.ReadValue<float>();

        if (TurnInput > 0)
        {
            RotateDirection = 1f;
        }
        else if (TurnInput < 0)
        {
            RotateDirection = -1f;
        }
        else
        {
            RotateDirection = 0f;
        }
    }

    private void FixedUpdate()
    {
        Vector3 PlayerPosition = playerObject.position;
        // Closes a fixed fraction of the gap each physics step, not scaled by time; with 0.125, a
        // camera 8 units behind ends up 7 behind.
        Vector3 SmoothedPosition = Vector3.Lerp(transform.position, PlayerPosition, smoothSpeed);
        transform.position = SmoothedPosition;

        // With RotateSpeed 0.2 this turns 0.2 degrees per physics step.
        transform.Rotate(0f, RotateSpeed * RotateDirection, 0f);
    }
}
