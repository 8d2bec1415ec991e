// Stand-in for the old GameAnalytics SDK's GA.API: logs design and business events, sends nothing.
using UnityEngine;

namespace GA
{
    public static class API
    {
        public static class Design
        {
            public static void NewEvent(string eventName) => Debug.Log("GA design event: " + eventName);
            public static void NewEvent(string eventName, float eventValue) => Debug.Log("GA design event: " + eventName + " = " + eventValue);
        }

        public static class Business
        {
            public static void NewEvent(string eventName, string currency, int amount) => Debug.Log("GA business event: " + eventName + " " + amount + " " + currency);
        }
    }
}
