// Stand-in for the sharing plug-in: a blank screenshot and a share button that only says it opens.
using System;
using UnityEngine;

namespace TalroDor.SharingSystem
{
    public class VSSHARE : MonoBehaviour
    {
        public delegate void OnScreenshotTakenHandler(Texture2D tex);

        public static event OnScreenshotTakenHandler OnScreenshotTaken;

        public static void DOTakeScreenShot()
        {
            OnScreenshotTaken?.Invoke(new Texture2D(Screen.width, Screen.height));
        }

        public static bool DOOpenScreenshotButton()
        {
            Console.WriteLine("VSSHARE: opening the share button");
            return true;
        }
    }
}
