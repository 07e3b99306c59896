/*
 * Accepts on/off commands for valves, weirs and winter components (misters and lights) from
 * several sources, encodes them as fixed-layout byte packets and hands them to a cRIORelay. Each
 * Send*Command first lowers a shared priority threshold when the caller's CommandPriority is
 * numerically smaller, then sends only if the caller equals the threshold, so a lower-priority
 * source is refused until ResetThreshold restores patterns. The matching Parse* method updates a
 * static list of active names under the lock and encodes that whole list, not just the change, so
 * each packet reflects every component currently on. Valve commands are first filtered by
 * per-source restricted lists. A relay must exist, through a constructor, SetCRIOAddress or
 * UseDefaultCRIOAddress, before sending or reading resources.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Net;
using DRARIRA.GlobalComponents;
using System.Linq;

namespace DRARIRA.Communication
{
    /// <summary>
    /// Smaller value means higher priority: UpdateThreshold keeps the smallest value seen, so lomc
    /// (0) overrides kiosk (1), bollards (2) and patterns (3), and patterns is also the value the
    /// threshold resets to.
    /// </summary>
    public enum CommandPriority
    {
        lomc = 0, //lomc request
        kiosk = 1,
        bollards,
        patterns
    };

    /*
     * This class manages modification commands from multiple sources to the 
     * cRIO (valves, weirs, etc). It does so through a priority based queue where
     * only one source can operate the cRIO at any given time. Once one source
     * has control of the resources, it must release control before other sources
     * can take over. 
     */
    [ServiceContract(Namespace="http://fountaincontrol.example/")]
    public interface ICPQ //Command Priority Queue
    {
        [OperationContract]
        List<string> GetActiveValves();

        [OperationContract]
        List<string> GetActiveWeirs();

        [OperationContract]
        List<string> GetActiveWinterComponents();

        [OperationContract]
        cRIOState GetResources();

        /// <summary>
        /// Returns the threshold to patterns so that every source can send again.
        /// </summary>
        [OperationContract]
        void ResetThreshold();

        /// <summary>
        /// Returns false and sends nothing when a higher-priority source holds the threshold.
        /// </summary>
        [OperationContract]
        bool SendValveCommand(string state, List<string> command, CommandPriority cp);

        [OperationContract]
        bool SendWeirCommand(string state, List<string> command, CommandPriority cp);

        [OperationContract]
        bool SendWinterCommand(string state, List<string> command, CommandPriority cp);

        [OperationContract]
        void AddRestrictedPatternValves(List<string> valveList);

        [OperationContract]
        void AddRestrictedKioskValves(List<string> valveList);

        [OperationContract]
        void AddRestrictedBollardValves(List<string> valveList);


        [OperationContract]
        void RemoveRestrictedPatternValves(List<string> valveList);

        [OperationContract]
        void RemoveRestrictedKioskValves(List<string> valveList);

        [OperationContract]
        void RemoveRestrictedBollardValves(List<string> valveList);
        
        [OperationContract]
        Resources GetResourceStatus();

        [OperationContract]
        void UseDefaultCRIOAddress();

        /// <summary>
        /// Takes effect only while no relay has been created.
        /// </summary>
        [OperationContract]
        void SetCRIOAddress(IPAddress address, int localPort, int endPointPort);
    }

    /// <summary>
    /// Single instance mode has the service host route calls to one object, so its one _monitor
    /// serializes service calls over the static state.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class CommandPriorityQueue : ICPQ
    {
        /// <summary>
        /// Leading bytes written at fixed positions: 1 and 2 open the south and north halves of the
        /// valve packet, 3 opens the weir packet, and 6 and 7 head the mister and light sections of
        /// the winter packet.
        /// </summary>
        private const byte SouthEndMagicNumber = 1;
        private const byte NorthEndMagicNumber = 2;
        private const byte WeirMagicNumber = 3;
        private const byte MisterMagicNumber = 6;
        private const byte LightsMagicNumber = 7;

        /// <summary>
        /// Highest priority (smallest value) that has sent since the last reset; static, so it is
        /// shared by every instance.
        /// </summary>
        private static CommandPriority _threshold = CommandPriority.patterns;
        /// <summary>
        /// Static relay every packet goes through; null until a constructor, SetCRIOAddress or
        /// UseDefaultCRIOAddress creates it, and null again after Close.
        /// </summary>
        private static cRIORelay _cRIO;
        /// <summary>
        /// Guards the threshold, the active and restricted lists and relay creation.
        /// </summary>
        private object _monitor;

        public CommandPriorityQueue()
        {
            _monitor = new object();
        }
        
        /// <summary>
        /// Replaces any relay already held, unlike SetCRIOAddress, which keeps an existing one.
        /// </summary>
        public CommandPriorityQueue(IPAddress address, int localPort, int endPointPort)
        {
            _monitor = new object();
            _cRIO = new cRIORelay(address, localPort, endPointPort);
        }

        /// <summary>
        /// Creates a relay with cRIORelay's default settings only when none exists, so an address
        /// set earlier wins.
        /// </summary>
        public void UseDefaultCRIOAddress()
        {
            lock (_monitor)
            {
                if (_cRIO == null)
                {
                    _cRIO = new cRIORelay(); 
                }
            }
        }

        /// <summary>
        /// The null check inside the lock means concurrent callers create at most one relay here.
        /// </summary>
        public void SetCRIOAddress(IPAddress address, int localPort, int endPointPort)
        {
            lock (_monitor)
                if (_cRIO == null)
                    _cRIO = new cRIORelay(address, localPort, endPointPort);
        }

        /// <summary>
        /// Per-source names stripped from valve commands; matched case-insensitively against
        /// commands but added and removed by exact text. lomc has no list, so its commands are
        /// never filtered.
        /// </summary>
        private static List<string> _restrictedValvesForPatterns = new List<string>();
        private static List<string> _restrictedValvesForKiosk = new List<string>();
        private static List<string> _restrictedValvesForBollards = new List<string>();
        /// <summary>
        /// Uppercased names of valves currently on; every valve packet encodes this whole set, so a
        /// command only needs to name the valves that change.
        /// </summary>
        private static List<string> _activeValves = new List<string>();

        /// <summary>
        /// Same role as the valve set, for weirs and for mister and light names.
        /// </summary>
        private static List<string> _activeWeirs = new List<string>();
        private static List<string> _activeWinterComponents = new List<string>();

        private static bool _cioIsSet = false;
        /// <summary>
        /// Passes only when cp is the smallest priority seen since the last reset; for example
        /// after a kiosk (1) command, a patterns (3) command returns false while another kiosk
        /// command still passes.
        /// </summary>
        public bool SendValveCommand(string state, List<string> command, CommandPriority cp)
        {
            UpdateThreshold(cp); //if cp < threshold, threshold = cp, then cp <= threshold
            CommandPriority threshold;

            lock (_monitor) 
            {
                // Copying under the lock gives one consistent value for the comparison below.
                threshold = _threshold;
            }

            if (cp == threshold)
            {
                // RemoveAll edits the caller's list in place, so restricted names are also dropped
                // from the list the caller passed in.
                command = RemoveRestrictedValves(command, cp);
                // Requires a relay to exist; parsing throws ArgumentException for a bad state or
                // an unknown name, and then no packet is sent.
                _cRIO.SendPacket(ParseValveCommand(state, command, cp));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a 10-byte packet: bytes 1-4 carry H and V valves and bytes 6-9 the N valves, one
        /// bit per valve; += works as setting a bit because the active set holds each name once.
        /// </summary>
        private byte[] ParseValveCommand(string state, List<string> command, CommandPriority cp)
        {
            byte[] valves = new byte[10];
            valves[0] = SouthEndMagicNumber;
            valves[5] = NorthEndMagicNumber;

            // State is case-insensitive, and it is checked before the active set changes, so a bad
            // state leaves the set untouched.
            state = state.ToUpper();

            if (state != "ON" && state != "OFF")
                throw new System.ArgumentException("Invalid state");

            lock (_monitor)
            {
                // ON adds absent names and OFF removes present ones; a name already on under ON,
                // or already off under OFF, changes nothing unless it is "*", which then replaces
                // the set and stops reading the command. Under ON an absent "*" is simply added by
                // the first branch.
                foreach (string valve in command)
                {
                    string v = valve.ToUpper();

                    if (!_activeValves.Contains(v) && state == "ON")
                        _activeValves.Add(v);
                    else if (_activeValves.Contains(v) && state == "OFF")
                        _activeValves.Remove(v);
                    else if (v == "*")
                    {
                        _activeValves.Clear();
                        _activeValves.Add(v);
                        break;
                    }
                   
                }
                //compute the command to send
                if (_activeValves.Contains("*") && state == "OFF")
                {
                    _activeValves.Clear();
                    return new byte[] { SouthEndMagicNumber, 0, 0, 0, 0, NorthEndMagicNumber, 0, 0, 0, 0 };
                }
                else if (_activeValves.Contains("*") && state == "ON")
                {
                    // ON with "*" turns on the 24 H and V names (H1-H10, V1-V10, HC, VC, HR, VR)
                    // but no N valves, then filters them again because "*" itself passed the
                    // restriction filter; the nested lock is allowed since C# lock is re-entrant
                    // for the same thread.
                    _activeValves.Clear();
                    for (int i = 1; i <= 10; ++i)
                    {
                        _activeValves.Add("H" + i);
                        _activeValves.Add("V" + i);
                    }

                    _activeValves.Add("HC");
                    _activeValves.Add("VC");
                    _activeValves.Add("HR");
                    _activeValves.Add("VR");
                    RemoveRestrictedValves(_activeValves, cp);
                }

                // Names are trimmed only here, so " H1" stays stored with its space yet still
                // encodes as H1. N valves count from the end: N0-N7 are bits 0-7 of byte 9, N8-N15
                // of byte 8, N16-N23 of byte 7, and N24 is bit 0 of byte 6; for example N9 on
                // gives byte 8 = 2.
                foreach (string valve in _activeValves)
                {
                    string v = valve.ToUpper();
                    v = v.Trim();

                    // Byte 1 takes HC (8), HR (4), H10 (2) and H9 (1); byte 2 takes H8 down to H1
                    // as bits 7 to 0, and bytes 3 and 4 repeat this for V. For example active {H1,
                    // H3, HC} gives byte 1 = 8 and byte 2 = 1 + 4 = 5.
                    if (v == "HC") //hydraulic control turn on summation for weir 1 - 8
                        valves[1] += 8; //0000 1000
                    else if (v == "HR") //hydraulic recirculation summation for weir 1-8
                        valves[1] += 4; //0000 0100
                    else if (v == "H10") //weir 10
                        valves[1] += 2; //0000 0010
                    else if (v == "H9")
                        valves[1] += 1; //0000 0001
                    else if (v == "H8")
                        valves[2] += 128; //1000 0000
                    else if (v == "H7")
                        valves[2] += 64; //0100 0000
                    else if (v == "H6")
                        valves[2] += 32; //0010 0000
                    else if (v == "H5")
                        valves[2] += 16; //0001 0000
                    else if (v == "H4")
                        valves[2] += 8; //0000 1000
                    else if (v == "H3")
                        valves[2] += 4; //0000 0100
                    else if (v == "H2")
                        valves[2] += 2; //0000 0010
                    else if (v == "H1")
                        valves[2] += 1; //0000 0001        
                    else if (v == "VC")
                        valves[3] += 8;
                    else if (v == "VR")
                        valves[3] += 4;
                    else if (v == "V10")
                        valves[3] += 2;
                    else if (v == "V9")
                        valves[3] += 1;
                    else if (v == "V8")
                        valves[4] += 128;
                    else if (v == "V7")
                        valves[4] += 64;
                    else if (v == "V6")
                        valves[4] += 32;
                    else if (v == "V5")
                        valves[4] += 16;
                    else if (v == "V4")
                        valves[4] += 8;
                    else if (v == "V3")
                        valves[4] += 4;
                    else if (v == "V2")
                        valves[4] += 2;
                    else if (v == "V1")
                        valves[4] += 1;
                    else if (v == "N0")
                        valves[9] += 1;
                    else if (v == "N1")
                        valves[9] += 2;
                    else if (v == "N2")
                        valves[9] += 4;
                    else if (v == "N3")
                        valves[9] += 8;
                    else if (v == "N4")
                        valves[9] += 16;
                    else if (v == "N5")
                        valves[9] += 32;
                    else if (v == "N6")
                        valves[9] += 64;
                    else if (v == "N7")
                        valves[9] += 128;
                    else if (v == "N8")
                        valves[8] += 1;
                    else if (v == "N9")
                        valves[8] += 2;
                    else if (v == "N10")
                        valves[8] += 4;
                    else if (v == "N11")
                        valves[8] += 8;
                    else if (v == "N12")
                        valves[8] += 16;
                    else if (v == "N13")
                        valves[8] += 32;
                    else if (v == "N14")
                        valves[8] += 64;
                    else if (v == "N15")
                        valves[8] += 128;
                    else if (v == "N16")
                        valves[7] += 1;
                    else if (v == "N17")
                        valves[7] += 2;
                    else if (v == "N18")
                        valves[7] += 4;
                    else if (v == "N19")
                        valves[7] += 8;
                    else if (v == "N20")
                        valves[7] += 16;
                    else if (v == "N21")
                        valves[7] += 32;
                    else if (v == "N22")
                        valves[7] += 64;
                    else if (v == "N23")
                        valves[7] += 128;
                    else if (v == "N24")
                        valves[6] += 1;
                    else 
                    {
                        // The unknown name is dropped from the active set before throwing, so it
                        // does not break later commands; names handled earlier in this command
                        // stay on. Leaving the loop by the throw means the list is never
                        // enumerated after the removal.
                        string err = v + " is an invalid valve command and cannot be translated to a code the cRIO understands.";
                        _activeValves.Remove(valve);
                        throw new System.ArgumentException(err);
                    }
                }
            }

            return valves;
        }

        /// <summary>
        /// Adds each name once by exact, case-sensitive match; "h1" and "H1" become two entries,
        /// though either one filters both spellings. The kiosk and bollard versions follow the same
        /// rule.
        /// </summary>
        public void AddRestrictedPatternValves(List<string> valveList)
        {
            lock (_monitor)
                foreach (string valve in valveList)
                    if(!_restrictedValvesForPatterns.Contains(valve))
                        _restrictedValvesForPatterns.Add(valve);
        }

        public void AddRestrictedKioskValves(List<string> valveList)
        {
            lock (_monitor)
                foreach (string valve in valveList)
                    if (!_restrictedValvesForKiosk.Contains(valve))
                        _restrictedValvesForKiosk.Add(valve);
        }

        public void AddRestrictedBollardValves(List<string> valveList)
        {
            lock (_monitor)
                foreach (string valve in valveList)
                    if (!_restrictedValvesForBollards.Contains(valve))
                        _restrictedValvesForBollards.Add(valve);
        }


        /// <summary>
        /// Removes one exact-text match per name; names not in the list are ignored.
        /// </summary>
        public void RemoveRestrictedBollardValves(List<string> valveList)
        {
            lock (_monitor)
                foreach (string valve in valveList)
                    _restrictedValvesForBollards.Remove(valve);
        }

        public void RemoveRestrictedKioskValves(List<string> valveList)
        {
            lock (_monitor)
                foreach (string valve in valveList)
                    _restrictedValvesForKiosk.Remove(valve);
                        
        }

        public void RemoveRestrictedPatternValves(List<string> valveList)
        {
            lock (_monitor)
                foreach (string valve in valveList)
                    _restrictedValvesForPatterns.Remove(valve);
        }
        
        /// <summary>
        /// Strips every name on the caller's restricted list from command, comparing uppercase
        /// forms, and returns the same list object. For example kiosk restricted ["h2"] turns
        /// ["H1", "H2"] into ["H1"]; lomc matches no branch and passes through unchanged.
        /// </summary>
        private List<string> RemoveRestrictedValves(List<string> command, CommandPriority cp)
        {
            if (cp == CommandPriority.kiosk)
            {
                lock (_monitor)
                {
                    foreach (string valve in _restrictedValvesForKiosk)
                        command.RemoveAll(c => c.ToUpper() == valve.ToUpper());
                }
            }
            else if (cp == CommandPriority.patterns)
            {
                lock (_monitor)
                {
                    foreach (string valve in _restrictedValvesForPatterns)
                        command.RemoveAll(c => c.ToUpper() == valve.ToUpper());
                }
            }
            else if (cp == CommandPriority.bollards)
            {
                lock (_monitor)
                {
                    foreach (string valve in _restrictedValvesForBollards)
                        command.RemoveAll(c => c.ToUpper() == valve.ToUpper());
                }
            }

            return command;
        }
        /// <summary>
        /// Same threshold gate as valves, but weir commands have no restricted lists.
        /// </summary>
        public bool SendWeirCommand(string state, List<string> command, CommandPriority cp)
        {
            UpdateThreshold(cp);
            CommandPriority threshold;
            
            lock (_monitor)
                threshold = _threshold;
            
            if (cp == threshold) //if cp < threshold, threshold = cp, then cp <= threshold
            {
                _cRIO.SendPacket(ParseWeirCommand(state, command));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Packet length comes from PacketSizeConstants.Weirs; byte 1 holds W1, W2 and W3 as bits 0
        /// to 2, so W1 and W3 on give 1 + 4 = 5.
        /// </summary>
        private byte[] ParseWeirCommand(string state, List<string> command)
        {
            byte[] weirs = new byte[PacketSizeConstants.Weirs];
            weirs[0] = WeirMagicNumber;

            state = state.ToUpper();

            if (state != "ON" && state != "OFF")
                throw new System.ArgumentException("Invalid state");
            
            lock (_monitor)
            {
                // Active-set update and "*" handling follow the valve parser.
                foreach (string weir in command)
                {
                    string w = weir.ToUpper();
                    
                    if (!_activeWeirs.Contains(w) && state == "ON")
                        _activeWeirs.Add(w);
                    else if (_activeWeirs.Contains(w) && state == "OFF")
                        _activeWeirs.Remove(w);
                    else if (w == "*")
                    {
                        _activeWeirs.Clear();
                        _activeWeirs.Add(w);
                        break;
                    }
                    
                }
                //compute the command to send.
                if (_activeWeirs.Contains("*") && state == "OFF")
                {
                    _activeWeirs.Clear();
                    return new byte[] { WeirMagicNumber, 0 };
                }
                else if (_activeWeirs.Contains("*") && state == "ON")
                {
                    // Expands to W1 through W{WeirCount}; the loop below encodes only W1-W3 and
                    // throws for any other name.
                    _activeWeirs.Clear();
                    for(int i = 1; i <= FountainConstants.WeirCount; ++i)
                        _activeWeirs.Add("W" + i);
                }

                foreach (string weir in _activeWeirs)
                {
                    string w = weir.ToUpper();
                    w = w.Trim();

                    if (w == "W1")
                        weirs[1] += 1;
                    else if (w == "W2")
                        weirs[1] += 2;
                    else if (w == "W3")
                        weirs[1] += 4;
                    else
                    {
                        // As with valves, the bad name leaves the active set before the exception
                        // and no packet is sent.
                        string err = w + " is an invalid weir command and cannot be translated to a code the cRIO understands.";
                        _activeWeirs.Remove(weir);
                        throw new System.ArgumentException(err);
                    }
                }
            }

            return weirs;
        }

        /// <summary>
        /// Same threshold gate as valves, without restricted lists.
        /// </summary>
        public bool SendWinterCommand(string state, List<string> command, CommandPriority cp)
        {
            UpdateThreshold(cp);
            CommandPriority threshold;

            lock (_monitor)
                threshold = _threshold;
            if (cp == threshold) //if cp < threshold, threshold = cp, then cp <= threshold
            {
                _cRIO.SendPacket(ParseWinterCommand(state, command));
                return true;
            }

            return false;
        }

        /// <summary>
        /// 17-byte packet: byte 1 carries the misters MS (1) and MN (2), byte 2 is the light
        /// marker, and bytes 3-16 hold L1-L14, each 0xff when on and 0 when off.
        /// </summary>
        private byte[] ParseWinterCommand(string state, List<string> command)
        {
            byte[] winter = new byte[17];
            winter[0] = MisterMagicNumber;
            winter[2] = LightsMagicNumber;

            state = state.ToUpper();

            if (state != "ON" && state != "OFF")
                throw new System.ArgumentException("Invalid state");

            lock (_monitor)
            {
                // Active-set update and "*" handling follow the valve parser.
                foreach (string c in command)
                {
                    string component = c.ToUpper();

                    if (!_activeWinterComponents.Contains(component) && state == "ON")
                        _activeWinterComponents.Add(component);
                    else if (_activeWinterComponents.Contains(component) && state == "OFF")
                        _activeWinterComponents.Remove(component);
                    else if (component == "*")
                    {
                        _activeWinterComponents.Clear();
                        _activeWinterComponents.Add(component);
                        break;
                    }

                }

                // Unlike the valve and weir parsers, OFF with "*" does not return early: the
                // emptied set falls through and yields the full 17-byte packet with only bytes 0
                // and 2 set.
                if (_activeWinterComponents.Contains("*") && state == "OFF")
                    _activeWinterComponents.Clear();
                else if (_activeWinterComponents.Contains("*") && state == "ON")
                {
                    // ON with "*" refills the set with lights only, so any mister that was on is
                    // off in this packet and in later ones.
                    _activeWinterComponents.Clear();
                    for (int i = 1; i <= FountainConstants.LightCount; ++i)
                        _activeWinterComponents.Add("L" + i);
                }

                foreach (string component in _activeWinterComponents)
                {
                    string c = component.ToUpper();
                    c = c.Trim();

                    // Light bytes are assigned rather than added, so each light is either 0xff or
                    // 0, while mister bits add into byte 1.
                    if (c == "MS")
                        winter[1] += 1;
                    else if (c == "MN")
                        winter[1] += 2;
                    else if (c == "L1")
                        winter[3] = 0xff;
                    else if (c == "L2")
                        winter[4] = 0xff;
                    else if (c == "L3")
                        winter[5] = 0xff;
                    else if (c == "L4")
                        winter[6] = 0xff;
                    else if (c == "L5")
                        winter[7] = 0xff;
                    else if (c == "L6")
                        winter[8] = 0xff;
                    else if (c == "L7")
                        winter[9] = 0xff;
                    else if (c == "L8")
                        winter[10] = 0xff;
                    else if (c == "L9")
                        winter[11] = 0xff;
                    else if (c == "L10")
                        winter[12] = 0xff;
                    else if (c == "L11")
                        winter[13] = 0xff;
                    else if (c == "L12")
                        winter[14] = 0xff;
                    else if (c == "L13")
                        winter[15] = 0xff;
                    else if (c == "L14")
                        winter[16] = 0xff;
                    else
                    {
                        // The bad name leaves the active set before the exception, and no packet
                        // is sent.
                        string err = c + " is an invalid winter command and cannot be translated to a code the cRIO understands.";
                        _activeWinterComponents.Remove(component);
                        throw new System.ArgumentException(err);
                    }
                }
            }

            return winter;
        }

        /*
         * Update threshold if new command has higher priority
         */
        private void UpdateThreshold(CommandPriority cp)
        {
            // Only ever lowers the threshold; a larger value is ignored, so control held by a
            // source persists until ResetThreshold.
            lock(_monitor)
                if(cp < _threshold)
                    _threshold = cp;
        }

        public void ResetThreshold()
        {
            lock (_monitor)
                _threshold = CommandPriority.patterns;
        }

        /// <summary>
        /// The relay returns bool arrays in a fixed order, 0 bollards, 1 pumps, 2 environment
        /// flags, read here without the lock.
        /// </summary>
        public cRIOState GetResources()
        {
            List<bool[]> cRIOStates = _cRIO.GetResources();

            cRIOState state = new cRIOState();
            state.BollardStates = cRIOStates[0];
            state.PumpStates = cRIOStates[1];
            state.ReportedEnvironStates = cRIOStates[2];
            return state;
        }

        public List<string> GetActiveValves()
        {
            List<string> valves;
            lock (_monitor)
            {
                // Copies under the lock so the caller gets an independent list that later commands
                // cannot change; the weir and winter getters do the same.
                string[] data = new string[_activeValves.Count];
                _activeValves.CopyTo(data);
                valves = data.ToList<string>();
            }

            return valves;
        }

        public List<string> GetActiveWeirs()
        {
            List<string> weirs;
            lock (_monitor)
            {
                string[] data = new string[_activeWeirs.Count];
                _activeWeirs.CopyTo(data);
                weirs = data.ToList<string>();
            }

            return weirs;
        }

        public List<string> GetActiveWinterComponents()
        {

            List<string> winters;
            lock (_monitor)
            {
                string[] data = new string[_activeWinterComponents.Count];
                _activeWinterComponents.CopyTo(data);
                winters = data.ToList<string>();
            }

            return winters;
        }

        /// <summary>
        /// Flattens the same three arrays into named entries: bollards and pumps are numbered from
        /// 0, as "Bollard 0", and the first four environment flags get fixed names. The arrays must
        /// hold at least BollardCount, PumpCount and 4 entries.
        /// </summary>
        public Resources GetResourceStatus()
        {
            Resources resources = new Resources();

            List<bool[]> cRIOStates = _cRIO.GetResources();

            bool[] bollardStates = cRIOStates[0];
            
            for (int i = 0; i < FountainConstants.BollardCount; ++i)
                resources.Add("Bollard " + i, bollardStates[i]);

            bool[] pumpStates = cRIOStates[1];

            for (int i = 0; i < FountainConstants.PumpCount; ++i)
                resources.Add("Pump " + i, pumpStates[i]);

            bool[] reportedEnvironStates = cRIOStates[2];
            resources.Add("North End HW Disable", reportedEnvironStates[0]);
            resources.Add("South End HW Disable", reportedEnvironStates[1]);
            resources.Add("Sidewalk Water Level OK", reportedEnvironStates[2]);
            resources.Add("Manhole Cover Closed", reportedEnvironStates[3]);

            return resources;
        }

        /// <summary>
        /// Not part of ICPQ; since the relay is static, closing it stops sending for every instance
        /// until a new relay is created.
        /// </summary>
        public void Close()
        {
            if (_cRIO != null)
            {
                _cRIO.Close();
                _cRIO = null;
            }
        }
    }
}
