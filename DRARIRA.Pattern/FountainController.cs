using System;
using System.Linq;
using System.IO;
using System.Threading;
using DRARIRA.Communication;
using System.Diagnostics;
using DRARIRA.Pattern.FountainConnection;

namespace DRARIRA.Pattern
{
    public class FountainController
    {
        #region Class Variables
        private Patterns _patterns;
        private CPQClient _connection = new CPQClient();
        private EventLogWriter _eventLogWriter = new EventLogWriter("Default Pattern Service");
        private int _patternIndex = 0;	//Used to keep track of the current pattern running
        private object _connectionMonitor = new object();
        private object _monitor = new object();
        private bool _patternIsRunning = true;
        #endregion

        public FountainController()
        {
            _patterns = new Patterns();
            //Parse the directory and push all found '*.ptrn' files into the _pattern container
            DirectoryInfo dir = new DirectoryInfo(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
                "\\Brareto Fountain Control Group\\Fountain Control Service\\Fountain Patterns");
            FileInfo[] patterns = dir.GetFiles("*.ptrn");
            foreach (FileInfo pattern in patterns)
            {
                StreamReader sr = new StreamReader(pattern.OpenRead());
                Pattern p = new Pattern();
                while (sr.EndOfStream == false)
                {
                    PatternUnit pu = new PatternUnit();
                    string input = sr.ReadLine();
                    String[] units = input.Split(' ');
                    // "ON" or "OFF" starts a command line and the remaining space-separated words
                    // are valve names; other lines must begin with an integer pause in seconds.
                    if (units[0].ToUpper() == "ON" || units[0].ToUpper() == "OFF")
                    {
                        pu.State = units[0].ToUpper();
                        for (int i = 1; i < units.Length; i++)
                            pu.Valves.Add(units[i]);
                    }
                    else
                    {
                        int time;
                        if (int.TryParse(units[0], out time))
                        {
                            pu.WaitTime = time;
                        }
                        else
                        {
                            string str = "Attempted to parse a bad pattern file: " + pattern.Name;
                            _eventLogWriter.WriteToLog(EventLogEntryType.Error, str);
                            sr.Close();
                            // One bad line aborts the whole constructor, so no pattern file is
                            // loaded at all.
                            throw new InvalidDataException(str);
                        }
                    }
                    p.Add(pu);
                }
                p.Title = pattern.Name;
                _patterns.Add(p);
                sr.Close();
                sr.Dispose();
            }
        }

        /// <summary>
        /// Sends the next pattern in the pattern list to the fountain hardware
        /// </summary>
        public void RunNextPattern()
        {
            // With no pattern files there is nothing to play: wait a second, as the street-light logic
            // does, so that the loop in PatternController does not spin.
            if (_patterns.Count == 0)
            {
                Thread.Sleep(1000);
                return;
            }
            //Set the next pattern to run (index refers to the pattern in the pattern list)
            _patternIndex++;
            _patternIndex %= _patterns.Count;
            // Pattern 0 plays only after every other pattern, since the index is advanced before
            // the first use.
            Pattern pattern = _patterns.ElementAt(_patternIndex);
            foreach (PatternUnit pu in pattern)
            {
                lock (_connectionMonitor)
                {
                    if (pu.WaitTime != -1)
                    {
                        // The sleep holds the connection lock, so Shutdown waits up to the full
                        // pause before closing the client.
                        Thread.Sleep(pu.WaitTime * 1000);
                    }
                    else if (_connection != null)
                    {
                        // Only Valves is filled by the parser, so the weir branch runs only for
                        // units built elsewhere.
                        if (pu.Valves.Count != 0)
                            _connection.SendValveCommand(pu.State, pu.Valves, FountainConnection.CommandPriority.patterns);
                        if (pu.Weirs.Count != 0)
                            _connection.SendWeirCommand(pu.State, pu.Weirs, FountainConnection.CommandPriority.patterns);
                    }
                    else
                        break;

                    //Check to see if service was asked to stop
                    lock (_monitor)
                        if (!_patternIsRunning)
                            break;
                }
            }
            //Reset flag
            lock (_monitor)
                _patternIsRunning = true;
        }

        public void Shutdown()
        {
            lock(_connectionMonitor)
            {
                // After this, RunNextPattern ends at its next command unit instead of sending; a
                // pause unit still sleeps first.
                _connection.Close();
                _connection = null;
            }
        }

        internal void Stop()
		{
			// Cuts only the current pattern short; RunNextPattern sets the flag back to true when
			// it returns.
			lock (_monitor)
				_patternIsRunning = false;
		}

        internal void SetDefaultCRIOAddress()
        {
            _connection.UseDefaultCRIOAddress();
        }
    }
}
