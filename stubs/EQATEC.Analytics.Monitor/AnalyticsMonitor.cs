// Stands in for the analytics service client: a plain monitor that keeps nothing and sends
// nothing anywhere. Only the members the program calls are here.
using System;

namespace EQATEC.Analytics.Monitor
{
    public interface IAnalyticsMonitor
    {
        void TrackFeature(string featureName);

        void TrackFeatureStart(string featureName);

        void TrackFeatureStop(string featureName);

        void TrackFeatureCancel(string featureName);

        void TrackFeatureValue(string featureName, long value);

        void TrackException(Exception exception);
    }

    public static class AnalyticsMonitorFactory
    {
        public static IAnalyticsMonitor CreateMonitor(string productId)
        {
            return new AnalyticsMonitor();
        }
    }

    internal sealed class AnalyticsMonitor : IAnalyticsMonitor
    {
        public void TrackFeature(string featureName) { }

        public void TrackFeatureStart(string featureName) { }

        public void TrackFeatureStop(string featureName) { }

        public void TrackFeatureCancel(string featureName) { }

        public void TrackFeatureValue(string featureName, long value) { }

        public void TrackException(Exception exception) { }
    }
}
