/*
 * Names pumps, bollards, environmental inputs and the HV members as enums, and defines a state
 * snapshot plus a string-keyed flag map.
 */
using System.Collections.Generic;

namespace DRARIRA.GlobalComponents
{
    public enum HV
    {
        H1 = 0, H2, H3, H4, H5, H6, H7, H8, H9, H10, HR, HC
    }
    public enum Pump
    {
        P1, P2, P3, P4
    }
    public enum Bollard
    {
        B1, B2, B3, B4, B5
    }
    public enum Environ
    {
        NorthDisable, SouthDisable, SidewalkOK, ManholeClosed
    }

    /// <summary>
    /// Each array is all false at construction, and its length equals the member count of the
    /// matching enum.
    /// </summary>
    public class cRIOState
    {
        public bool[] PumpStates = new bool[FountainConstants.PumpCount];
        public bool[] BollardStates = new bool[FountainConstants.BollardCount];
        public bool[] ReportedEnvironStates = new bool[FountainConstants.ReportedEnvironmentalStates];
    }

    public class Resources : Dictionary<string, bool>
    {
    }
}
