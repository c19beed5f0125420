using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        static void Credits() { MainCamera(20.5f); Fill(); }
    }
}
