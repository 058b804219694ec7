/*
 * Integer sentinels marking an unset preference or an absent integer.
 */
using System;
using UnityEngine;

namespace Percent {
    public class Constants {
        internal static readonly int VALUE_PREF_NULL = -1;
        /// <summary>
        /// Int32.MinValue is used here so it cannot clash with an ordinary count.
        /// </summary>
        internal static readonly int VALUE_INT_NULL = Int32.MinValue;
    }
}
