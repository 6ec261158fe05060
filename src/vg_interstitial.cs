using UnityEngine;

/// <summary>
/// The ad and store identity of this app: GBundleId is its bundle id on the store.
/// </summary>
public static class vg_interstitial
{
    public static string GBundleId
    {
        get { return Application.identifier; }
    }
}
