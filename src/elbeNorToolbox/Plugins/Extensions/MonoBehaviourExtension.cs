using System;
using System.Collections;
using UnityEngine;

namespace Assets.elbeNorToolbox.Plugins.Extensions
{
    public static class MonoBehaviourExtension
    {
        /// <summary>
        /// Waits for delay and then executes the specified action.
        /// </summary>
        /// <param name="mb">The mb.</param>
        /// <param name="delay">The delay.</param>
        /// <param name="action">The action.</param>
        /// <exception cref="System.ArgumentNullException">action</exception>
        public static void WaitAndExecute(this MonoBehaviour mb, float delay, Action action)
        {
            // Rejected here because a null action would otherwise fail only after the delay,
            // inside the coroutine.
            if (null == action)
            {
                throw new ArgumentNullException("action");
            }

            // The coroutine belongs to mb. If mb is destroyed or its object is deactivated before
            // the delay ends, the action never runs.
            mb.StartCoroutine(ExecuteAsync(delay, action));
        }

        /// <summary>
        /// Executes the asynchronous.
        /// </summary>
        /// <param name="delay">The delay.</param>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        private static IEnumerator ExecuteAsync(float delay, Action action)
        {
            // WaitForSeconds uses scaled time, so a timeScale of 0 postpones the action.
            yield return new WaitForSeconds(delay);

            action();
        }
    }
}
