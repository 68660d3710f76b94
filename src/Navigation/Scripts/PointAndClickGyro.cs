/*
 * Turns the gyroscope on when the object starts and, on each frame, sets the object's rotation
 * from the attitude, with z and w negated.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Navigation.Scripts {
    public class PointAndClickGyro : MonoBehaviour {
        public bool DeviceHasGyro => SystemInfo.supportsGyroscope;

        [UsedImplicitly]
        void Start() => Input.gyro.enabled = true;

        // the gyroscope's attitude is right-handed, Unity's space left-handed
        [UsedImplicitly]
        void Update() {
            var q = Input.gyro.attitude;
            transform.rotation = new Quaternion(q.x, q.y, -q.z, -q.w);
        }
    }
}
