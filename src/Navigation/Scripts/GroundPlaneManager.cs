/*
 * On each frame while Enabled is set and MustDisableMouse is not, a left press is hit-tested
 * against every pin's texture. The first pin hit is announced through the static EventClickedPin.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Navigation.Scripts {
    public class GroundPlaneManager : MonoBehaviour {
        public static event Action<PointAndClickPin> EventClickedPin;

        /// <summary>
        /// Starts false, so presses are ignored until another script sets it.
        /// </summary>
        [HideInInspector] public bool Enabled;
        [HideInInspector] public bool MustDisableMouse;

        [UsedImplicitly]
        void Update() {
            if (!Enabled || MustDisableMouse || !Input.GetMouseButtonDown(0)) return;
            var pin = Resources.FindObjectsOfTypeAll<PointAndClickPin>().FirstOrDefault(p => p.PinTexture.HitTest(Input.mousePosition));
            if (null != pin) EventClickedPin?.Invoke(pin);
        }
    }
}
