/*
 * Records each purchase as a "Purchases" analytics event naming the product ID and the current
 * IAPLocation.
 */
using UnityEngine;
using WelbeVel.Analytics;

public class AnalyticsFacilitator {
    static readonly string[] ignoreScenes = new[] { "StartUpScene", "GUI", "Essentials", "VictoryAnimation" };
    public static string IAPLocation;


    public static void LogPurchase(string ID){
        AnalyticsManager.CreateEvent("Purchases", "Bought " + ID + "from: " + IAPLocation);
    }

}
