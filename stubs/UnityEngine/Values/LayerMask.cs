// Stand-in for the Unity engine (UnityEngine): LayerMask, written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers; other names are the project's own layers, given the next free
        // user slot (8..31) the first time they are asked for, like entries of the tag manager.
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };
        static int nextUserLayer = 8;

        public static int NameToLayer(string layerName)
        {
            int layer;
            if (!layers.TryGetValue(layerName, out layer))
            {
                if (nextUserLayer > 31)
                {
                    return -1;
                }
                layer = nextUserLayer++;
                layers[layerName] = layer;
            }
            return layer;
        }
    }
}
