using System.ServiceProcess;
using System.Threading;

namespace DRARIRA.Pattern
{
    public class DefaultPatternService : ServiceBase
    {
        private PatternController _patternController;
        private Thread _patternThread;

        public DefaultPatternService()
        {
            ServiceName = "Default Pattern Service";
            CanPauseAndContinue = true;
        }

        public static void Main()
        {
            ServiceBase.Run(new DefaultPatternService());
        }

        protected override void OnStart(string[] args)
        {
            _patternController = new PatternController();
            _patternController.SetDefaultCRIOAddress();
            _patternThread = new Thread(_patternController.StartPattern);
            _patternThread.Start();
        }

        protected override void OnStop()
        {
            _patternController.Stop();
            _patternThread.Join();
        }

        protected override void OnPause()
        {
            _patternController.SwitchFunctioningMode();
        }

        protected override void OnContinue()
        {
            _patternController.SwitchFunctioningMode();
        }
    }
}
