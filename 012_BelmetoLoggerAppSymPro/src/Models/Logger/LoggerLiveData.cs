/*
 * Polls a LoggerManager for its latest measurement on a System.Timers.Timer and hands each result
 * to NewMeasurement subscribers. Setting IsEnabled starts or stops the timer and raises
 * IsEnabledChanged, and SampleInterval sets the timer period in milliseconds. On each tick the
 * handler stops the timer, calls GetMeasurementsBasic, raises the event, then restarts the timer,
 * so logger calls never overlap and each wait is counted from the end of the previous call. Ticks
 * arrive on a thread-pool thread, so the logger call and NewMeasurement handlers run off the
 * caller's thread.
 */
using System.Timers;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.Logger.Communication;

namespace Belmeto.LoggerApp.SymPro.Models.Logger
{
    /// <summary>
    /// This class uses a timer to make repeated calls to the GetMeasurementsBasic() method
    /// and then raises an event with the results.
    /// </summary>
    public class LoggerLiveData
    {
        private readonly Timer _Timer;

        public delegate void DelegateNewMeasurement(object source, MostRecentMeasurement measurements);
        public event DelegateNewMeasurement NewMeasurement;
        /// <summary>
        /// Copies the delegate to a local first, so a subscriber removed between the null check and
        /// the call cannot turn it null.
        /// </summary>
        private void OnNewMeasurement(MostRecentMeasurement e)
        {
            var handler = NewMeasurement;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public delegate void DelegateIsEnabledChanged(object source, bool val);
        public event DelegateIsEnabledChanged IsEnabledChanged;
        private void OnIsEnabledChanged()
        {
            var handler = IsEnabledChanged;
            if (handler != null)
            {
                handler(this, this.IsEnabled);
            }
        }

        private LoggerManager _Logger;
        private MostRecentMeasurement _MostRecentMeasurement;
        private bool _IsEnabled;
        private double _SampleInterval;

        /// <summary>
        /// Initializes a new instance of the LoggerLiveData class.
        /// </summary>
        public LoggerLiveData(LoggerManager loggerManager)
        {
            this.Logger = loggerManager;
            // The timer must exist before IsEnabled is assigned, because the IsEnabled setter
            // calls Start or Stop on it.
            this._Timer = new Timer();
            this.IsEnabled = false;
            this._Timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);          
        }
        
        public LoggerManager Logger
        {
            get { return this._Logger; }
            set { this._Logger = value; }
        }

        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            // A tick already queued when IsEnabled turns false can still arrive after Stop; this
            // check makes such a tick do nothing.
            if (this.IsEnabled)
            {
                // pause while getting measurements from the logger
                this._Timer.Stop();

                try
                {
                    this._MostRecentMeasurement = this.Logger.GetMeasurementsBasic();
                    this.OnNewMeasurement(this._MostRecentMeasurement);
                }
                finally
                {
                    // keep the configured sample interval
                    this._Timer.Interval = this.SampleInterval;

                    // Runs in finally, so polling resumes even when GetMeasurementsBasic or a
                    // NewMeasurement handler throws.
                    this._Timer.Start();
                }
            }
        }
       
        public bool IsEnabled
        {
            get { return this._IsEnabled; }
            set
            {
                // The stored value is set before the timer is touched and before IsEnabledChanged
                // fires, so handlers read the new state.
                this._IsEnabled = value;
                if (this._IsEnabled)
                {
                    this._Timer.Start();
                }
                else
                {
                    this._Timer.Stop();
                }
                this.OnIsEnabledChanged();
            }
        }

        /// <summary>
        /// Gets or sets the amount of time between requests for measurement data, in milliseconds.
        /// </summary>
        public double SampleInterval
        {
            get { return this._SampleInterval; }
            set 
            { 
                this._SampleInterval = value;
                // Timer.Interval rejects zero or negative values with an ArgumentException.
                this._Timer.Interval = this._SampleInterval;
            }
        }     
    }
}
