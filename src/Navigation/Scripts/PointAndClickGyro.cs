using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Navigation.Scripts {
    public class PointAndClickGyro : MonoBehaviour {
        public bool DeviceHasGyro => SystemInfo.supportsGyroscope;

        [UsedImplicitly]
        void Update() => transform.rotation = Input.gyro.attitude;
    }
}
