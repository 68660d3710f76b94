/*
 * Builds a DPI-scaled on-screen menu for mobile that switches the camera between aerial,
 * point-and-click, ground-plane and automatic navigation, and switches point-and-click between
 * touch and gyro input. Awake creates GUITexture objects for two panels of buttons. Start looks up
 * the managers, subscribes to static events and adds a disabled gyro component next to the mouse
 * component. Each frame, Update swaps every button between its Normal and Active texture and shows
 * the control-mode panel only when it applies. OnGUI hit-tests presses and changes
 * `_groundPlaneModeEnabled`, `_currentControlMode` and the navigation mode, which Update and
 * IsMouseOnGUI then read; Start must run before these because it assigns the managers they use.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Assets.Scripts;
using Assets.elbeNorToolbox.Plugins.Extensions;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Navigation.Scripts {
    public class MobileGUI : AGUIProvider {
        [SuppressMessage("ReSharper", "DelegateSubtraction")]
        [UsedImplicitly]
        void Awake() {
            // When Screen.dpi reports zero, the scale is 1. Otherwise screen DPI is divided by
            // DesignDPI and rounded to one decimal. For example, 326 / 240 = 1.358 becomes 13.58,
            // rounds to 14, and gives 1.4; on an iPad this is multiplied by 1.4 again, giving
            // 1.96.
            var dpiMod     = (Math.Abs(Screen.dpi)  < float.Epsilon ? 1 : Mathf.Round(Screen.dpi / DesignDPI * 10) / 10) * (PlatformUtils.IsIpad() ? 1.4f : 1);
            _menuBG        = new GameObject("GUI BG").AddComponent<GUITexture>();
            // Backgrounds are prepared with 1 and buttons with 2, so the two kinds of texture are
            // kept apart by this argument.
            _menuBG.transform.PrepareForGUI(1);
            _menuBG.PrepareForAlignment(Background, GUITextureExtension.EAlignment.TopLeft, MenuPos * dpiMod, BackgroundSize * dpiMod);

            // Button size, inset, spacing and menu position are all multiplied by the same factor,
            // so the layout keeps its proportions on any screen.
            var textureScale      = NavButtonsSize * dpiMod;
            // The first button starts at the menu origin plus the inset. At a scale of 1 this is
            // (20+24, 20+110) = (44, 130).
            var texturePos        = (ButtonsInset + MenuPos) * dpiMod;
            // The order of this array fixes the top-to-bottom order of the buttons.
            foreach (var buttonsTexture in new[] { AerialButton, InterestPointsButton, GroundPlaneButton, AutomaticButton }) {
                buttonsTexture.Texture = new GameObject("GUI Nav Mode Button").AddComponent<GUITexture>();
                buttonsTexture.Texture.transform.PrepareForGUI(2);
                buttonsTexture.Texture.PrepareForAlignment(buttonsTexture.Normal, GUITextureExtension.EAlignment.TopLeft, texturePos, textureScale);
                // Each next button moves down by one button height plus the spacing: at scale 1, y
                // goes 130, 180, 230, 280.
                texturePos.y += textureScale.y + ButtonsSpacing * dpiMod;
            }

            _modeBG = new GameObject("GUI Control Mode BG").AddComponent<GUITexture>();
            _modeBG.transform.PrepareForGUI(1);
            _modeBG.PrepareForAlignment(ModeBackground, GUITextureExtension.EAlignment.TopLeft, ModeMenuPos * dpiMod, ModeBackgroundSize * dpiMod);

            // The same locals are reused for the second panel, which stacks its two buttons with
            // the same spacing.
            textureScale      = ModeButtonsSize * dpiMod;
            texturePos        = (ModeButtonsInset + ModeMenuPos) * dpiMod;
            foreach (var controlModeTexture in new[] { TactileButton, ImmersiveButton }) {
                controlModeTexture.Texture = new GameObject("GUI Control Mode Button").AddComponent<GUITexture>();
                controlModeTexture.Texture.transform.PrepareForGUI(2);
                controlModeTexture.Texture.PrepareForAlignment(controlModeTexture.Normal, GUITextureExtension.EAlignment.TopLeft, texturePos, textureScale);
                texturePos.y += textureScale.y + ButtonsSpacing * dpiMod;
            }
        }

        [UsedImplicitly]
        void Start() {
            // GroundPlaneCamera must carry a GroundPlaneManager, or Update fails when it
            // dereferences this field.
            _groundPlaneManager = GroundPlaneCamera.GetComponent<GroundPlaneManager>();
            // These handlers are static events, so they are removed again in OnDestroy to stop a
            // destroyed menu from being called.
            GroundPlaneManager.EventClickedPin += OnGroundPlanePinClicked;

            _navigationManager = GetComponent<NavigationManager>();
            PointAndClickGraph.EventShouldSwitchToAutoMode += OnShouldSwitchToAutoMode;
            PointAndClickMouse.EventWouldLikeToMove        += OnWouldLikeToMove;

            // FindObjectsOfTypeAll also returns inactive objects; the first match is taken, and an
            // empty result throws here.
            _mouseControl = Resources.FindObjectsOfTypeAll<PointAndClickMouse>()[0];
            // The gyro component shares the mouse component's object and starts disabled, so that
            // only one of the two drives input.
            _gyroControl  = _mouseControl.gameObject.AddComponent<PointAndClickGyro>();
            _gyroControl.enabled = false;

            GroundPlaneCamera.SetActive(false);
            _groundPlaneModeEnabled = false;

            // _currentControlMode starts at Touch, the default enum value, so this call returns at
            // its first check; the gyro was already disabled above.
            ChangeControlMode(EControlMode.Touch);
        }

        [UsedImplicitly]
        void OnDestroy() {
            PointAndClickMouse.EventWouldLikeToMove        -= OnWouldLikeToMove;
            PointAndClickGraph.EventShouldSwitchToAutoMode -= OnShouldSwitchToAutoMode;
            GroundPlaneManager.EventClickedPin             -= OnGroundPlanePinClicked;
        }

        [UsedImplicitly]
        void Update() {
            // These disable flags are cleared every frame here.
            _navigationManager.MustDisableMouse        = false;
            _navigationManager.MustDisableAutoAnimations = false;
            _groundPlaneManager.MustDisableMouse       = false;

            // The ground-plane manager is enabled exactly while ground-plane mode is on.
            _groundPlaneManager.Enabled = _groundPlaneModeEnabled;
            AerialButton.Texture.texture           = !_groundPlaneModeEnabled && _navigationManager.CurrentNavigationMode == NavigationManager.ENavigationMode.Aerial ? AerialButton.Active : AerialButton.Normal;
            InterestPointsButton.Texture.texture   = !_groundPlaneModeEnabled && _navigationManager.CurrentNavigationMode == NavigationManager.ENavigationMode.PointAndClick ? InterestPointsButton.Active : InterestPointsButton.Normal;
            // The ground-plane button is Active only when the flag is set and the navigation
            // manager is in None, the mode set when ground-plane mode is entered.
            GroundPlaneButton.Texture.texture      = _groundPlaneModeEnabled && _navigationManager.CurrentNavigationMode == NavigationManager.ENavigationMode.None ? GroundPlaneButton.Active : GroundPlaneButton.Normal;
            AutomaticButton.Texture.texture        = !_groundPlaneModeEnabled && _navigationManager.CurrentNavigationMode == NavigationManager.ENavigationMode.PointAndClickAuto ? AutomaticButton.Active : AutomaticButton.Normal;

            bool showControlMode = _navigationManager.CurrentNavigationMode == NavigationManager.ENavigationMode.PointAndClick;
            // The control-mode panel is fully visible only in point-and-click mode on a device
            // with a gyro; otherwise its opacity is 0.
            float modeOpacity = showControlMode && _gyroControl.DeviceHasGyro ? 1 : 0;
            _modeBG.SetOpacity(modeOpacity);
            TactileButton.Texture.SetOpacity(modeOpacity);
            ImmersiveButton.Texture.SetOpacity(modeOpacity);
            TactileButton.Texture.texture          = _currentControlMode == EControlMode.Touch ? TactileButton.Active : TactileButton.Normal;
            ImmersiveButton.Texture.texture        = _currentControlMode == EControlMode.Gyro ? ImmersiveButton.Active : ImmersiveButton.Normal;
        }

        [UsedImplicitly]
        void OnGUI() {
            // OnGUI runs for several event types in a frame, so only the MouseDown event of a
            // left-button press is handled.
            if (Event.current.type != EventType.MouseDown || !Input.GetMouseButtonDown(0)) return;
            // Only the first button hit is acted on, and the navigation buttons are tested before
            // the control-mode buttons.
            if (AerialButton.Texture.HitTest(Input.mousePosition)) {
                // Leaving ground-plane mode hides its camera and returns to touch control before
                // the new navigation mode is set.
                _groundPlaneModeEnabled = false;
                GroundPlaneCamera.SetActive(false);
                ChangeControlMode(EControlMode.Touch);
                _navigationManager.SetCurrentNavigationMode(NavigationManager.ENavigationMode.Aerial, null);
            } else if (InterestPointsButton.Texture.HitTest(Input.mousePosition)) {
                _groundPlaneModeEnabled = false;
                GroundPlaneCamera.SetActive(false);
                ChangeControlMode(EControlMode.Touch);
                _navigationManager.SetCurrentNavigationMode(NavigationManager.ENavigationMode.PointAndClick, null);
            } else if (GroundPlaneButton.Texture.HitTest(Input.mousePosition)) {
                // Ground-plane mode sets the navigation manager to None and shows the ground-plane
                // camera; the control mode is left unchanged.
                _navigationManager.SetCurrentNavigationMode(NavigationManager.ENavigationMode.None, null);
                _groundPlaneModeEnabled = true;
                GroundPlaneCamera.SetActive(true);
            } else if (AutomaticButton.Texture.HitTest(Input.mousePosition)) {
                _groundPlaneModeEnabled = false;
                GroundPlaneCamera.SetActive(false);
                ChangeControlMode(EControlMode.Touch);
                _navigationManager.SetCurrentNavigationMode(NavigationManager.ENavigationMode.PointAndClickAuto, null);
            } else if (TactileButton.Texture.color.a > 0 && TactileButton.Texture.HitTest(Input.mousePosition)) {
                ChangeControlMode(EControlMode.Touch);
            } else if (ImmersiveButton.Texture.color.a > 0 && ImmersiveButton.Texture.HitTest(Input.mousePosition)) {
                ChangeControlMode(EControlMode.Gyro);
            }
        }

        /// <summary>
        /// Repeating the current mode does nothing. Otherwise one component is disabled before the
        /// other is enabled, so the mouse and gyro components are never both active after this
        /// call.
        /// </summary>
        public void ChangeControlMode(EControlMode mode) {
            if (_currentControlMode == mode) return;
            switch (mode) {
                case EControlMode.Touch:
                    _gyroControl.enabled = false;
                    _mouseControl.enabled = true;
                    break;
                case EControlMode.Gyro:
                    _mouseControl.enabled = false;
                    _gyroControl.enabled = true;
                    break;
            }
            _currentControlMode = mode;
        }

        /// <summary>
        /// A clicked ground-plane pin leaves ground-plane mode and starts point-and-click
        /// navigation toward that pin.
        /// </summary>
        void OnGroundPlanePinClicked(PointAndClickPin pin) {
            _groundPlaneModeEnabled = false;
            GroundPlaneCamera.SetActive(false);
            ChangeControlMode(EControlMode.Touch);
            _navigationManager.SetCurrentNavigationMode(NavigationManager.ENavigationMode.PointAndClick, pin);
        }

        /// <summary>
        /// Switches to automatic mode only from point-and-click, and only if automatic mode is
        /// among the enabled modes.
        /// </summary>
        void OnShouldSwitchToAutoMode() {
            if (_navigationManager.CurrentNavigationMode != NavigationManager.ENavigationMode.PointAndClick ||
                !_navigationManager.EnabledNavigationModes().Contains(NavigationManager.ENavigationMode.PointAndClickAuto)) return;
            _groundPlaneModeEnabled = false;
            GroundPlaneCamera.SetActive(false);
            ChangeControlMode(EControlMode.Touch);
            _navigationManager.SetCurrentNavigationMode(NavigationManager.ENavigationMode.PointAndClickAuto, null);
        }

        /// <summary>
        /// Any request to move while in automatic mode drops back to manual point-and-click.
        /// </summary>
        void OnWouldLikeToMove() {
            if (_navigationManager.CurrentNavigationMode != NavigationManager.ENavigationMode.PointAndClickAuto) return;
            _groundPlaneModeEnabled = false;
            GroundPlaneCamera.SetActive(false);
            ChangeControlMode(EControlMode.Touch);
            _navigationManager.SetCurrentNavigationMode(NavigationManager.ENavigationMode.PointAndClick, null);
        }

        /// <summary>
        /// Lets other code enter point-and-click at a pin by the same path a ground-plane pin click
        /// takes.
        /// </summary>
        public void ForcePointAndClickMode(PointAndClickPin pin) => OnGroundPlanePinClicked(pin);

        /// <summary>
        /// Holds the two textures a button alternates between; Texture is created in Awake and
        /// shows one of them.
        /// </summary>
        [Serializable]
        public class ButtonTextures {
            public Texture2D Normal;
            public Texture2D Active;

            [HideInInspector] public Rect       Rect;
            [HideInInspector] public GUITexture Texture;
        }

        public enum EControlMode { Touch, Gyro }

        public          GameObject     GroundPlaneCamera;

        /// <summary>
        /// The DPI at which the pixel sizes below are meant to be shown at their given size.
        /// </summary>
        public          float          DesignDPI                 = 240;
        public          float          ButtonsSpacing            = 10;

        /// <summary>
        /// The positions and sizes below are in pixels before DPI scaling and are aligned from the
        /// top-left.
        /// </summary>
        public          Vector2        MenuPos                   = new Vector2(20, 20);
        public          Vector2        BackgroundSize            = new Vector2(176, 275);
        public          ButtonTextures AerialButton;
        public          ButtonTextures InterestPointsButton;
        public          ButtonTextures GroundPlaneButton;
        public          ButtonTextures AutomaticButton;
        public          Vector2        NavButtonsSize            = new Vector2(130, 40);
        public          Vector2        ButtonsInset              = new Vector2(24, 110);

        public          Texture2D      Background;

        /// <summary>
        /// At scale 1 the main menu spans y 20 to 295, so this panel starts 30 pixels below it.
        /// </summary>
        public          Vector2        ModeMenuPos               = new Vector2(20, 325);
        public          Vector2        ModeBackgroundSize        = new Vector2(176, 275);
        public          Texture2D      ModeBackground;
        public          ButtonTextures TactileButton;
        public          ButtonTextures ImmersiveButton;
        public          Vector2        ModeButtonsSize           = new Vector2(130, 40);
        public          Vector2        ModeButtonsInset          = new Vector2(24, 110);

        private         NavigationManager       _navigationManager;
        private         GroundPlaneManager      _groundPlaneManager;
        /// <summary>
        /// True while ground-plane mode is on; Update and IsMouseOnGUI read it.
        /// </summary>
        private         bool                    _groundPlaneModeEnabled;
        private         GUITexture              _menuBG;
        private         GUITexture              _modeBG;
        private         EControlMode            _currentControlMode;
        private         PointAndClickMouse      _mouseControl;
        private         PointAndClickGyro       _gyroControl;

        /// <summary>
        /// The main menu background always counts as GUI. The control-mode background counts only
        /// in point-and-click mode outside ground-plane mode, and this check does not test whether
        /// the device has a gyro.
        /// </summary>
        public override bool IsMouseOnGUI() =>
            _menuBG.HitTest(Input.mousePosition) || (!_groundPlaneModeEnabled && _navigationManager.CurrentNavigationMode == NavigationManager.ENavigationMode.PointAndClick && _modeBG.HitTest(Input.mousePosition));        
    }
}
