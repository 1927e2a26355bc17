// Stand-in for UnityScript's Array (UnityScript.Lang), as LevelSelectScript uses it.
using System;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly object[] items;
        public Array(params object[] items) { this.items = items; }

        // A typed array of the items.
        public System.Array ToBuiltin(Type type)
        {
            var typed = System.Array.CreateInstance(type, items.Length);
            items.CopyTo(typed, 0);
            return typed;
        }
    }
}
