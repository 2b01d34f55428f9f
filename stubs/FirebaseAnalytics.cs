// Stand-in for Firebase Analytics for Unity: each logged event is written with Debug.Log and kept
// in order in LoggedEvents; the settings change nothing here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";
        public const string EventLogin = "login";

        /// <summary>
        /// Every event logged, in order: "name", or
        /// "name parameterName=value" for an event with a parameter.
        /// </summary>
        public static List<string> LoggedEvents = new List<string>();

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
        }

        public static void SetUserProperty(string name, string property)
        {
        }

        public static void SetMinimumSessionDuration(TimeSpan timeSpan)
        {
        }

        public static void SetSessionTimeoutDuration(TimeSpan timeSpan)
        {
        }

        public static void LogEvent(string name)
        {
            Record(name);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Record(name + " " + parameterName + "=" + parameterValue);
        }

        private static void Record(string analyticsEvent)
        {
            LoggedEvents.Add(analyticsEvent);
            Debug.Log("Analytics event: " + analyticsEvent);
        }
    }
}
