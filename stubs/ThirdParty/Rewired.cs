// Stand-in for Rewired (a third-party input plug-in): players whose buttons, axes and vibration the host sets.
#pragma warning disable
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public sealed class PlayerHelper
        {
            private readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();
            public Player GetPlayer(int playerId)
            {
                Player p;
                // Any id gets a player here, created on first use; Rewired returns null for an id
                // that has no player.
                if (!byId.TryGetValue(playerId, out p)) { p = new Player(); byId[playerId] = p; }
                return p;
            }
            internal void ResetAll() { foreach (var p in byId.Values) p.ResetState(); }
        }

        private static readonly PlayerHelper s_players = new PlayerHelper();
        static ReInput() { StandIn.Host.OnReset += Reset; }
        public static PlayerHelper players { get { return s_players; } }

        // Stand-in: clears every player's buttons, axes, vibration and controllers (tests call it between cases; Host.Reset does too).
        public static void Reset() { s_players.ResetAll(); }

        internal static int initialInstanceId = 1;
    }

    public class Player
    {
        public sealed class ControllerHelper
        {
            internal readonly List<Controller> list = new List<Controller>();
            public IEnumerable<Controller> Controllers { get { return list; } }
            // Stand-in: lets the host/tests assign a controller to the player.
            public void AddController(Controller controller) { if (controller != null && !list.Contains(controller)) list.Add(controller); }
        }

        private sealed class ButtonState { public bool pressed; public int downFrame = int.MinValue; public int upFrame = int.MinValue; }

        private readonly Dictionary<string, ButtonState> buttons = new Dictionary<string, ButtonState>();
        private readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private readonly Dictionary<int, float> vibration = new Dictionary<int, float>();
        private readonly ControllerHelper m_controllers = new ControllerHelper();

        public ControllerHelper controllers { get { return m_controllers; } }

        private static int StepFrame()
        {
            return StandIn.Host.InStep ? UnityEngine.Time.frameCount : UnityEngine.Time.frameCount + 1;
        }

        // Stand-in setter: presses or releases a button action.
        public void SetButton(string action, bool down)
        {
            ButtonState s;
            if (!buttons.TryGetValue(action, out s)) { s = new ButtonState(); buttons[action] = s; }
            if (down == s.pressed) return;
            s.pressed = down;
            if (down) s.downFrame = StepFrame(); else s.upFrame = StepFrame();
        }

        // Stand-in setter: sets an axis action's value.
        public void SetAxis(string action, float value) { axes[action] = value; }

        public bool GetButton(string actionName)
        {
            ButtonState s;
            return buttons.TryGetValue(actionName, out s) && s.pressed;
        }

        public bool GetButtonDown(string actionName)
        {
            ButtonState s;
            return buttons.TryGetValue(actionName, out s) && s.pressed && UnityEngine.Time.frameCount == s.downFrame;
        }

        // Like Rewired, the action's value combines its element maps: a held button counts as 1,
        // and whichever of button and axis has the larger magnitude wins.
        public float GetAxis(string actionName)
        {
            float a;
            axes.TryGetValue(actionName, out a);
            float b = GetButton(actionName) ? 1f : 0f;
            return System.Math.Abs(a) >= b ? a : b;
        }

        /// <summary>
        /// This gives the same value as GetAxis here; Rewired's raw value skips the calibration,
        /// such as dead zone and sensitivity, that GetAxis applies.
        /// </summary>
        public float GetAxisRaw(string actionName) { return GetAxis(actionName); }

        /// <summary>
        /// This body is empty; Rewired removes every input event delegate registered on the player.
        /// </summary>
        public void ClearInputEventDelegates() { }

        public void SetVibration(int motorIndex, float motorLevel)
        {
            // The clamped level is only stored for GetVibration; unlike Rewired, this stub drives
            // no controller motor.
            vibration[motorIndex] = motorLevel < 0f ? 0f : (motorLevel > 1f ? 1f : motorLevel);
        }

        public float GetVibration(int motorIndex)
        {
            float v;
            return vibration.TryGetValue(motorIndex, out v) ? v : 0f;
        }

        internal void ResetState()
        {
            buttons.Clear();
            axes.Clear();
            vibration.Clear();
            m_controllers.list.Clear();
        }
    }

    public class Controller
    {
        public Controller() { }
        public bool enabled { get; set; } = true;
    }

    public struct AxisCalibrationData
    {
    }

    public abstract class InputManager_Base : UnityEngine.MonoBehaviour
    {
        public bool isEditor;
        public Rewired.Platforms.EditorPlatform editorPlatform;
        public Rewired.Platforms.Platform platform;
        public Rewired.Platforms.WebplayerPlatform webplayerPlatform;
        public Rewired.Utils.Interfaces.IExternalTools externalTools { get; private set; }

        protected int ReInput_InitialInstanceId { get { return ReInput.initialInstanceId; } }

        protected abstract void DetectPlatform();
        protected abstract void CheckRecompile();
        protected abstract Rewired.Utils.Interfaces.IExternalTools GetExternalTools();

        // As Rewired does when it starts: detect the platform, check for a recompile, fetch the external tools.
        protected virtual void Awake()
        {
            DetectPlatform();
            CheckRecompile();
            externalTools = GetExternalTools();
        }
    }

    namespace ControllerExtensions
    {
        internal static class ControllerExtensionsHolder { }
    }
}

namespace Rewired.Platforms
{
    public enum Platform
    {
        Unknown, Windows
    }

    public enum EditorPlatform { None }

    public enum WebplayerPlatform { None }
}

namespace Rewired.Utils.Interfaces
{
    public interface IExternalTools { }
}

namespace Rewired.Utils
{
    public class ExternalTools : Rewired.Utils.Interfaces.IExternalTools
    {
        public ExternalTools() { }
    }
}

namespace Rewired.Extensions
{
    public static class CSharpRecompileCheck
    {
        public static void Check(int reInputInitialInstanceId) { }
    }
}

namespace Rewired.Integration.UnityUI
{
    public abstract class RewiredPointerInputModule : UnityEngine.EventSystems.UIBehaviour { }

    public class RewiredStandaloneInputModule : RewiredPointerInputModule { }
}
