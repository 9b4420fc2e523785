// Stand-in for the XInput pad library and the pad itself: not the library's code, only what
// PlayerInput calls. The host plugs a state into a slot and reads back the motors.
namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadThumbSticks ThumbSticks;
        public GamePadButtons Buttons;
        public GamePadTriggers Triggers;
    }

    public struct GamePadThumbSticks
    {
        public StickValue Left;
        public StickValue Right;

        public struct StickValue
        {
            public float X;
            public float Y;
        }
    }

    public struct GamePadButtons
    {
        public ButtonState A;
        public ButtonState B;
        public ButtonState X;
        public ButtonState Y;
        public ButtonState LeftShoulder;
        public ButtonState RightShoulder;
    }

    public struct GamePadTriggers
    {
        public float Left;
        public float Right;
    }

    public static class GamePad
    {
        private static readonly GamePadState[] slots = new GamePadState[4];
        private static readonly float[,] motors = new float[4, 2];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return slots[(int)playerIndex];
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            motors[(int)playerIndex, 0] = leftMotor;
            motors[(int)playerIndex, 1] = rightMotor;
        }

        /// <summary>The host's side: plugs the pad's state into a slot (default: nothing connected).</summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            slots[(int)playerIndex] = state;
        }

        /// <summary>The host's side: the left and right motors' values in a slot.</summary>
        public static float GetVibration(PlayerIndex playerIndex, bool left)
        {
            return motors[(int)playerIndex, left ? 0 : 1];
        }
    }
}
