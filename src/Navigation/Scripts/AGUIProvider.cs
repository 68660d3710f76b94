/*
 * Base for components that report whether the pointer is over their GUI. PointAndClickMouse
 * queries every one.
 */
using UnityEngine;

namespace Assets.Navigation.Scripts {
    public abstract class AGUIProvider : MonoBehaviour {
        public abstract bool IsMouseOnGUI();
    }
}
