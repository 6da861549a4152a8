// Stand-in for the Unity engine: the ad service, always ready; showing an ad only prints it.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() { Console.WriteLine("ad shown"); }
    }
}
