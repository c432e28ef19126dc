using UnityEngine;
using System.Text.RegularExpressions;
using Rewired.Utils;
using Rewired.Utils.Interfaces;

namespace Rewired {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class InputManager : InputManager_Base {

        public InputManager() : base() {
        }

        protected override void DetectPlatform() {
            editorPlatform = Rewired.Platforms.EditorPlatform.None;
            platform = Rewired.Platforms.Platform.Unknown;
            webplayerPlatform = Rewired.Platforms.WebplayerPlatform.None;
            isEditor = false;

            string deviceName = SystemInfo.deviceName ?? string.Empty;
            string deviceModel = SystemInfo.deviceModel ?? string.Empty;

            #region Windows

            #region Windows Player Platforms

            platform = Rewired.Platforms.Platform.Windows;
            
            #endregion

            #region Special Windows Player Input Sources

            #endregion

            #endregion
        }

        protected override void CheckRecompile() {
            // Check for recompile
            #if USE_SCRIPTING_DEFINE_SYMBOLS || (!REWIRED_DLL && (UNITY_EDITOR || DEBUG))
            Rewired.Extensions.CSharpRecompileCheck.Check(this.ReInput_InitialInstanceId);
            #endif
        }

        protected override IExternalTools GetExternalTools() {
            return new Rewired.Utils.ExternalTools();
        }

        private bool CheckDeviceName(string searchPattern, string deviceName, string deviceModel) {
            return Regex.IsMatch(deviceName, searchPattern, RegexOptions.IgnoreCase) ||
                Regex.IsMatch(deviceModel, searchPattern, RegexOptions.IgnoreCase);
        }
    }
}
