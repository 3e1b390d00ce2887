// Stand-in for the Doodle ad/billing/time/network platform SDK (DoodlePlatform): no ad ever shows, purchases stay unpaid, time and network come from this machine.
using System;
using System.Net.NetworkInformation;
using UnityEngine;

public static class DoodlePlatform
{
    public const int LAND_BOTTOM = 0;
    public const int LAND_BOTTOM_LEFT = 1;

    static void Log(string call) { Debug.Log("DoodlePlatform." + call + ": no platform here"); }

    public static void ShowAds() { Log("ShowAds"); }
    public static void HideAds() { Log("HideAds"); }
    public static void ShowExitAds() { Log("ShowExitAds"); }
    public static void HideExitAds() { Log("HideExitAds"); }
    public static void ShowFeatureviewRect(int rect) { Log("ShowFeatureviewRect"); }
    public static void HideFeatureview() { Log("HideFeatureview"); }
    public static bool IsFullScreenShowing() { return false; }
    public static bool IsFullScreenSmallIsShowing() { return false; }
    public static bool IsFullScreenSmallIsReady() { return false; }
    public static void MoreGames() { Log("MoreGames"); }

    // Billing answers unpaid: it never calls back, so nothing is credited.
    public static void Purchase(int id) { Log("Purchase(" + id + ")"); }

    // The platform answers with the time through UnityHandler's GetServerTime message, in Unix seconds.
    public static void GetTime()
    {
        GameObject handler = GameObject.Find("UnityHandler");
        if (handler != null) handler.SendMessage("GetServerTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
    }

    public static bool IsNetworkOk()
    {
        foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback) return true;
        return false;
    }
}
