using System.IO;
using UnityEngine;

namespace Assets.AndroidOBBDownloader
{
    // Google Play downloads the expansion file on the device; the app may launch once it is on disk.
    public class OBBDownloader : MonoBehaviour
    {
        public string ObbPath;

        public bool CanLaunch
        {
            get { return File.Exists(ObbPath); }
        }
    }
}
