/*
 * Fires the static EventWouldLikeToMove on a left press, unless any AGUIProvider reports the
 * pointer over its GUI, so presses on GUI are not reported.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Navigation.Scripts {
    public class PointAndClickMouse : MonoBehaviour {
        public static event Action EventWouldLikeToMove;

        [UsedImplicitly]
        void Update() {
            if (!Input.GetMouseButtonDown(0) || Resources.FindObjectsOfTypeAll<AGUIProvider>().Any(gui => gui.IsMouseOnGUI())) return;
            EventWouldLikeToMove?.Invoke();
        }
    }
}
