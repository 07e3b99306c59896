using System.ServiceModel;
using System.ServiceProcess;

namespace DRARIRA.Communication
{
    public class FountainControlService : ServiceBase
    {
        private CommandPriorityQueue _commandPriorityQueue;
        private ServiceHost _serviceHost;

        public FountainControlService()
        {
            ServiceName = "Fountain Control Service";
        }

        public static void Main()
        {
            ServiceBase.Run(new FountainControlService());
        }

        protected override void OnStart(string[] args)
        {
            // This constructor makes no relay; a client call to UseDefaultCRIOAddress or
            // SetCRIOAddress creates it.
            _commandPriorityQueue = new CommandPriorityQueue();
            _serviceHost = new ServiceHost(_commandPriorityQueue);
            _serviceHost.Open();
        }

        protected override void OnStop()
        {
            // The host closes first, so no call reaches the queue after its relay closes.
            _serviceHost.Close();
            _commandPriorityQueue.Close();
        }
    }
}
