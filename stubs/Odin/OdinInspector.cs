// Stand-in for Odin Inspector (Sirenix.OdinInspector): inspector attributes and SerializedScriptableObject.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TableListAttribute : Attribute
    {
    }

    /// <summary>
    /// This is a plain ScriptableObject, unlike Odin's, which also saves fields Unity cannot
    /// serialize, such as dictionaries.
    /// </summary>
    public class SerializedScriptableObject : ScriptableObject
    {
    }
}
