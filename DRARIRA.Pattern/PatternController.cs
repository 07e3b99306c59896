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
                    // Runs a whole pattern while holding _monitor, so SwitchFunctioningMode waits
                    // until that pattern ends.
                    if (_isRunningFountain && !IsFountainOff())
                    {
                        _fountainController.RunNextPattern();
                    }
                    else
                    {
                        _lightsController.RunNextPattern();
                    }
                    // Checked only after a pattern, which a stop request cuts short first.
                    if (!_serviceIsRunning)
                    {
                        break;
                    }
                }
                // The lock is not fair: without a pause here this thread takes it again at once and
                // a waiting SwitchFunctioningMode may wait for many patterns.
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
            // Not under _monitor, which StartPattern holds for a whole pattern: the pattern that is
            // playing is cut short, and the loop ends after it.
            _serviceIsRunning = false;
            _fountainController.Stop();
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
