/*
 * A UnityEvent subclass carrying a bool, marked Serializable so the Inspector can show it.
 */
using System;
using UnityEngine.Events;

namespace Percent {
    [Serializable]
    public class BoolEvent : UnityEvent<bool> {}
}
