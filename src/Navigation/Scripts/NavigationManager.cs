/*
 * Holds the list of offered navigation modes and the current mode, which starts at Aerial. Setting
 * a mode can also move this object to a given pin's position. MustDisableMouse and
 * MustDisableAutoAnimations are stored here for other scripts; this class never reads them.
 */
using UnityEngine;

namespace Assets.Navigation.Scripts {
    public class NavigationManager : MonoBehaviour {
        public enum ENavigationMode { None, Aerial, PointAndClick, PointAndClickAuto }

        public          ENavigationMode[]   NavigationModes           = { ENavigationMode.Aerial, ENavigationMode.PointAndClick, ENavigationMode.PointAndClickAuto };

        [HideInInspector] public bool       MustDisableMouse;
        [HideInInspector] public bool       MustDisableAutoAnimations;

        public          ENavigationMode     CurrentNavigationMode { get; private set; } = ENavigationMode.Aerial;

        /// <summary>
        /// Returns the field's own array, so a caller changing an entry changes NavigationModes.
        /// </summary>
        public ENavigationMode[] EnabledNavigationModes() => NavigationModes;

        // the viewer goes to the pin, when one is given
        public void SetCurrentNavigationMode(ENavigationMode mode, PointAndClickPin pin) {
            CurrentNavigationMode = mode;
            if (null != pin) transform.position = pin.transform.position;
        }
    }
}
