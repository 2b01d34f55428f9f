// Stand-in for Firebase Analytics for Unity: settings are kept, and each logged event is written
// with Debug.Log and kept in order in LoggedEvents.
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
        /// Every event logged while collection is enabled, in order: "name", or
        /// "name parameterName=value" for an event with a parameter.
        /// </summary>
        public static List<string> LoggedEvents = new List<string>();

        public static Dictionary<string, string> UserProperties = new Dictionary<string, string>();

        public static bool CollectionEnabled { get; private set; } = true;
        public static TimeSpan MinimumSessionDuration { get; private set; }
        public static TimeSpan SessionTimeoutDuration { get; private set; }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            CollectionEnabled = enabled;
        }

        public static void SetUserProperty(string name, string property)
        {
            UserProperties[name] = property;
        }

        public static void SetMinimumSessionDuration(TimeSpan timeSpan)
        {
            MinimumSessionDuration = timeSpan;
        }

        public static void SetSessionTimeoutDuration(TimeSpan timeSpan)
        {
            SessionTimeoutDuration = timeSpan;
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
            if (!CollectionEnabled)
            {
                return;
            }
            LoggedEvents.Add(analyticsEvent);
            Debug.Log("Analytics event: " + analyticsEvent);
        }
    }
}
