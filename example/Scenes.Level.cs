using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        static void Level(int level) { MainCamera(20.5f); Fill(); }

        static void Prefabs() { }
    }
}
