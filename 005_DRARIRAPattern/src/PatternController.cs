using System;
using System.Threading;

namespace DRARIRA.Pattern
{
    public class PatternController
    {
        private bool _serviceIsRunning = true;
        private bool _isRunningFountain = true;
        private object _monitor = new object();
        private FountainController _fountainController = new FountainController();
        private LightsController _lightsController = new LightsController();
        private readonly TimeSpan START_TIME = new TimeSpan(7, 0, 0);
        private readonly TimeSpan STOP_TIME = new TimeSpan(22, 0, 0);

        /// <summary>
        /// Starts the pattern loop. This will run until stopped.
        /// </summary>
        public void StartPattern()
        {
            while (true)
            {
                lock (_monitor)
                {
                    // Runs a whole pattern while holding _monitor, so Stop and
                    // SwitchFunctioningMode wait until that pattern ends.
                    if (_isRunningFountain && !IsFountainOff())
                    {
                        _fountainController.RunNextPattern();
                    }
                    else
                    {
                        _lightsController.RunNextPattern();
                    }
                    // Checked only after a full pattern, so a stop request lets the current one
                    // finish or break early first.
                    if (!_serviceIsRunning)
                    {
                        break;
                    }
                }
                // The lock is not fair: without a pause here this thread takes it again at once and
                // a waiting Stop or SwitchFunctioningMode may wait for many patterns.
                Thread.Sleep(1);
            }
            // Reached only after Stop, once the loop has exited.
            _fountainController.Shutdown();
            _lightsController.Shutdown();
        }

        /// <summary>
        /// Turns the logic on or off for the fountain. I.E. if the fountain logis is on, it will switch
        /// to the street light logic.
        /// </summary>
        public void SwitchFunctioningMode()
        {
            lock (_monitor)
            {
                _isRunningFountain = !_isRunningFountain;
            }
        }

        public void Stop()
        {
            lock (_monitor)
            {
                _serviceIsRunning = false;
                _fountainController.Stop();
            }
        }

        private bool IsFountainOff()
        {
            // Running hours are 07:00 to 22:00 inclusive; for example 22:00:00 still counts as on
            // and 22:00:01 as off.
            return (DateTime.Now.TimeOfDay < START_TIME) || (DateTime.Now.TimeOfDay > STOP_TIME);
        }

        public void SetDefaultCRIOAddress()
        {
            _fountainController.SetDefaultCRIOAddress();
        }
    }
}
