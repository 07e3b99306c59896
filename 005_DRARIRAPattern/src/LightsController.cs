using DRARIRA.Communication;

namespace DRARIRA.Pattern
{
    public class LightsController
    {
        /// <summary>
        /// Returns at once, so at night the loop in PatternController spins without pausing.
        /// </summary>
        internal void RunNextPattern()
        {
        }

        internal void Shutdown()
        {
        }
    }
}
