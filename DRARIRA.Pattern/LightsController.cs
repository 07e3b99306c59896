using System.Collections.Generic;
using System.Threading;
using DRARIRA.Pattern.FountainConnection;

namespace DRARIRA.Pattern
{
    public class LightsController
    {
        private CPQClient _connection = new CPQClient();
        private object _connectionMonitor = new object();

        /// <summary>
        /// Turns the street lights on, then waits a second so that the loop in PatternController does
        /// not spin.
        /// </summary>
        internal void RunNextPattern()
        {
            lock (_connectionMonitor)
            {
                if (_connection != null)
                    _connection.SendWinterCommand("ON", new List<string> { "*" }, FountainConnection.CommandPriority.patterns);
            }
            Thread.Sleep(1000);
        }

        internal void Shutdown()
        {
            lock (_connectionMonitor)
            {
                _connection.Close();
                _connection = null;
            }
        }
    }
}
