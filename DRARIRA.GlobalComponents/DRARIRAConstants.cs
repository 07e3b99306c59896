/*
 * Keeps fixed hardware counts and fixed packet lengths as compile-time constants; cRIOState sizes
 * its arrays from the fountain counts.
 */
namespace DRARIRA.GlobalComponents
{
    public static class FountainConstants
    {
        public const int SouthEndValveCountPerCaliper = 12;
        public const int NorthEndValveCount = 24;
        public const int BollardCount = 5;
        /// <summary>
        /// Matches the four Pump enum members.
        /// </summary>
        public const int PumpCount = 4;
        public const int WeirCount = 3;
        public const int LightCount = 14;
        /// <summary>
        /// Equals the four Environ members and sizes cRIOState.ReportedEnvironStates.
        /// </summary>
        public const int ReportedEnvironmentalStates = 4;
    }

    public static class PacketSizeConstants
    {
        public const int Ping = 1;
        public const int SouthEndValveState = 5;
        public const int NorthEndValveState = 5;
        public const int Weirs = 2;
        public const int SetAdministrativeState = 1;
        public const int EchoToSerialPort = 1;
        public const int Misters = 2;
        public const int LightControl = 15;
        public const int CRioStatus = 3;
    }
}
