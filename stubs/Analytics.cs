// Stand-in for the analytics plug-in: its singleton pattern and AndroidGoogleAnalytics.SendEvent,
// which prints the event instead of sending it.
using UnityEngine;

namespace SA.Common.Pattern
{
    public class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = new T();
                return instance;
            }
        }
    }
}

public class AndroidGoogleAnalytics : SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>
{
    public void SendEvent(string category, string action, string label, long value)
    {
        Debug.Log("analytics: " + category + ", " + action + ", " + label + ", " + value);
    }
}
