/*
 * Shows frame-rate figures near the bottom of the screen. One instance is kept through a static
 * field, and by default it removes itself outside the editor. Each frame, Update stores the
 * instant rate 1/deltaTime in a fixed-size queue. Once the queue is full, it recomputes the
 * floored average. OnGUI prints that average with the current rate and frame time.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.elbeNorToolbox.Scripts
{
    public class FPSCounter : MonoBehaviour
    {
        private static FPSCounter _instance;

        public Color Color = Color.white;
        public bool DisableForBuild = true;
        private int _average;
        private float _deltaTime;
        private Queue<float> _history;
        private int _historySize;

        [Range(0,1000)]
        public int HistorySize = 300;

        [UsedImplicitly]
        private void Awake()
        {
            // Singleton
            if (null == _instance)
            {
                _instance = this;
                Initialize();
            }
            else
            {
                Debug.LogWarning("[FPSCounter] Trying to duplicate 'singleton'.");
                Destroy(this);
            }
        }

        private void Initialize()
        {
            // Destroy runs at the end of the frame, so the return keeps the queue from being set
            // up for a component that is being removed.
            if (DisableForBuild && !Application.isEditor)
            {
                Destroy(this);
                return;
            }

            // The inspector size is copied once, so changing HistorySize later has no effect.
            _historySize = HistorySize;
            _history = new Queue<float>(_historySize);
        }

        [UsedImplicitly]
        private void Update()
        {
            _deltaTime = Time.deltaTime;

            // The average is only computed once the queue is full; until then it stays 0. With 300
            // entries at 60 FPS that takes about 5 s.
            if (_history.Count == _historySize)
            {
                _history.Dequeue();
                _history.Enqueue(1/_deltaTime);

                _average = Mathf.FloorToInt(_history.Sum()/_historySize);
            }
            else
            {
                _history.Enqueue(1/_deltaTime);
            }
        }

        [UsedImplicitly]
        private void OnGUI()
        {
            // The space pushes the label down to about 20 pixels above the screen bottom. In the
            // text, slot {2} is the average, {0} the instant FPS and {1} the frame time.
            GUILayout.Space(Screen.height - 20);
            GUI.color = Color;
            GUILayout.Label(string.Format("Avg : {2} - {0:0.0} FPS ({1:0.000}s)", 1.0f/_deltaTime, _deltaTime, _average));
        }
    }
}
