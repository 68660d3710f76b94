/*
 * Adds each frame's time to an idle count, and a left press resets it. Once the count reaches
 * IdleDelay seconds (30 by default), it fires the static EventShouldSwitchToAutoMode and restarts.
 * The event therefore repeats every IdleDelay seconds while no press comes.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Navigation.Scripts {
    public class PointAndClickGraph : MonoBehaviour {
        public static event Action EventShouldSwitchToAutoMode;

        public          float          IdleDelay                 = 30;

        private         float          _idleTime;

        [UsedImplicitly]
        void Update() {
            _idleTime = Input.GetMouseButtonDown(0) ? 0 : _idleTime + Time.deltaTime;
            if (_idleTime < IdleDelay) return;
            _idleTime = 0;
            EventShouldSwitchToAutoMode?.Invoke();
        }
    }
}
