/*
 * Reports whether the app runs as a Windows Phone 8 or Windows Store player, on any of its three
 * processor types.
 */
using UnityEngine;

public class PlatformUtils
{
    public PlatformUtils()
    {
    }

    public static bool isWindows()
    {
        if(Application.platform == RuntimePlatform.WP8Player 
            || Application.platform == RuntimePlatform.WSAPlayerARM
            || Application.platform == RuntimePlatform.WSAPlayerX64
            || Application.platform == RuntimePlatform.WSAPlayerX86)
            return true;
        else return false;
    }
}
