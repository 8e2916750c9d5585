// Stand-in for Unity's engine type LayerMask. The project's layer table (TagManager) isn't here:
// Unity's built-in layers keep their numbers, the game's own layers get user slots from 8 up in the order first asked.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static List<string> lstName = new List<string>(new string[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" });

        public int value;

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = lstName.IndexOf(layerName);
            if (i >= 0) return i;
            if (lstName.Count >= 32) return -1;
            lstName.Add(layerName);
            return lstName.Count - 1;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.value = intVal; return m; }
    }
}
