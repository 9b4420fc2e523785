/*
 * Polls an XInput gamepad every FixedUpdate and turns it into player movement, rotation and
 * UnityEvents. CheckGamePad runs first on each step and shifts the last reading into prevState, so
 * every press, hold and release event below is an edge found by comparing the two readings. While
 * Paused is false, the left stick moves Player.INSTANCE and the right stick turns it. Pause is
 * toggled by Event_Manager delegates subscribed in Start and removed in OnDestroy. Vibrate drives
 * the motors from a coroutine on the same pad index.
 */
using System.Collections;
using System.Collections.Generic;
using XInputDotNetPure;
using UnityEngine;
using UnityEngine.Events;

public class PlayerInput : MonoBehaviour
{

    [SerializeField]
    private bool Paused;

    public float movementSpeed;
    /// <summary>
    /// Stays false until CheckGamePad finds a connected pad; until then playerIndex keeps its
    /// default value.
    /// </summary>
    bool playerIndexSet = false;
    PlayerIndex playerIndex;
    GamePadState state;
    /// <summary>
    /// The previous poll's reading; the edge tests compare it with state, which holds the newest
    /// poll.
    /// </summary>
    GamePadState prevState;

    [System.Serializable]
    public struct FaceButtons
    {
        public UnityEvent xButtonPressed;
        public UnityEvent yButtonPressed;
        public UnityEvent bButtonPressed;
        public UnityEvent aButtonPressed;

        public UnityEvent xButtonReleased;
        public UnityEvent yButtonReleased;
        public UnityEvent bButtonReleased;
        public UnityEvent aButtonReleased;
    }

    /// <summary>
    /// These fields are rewritten on every unpaused FixedUpdate and are shown in the inspector only
    /// for watching.
    /// </summary>
    [Header("Read Only Values")]
    [ReadOnly]
    public Vector2 movementVector;

    [ReadOnly]
    public Vector2 rotationVector;

    [ReadOnly]
    public float rotationAngle;

    [Header("Events")]
    public FaceButtons faceButtonEvents;

    [System.Serializable]
    public struct TriggerButtons
    {
        public UnityEvent leftTriggerPressed;
        public UnityEvent rightTriggerPressed;

        public UnityEvent leftTriggerReleased;
        public UnityEvent rightTriggerRelease;

        public UnityEvent leftTriggerHeldDown;
        public UnityEvent rightTriggerHeldDown;
    }
    public TriggerButtons triggerButtonEvents;

    [System.Serializable]
    public struct BumperButtons
    {
        public UnityEvent leftBumperPressed;
        public UnityEvent rightBumperPressed;

        public UnityEvent leftBumperReleased;
        public UnityEvent rightBumperReleased;

        public UnityEvent leftBumperHeldDown;
        public UnityEvent rightBumperHeldDown;
    }
    public BumperButtons bumperButtonEvents;

    [Tooltip("How far down does the trigger have to be before input is detected?")]
    public float triggerThreshold = .2f;

    private void Start()
    {
        Event_Manager.pause_ActivateFunctions += StartPause;
        Event_Manager.pause_DeactivateFunctions += UnPause;

        //load values from skills
        PlayerStats.INSTANCE.LoadStats();
        // Needs PlayerStats.INSTANCE to have loaded in its Awake; the SPEED slot of SkillValue
        // holds the saved speed, which is 10 when defaults were created.
        movementSpeed = PlayerStats.INSTANCE.SkillValue[(int)(PlayerStats.Upgrade.SPEED)];

    }
    private void OnDestroy()
    {
        Event_Manager.pause_ActivateFunctions -= StartPause;
        Event_Manager.pause_DeactivateFunctions -= UnPause;
    }
    private void StartPause()
    {
        Paused = true;
    }
    private void UnPause()
    {
        Paused = false;
    }
    private void FixedUpdate()
    {
        // Polled even while paused so prevState stays current; a button held across unpause raises
        // no new press, and edges that happen during pause are dropped.
        CheckGamePad();

        if (!Paused)
        {
            //Left joystick to move the character
            movementVector = new Vector2(state.ThumbSticks.Left.X, state.ThumbSticks.Left.Y);

            rotationVector = new Vector2(state.ThumbSticks.Right.X, state.ThumbSticks.Right.Y);
            // Atan2 gives -180 to 180 degrees and negatives are shifted up, so a stick pointing
            // down (0, -1) gives -90, then 270.
            rotationAngle = Mathf.Atan2(rotationVector.y,
                                        rotationVector.x) * Mathf.Rad2Deg;

            //if angle is negative, convert to positive
            if (rotationAngle < 0)
            {
                rotationAngle += 360;
            }

            // A centred stick yields Atan2(0,0) = 0, so skipping an angle of 0 keeps the last
            // facing when the stick is released.
            if (rotationAngle != 0)
            {
                Player.INSTANCE.transform.rotation = Quaternion.Euler(new Vector3(
                                                                 0, 0, rotationAngle));
            }

            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so movementSpeed is in
            // units per second at full stick deflection.
            Player.INSTANCE.transform.position += new Vector3(
                         movementVector.x * movementSpeed * Time.deltaTime,
                         movementVector.y * movementSpeed * Time.deltaTime,
                         0);

            //face buttons
            //keydown 
            if (prevState.Buttons.A == ButtonState.Released && state.Buttons.A == ButtonState.Pressed)
            {
                faceButtonEvents.aButtonPressed.Invoke();
            }
            if (prevState.Buttons.X == ButtonState.Released && state.Buttons.X == ButtonState.Pressed)
            {
                faceButtonEvents.xButtonPressed.Invoke();
            }
            if (prevState.Buttons.Y == ButtonState.Released && state.Buttons.Y == ButtonState.Pressed)
            {
                faceButtonEvents.yButtonPressed.Invoke();
            }
            if (prevState.Buttons.B == ButtonState.Released && state.Buttons.B == ButtonState.Pressed)
            {
                faceButtonEvents.bButtonPressed.Invoke();
            }

            //keyup
            if (prevState.Buttons.A == ButtonState.Pressed && state.Buttons.A == ButtonState.Released)
            {
                faceButtonEvents.aButtonReleased.Invoke();
            }
            if (prevState.Buttons.X == ButtonState.Pressed && state.Buttons.X == ButtonState.Released)
            {
                faceButtonEvents.xButtonReleased.Invoke();
            }
            if (prevState.Buttons.Y == ButtonState.Pressed && state.Buttons.Y == ButtonState.Released)
            {
                faceButtonEvents.yButtonReleased.Invoke();
            }
            if (prevState.Buttons.B == ButtonState.Pressed && state.Buttons.B == ButtonState.Released)
            {
                faceButtonEvents.bButtonReleased.Invoke();
            }


            //Trigger Button
            if (prevState.Triggers.Left < triggerThreshold && state.Triggers.Left >= triggerThreshold)
            {
                // Pressed fires on the step where the value first reaches triggerThreshold from
                // below, for example 0.1 then 0.3 with the default of 0.2.
                triggerButtonEvents.leftTriggerPressed.Invoke();
            }
            if (prevState.Triggers.Right < triggerThreshold && state.Triggers.Right >= triggerThreshold)
            {
                triggerButtonEvents.rightTriggerPressed.Invoke();
            }
            // Held fires only when both polls are at or above the threshold, so the first step of
            // a press raises pressed but not held.
            if (prevState.Triggers.Left >= triggerThreshold && state.Triggers.Left >= triggerThreshold)
            {
                triggerButtonEvents.leftTriggerHeldDown.Invoke();
            }
            if (prevState.Triggers.Right >= triggerThreshold && state.Triggers.Right >= triggerThreshold)
            {
                triggerButtonEvents.rightTriggerHeldDown.Invoke();
            }
            if (prevState.Triggers.Left >= triggerThreshold && state.Triggers.Left < triggerThreshold)
            {
                triggerButtonEvents.leftTriggerReleased.Invoke();
            }
            if (prevState.Triggers.Right >= triggerThreshold && state.Triggers.Right < triggerThreshold)
            {
                triggerButtonEvents.rightTriggerRelease.Invoke();
            }

            //Bumper button
            if (prevState.Buttons.LeftShoulder == ButtonState.Released && state.Buttons.LeftShoulder == ButtonState.Pressed)
            {
                bumperButtonEvents.leftBumperPressed.Invoke();
            }
            if (prevState.Buttons.RightShoulder == ButtonState.Released && state.Buttons.RightShoulder == ButtonState.Pressed)
            {
                bumperButtonEvents.rightBumperPressed.Invoke();
            }
            // Bumpers follow the same pressed, held and released pattern as the triggers, but use
            // button states instead of a threshold.
            if (prevState.Buttons.LeftShoulder == ButtonState.Pressed && state.Buttons.LeftShoulder == ButtonState.Pressed)
            {
                bumperButtonEvents.leftBumperHeldDown.Invoke();
            }
            if (prevState.Buttons.RightShoulder == ButtonState.Pressed && state.Buttons.RightShoulder == ButtonState.Pressed)
            {
                bumperButtonEvents.rightBumperHeldDown.Invoke();
            }
            if (prevState.Buttons.LeftShoulder == ButtonState.Pressed && state.Buttons.LeftShoulder == ButtonState.Released)
            {
                bumperButtonEvents.leftBumperReleased.Invoke();
            }
            if (prevState.Buttons.RightShoulder == ButtonState.Pressed && state.Buttons.RightShoulder == ButtonState.Released)
            {
                bumperButtonEvents.rightBumperReleased.Invoke();
            }

        }


    }
    public void CheckGamePad()
    {
        // Rescans when no pad has been chosen yet or when the pad seen in the last poll was
        // disconnected.
        if (playerIndexSet == false || prevState.IsConnected == false)
        {
            // The loop does not stop at the first hit, so with pads at indices 0 and 2 the pad at
            // index 2 is chosen.
            for (int i = 0; i < 4; ++i)
            {
                PlayerIndex testPlayerIndex = (PlayerIndex)i;
                GamePadState testState = GamePad.GetState(testPlayerIndex);
                if (testState.IsConnected)
                {
                    Debug.Log(string.Format("GamePad found {0}", testPlayerIndex));
                    playerIndex = testPlayerIndex;
                    playerIndexSet = true;
                }
            }
        }

        prevState = state;
        state = GamePad.GetState(playerIndex);
    }

    public void Vibrate(float leftMotor, float rightMotor, int timeMillis)
    {
        StartCoroutine(Vibration(leftMotor, rightMotor, timeMillis));
    }

    IEnumerator Vibration(float leftMotor, float rightMotor, float timeMillis)
    {
        // Converts milliseconds to seconds: 500 gives an end time half a second ahead.
        float endTime = Time.time + (timeMillis / 1000f);

        while (Time.time < endTime)
        {
            // The motor speeds are reapplied every frame until the end time, and then both motors
            // are zeroed.
            GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
            yield return null;
        }
        GamePad.SetVibration(playerIndex, 0, 0);

        yield break;
    }

    public void StopAllVibrations()
    {
        // Stops every coroutine on this component, including any running vibration loops; their
        // own zeroing step never runs, so the motors are zeroed here.
        StopAllCoroutines();
        GamePad.SetVibration(playerIndex, 0, 0);
    }

    /// <summary>
    /// Returns the trigger value. True for left trigger, false for right trigger.
    /// </summary>
    /// <param name="left"></param>
    /// <returns></returns>
    public float GetTriggerValue(bool left = true)
    {
        // Reads the last polled state, so the value is the one taken at the most recent
        // FixedUpdate.
        if (left)
            return state.Triggers.Left;
        else
            return state.Triggers.Right;
    }

}
