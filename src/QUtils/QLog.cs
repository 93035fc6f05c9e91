/*
 * Offers QLog.D, a short name that passes a message straight to Unity's Debug.Log.
 */
using UnityEngine;

namespace QUtils
{
    public static class QLog
    {
        /// <summary>
        /// Debug log.
        /// </summary>
        public static void D(string message)
        {
            Debug.Log(message);
        }
    }
}
