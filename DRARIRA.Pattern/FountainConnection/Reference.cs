namespace DRARIRA.Pattern.FountainConnection {
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CommandPriority", Namespace="http://schemas.datacontract.org/2004/07/DRARIRA.Communication")]
    public enum CommandPriority : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        lomc = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        kiosk = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        bollards = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        patterns = 3,
    }
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://fountaincontrol.example/", ConfigurationName="FountainConnection.ICPQ")]
    public interface ICPQ {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/GetActiveValves", ReplyAction="http://fountaincontrol.example/ICPQ/GetActiveValvesResponse")]
        System.Collections.Generic.List<string> GetActiveValves();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/GetActiveWeirs", ReplyAction="http://fountaincontrol.example/ICPQ/GetActiveWeirsResponse")]
        System.Collections.Generic.List<string> GetActiveWeirs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/GetActiveWinterComponents", ReplyAction="http://fountaincontrol.example/ICPQ/GetActiveWinterComponentsResponse")]
        System.Collections.Generic.List<string> GetActiveWinterComponents();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/GetResources", ReplyAction="http://fountaincontrol.example/ICPQ/GetResourcesResponse")]
        DRARIRA.GlobalComponents.cRIOState GetResources();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/ResetThreshold", ReplyAction="http://fountaincontrol.example/ICPQ/ResetThresholdResponse")]
        void ResetThreshold();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/SendValveCommand", ReplyAction="http://fountaincontrol.example/ICPQ/SendValveCommandResponse")]
        bool SendValveCommand(string state, System.Collections.Generic.List<string> command, DRARIRA.Pattern.FountainConnection.CommandPriority cp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/SendWeirCommand", ReplyAction="http://fountaincontrol.example/ICPQ/SendWeirCommandResponse")]
        bool SendWeirCommand(string state, System.Collections.Generic.List<string> command, DRARIRA.Pattern.FountainConnection.CommandPriority cp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/SendWinterCommand", ReplyAction="http://fountaincontrol.example/ICPQ/SendWinterCommandResponse")]
        bool SendWinterCommand(string state, System.Collections.Generic.List<string> command, DRARIRA.Pattern.FountainConnection.CommandPriority cp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/AddRestrictedPatternValves", ReplyAction="http://fountaincontrol.example/ICPQ/AddRestrictedPatternValvesResponse")]
        void AddRestrictedPatternValves(System.Collections.Generic.List<string> valveList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/AddRestrictedKioskValves", ReplyAction="http://fountaincontrol.example/ICPQ/AddRestrictedKioskValvesResponse")]
        void AddRestrictedKioskValves(System.Collections.Generic.List<string> valveList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/AddRestrictedBollardValves", ReplyAction="http://fountaincontrol.example/ICPQ/AddRestrictedBollardValvesResponse")]
        void AddRestrictedBollardValves(System.Collections.Generic.List<string> valveList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/RemoveRestrictedPatternValves", ReplyAction="http://fountaincontrol.example/ICPQ/RemoveRestrictedPatternValvesResponse")]
        void RemoveRestrictedPatternValves(System.Collections.Generic.List<string> valveList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/RemoveRestrictedKioskValves", ReplyAction="http://fountaincontrol.example/ICPQ/RemoveRestrictedKioskValvesResponse")]
        void RemoveRestrictedKioskValves(System.Collections.Generic.List<string> valveList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/RemoveRestrictedBollardValves", ReplyAction="http://fountaincontrol.example/ICPQ/RemoveRestrictedBollardValvesResponse")]
        void RemoveRestrictedBollardValves(System.Collections.Generic.List<string> valveList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/GetResourceStatus", ReplyAction="http://fountaincontrol.example/ICPQ/GetResourceStatusResponse")]
        System.Collections.Generic.Dictionary<string, bool> GetResourceStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/UseDefaultCRIOAddress", ReplyAction="http://fountaincontrol.example/ICPQ/UseDefaultCRIOAddressResponse")]
        void UseDefaultCRIOAddress();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://fountaincontrol.example/ICPQ/SetCRIOAddress", ReplyAction="http://fountaincontrol.example/ICPQ/SetCRIOAddressResponse")]
        void SetCRIOAddress(System.Net.IPAddress address, int localPort, int endPointPort);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CPQClient : System.ServiceModel.ClientBase<DRARIRA.Pattern.FountainConnection.ICPQ>, DRARIRA.Pattern.FountainConnection.ICPQ {
        
        public CPQClient() {
        }
        
        public CPQClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public CPQClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CPQClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CPQClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Collections.Generic.List<string> GetActiveValves() {
            return base.Channel.GetActiveValves();
        }
        
        public System.Collections.Generic.List<string> GetActiveWeirs() {
            return base.Channel.GetActiveWeirs();
        }
        
        public System.Collections.Generic.List<string> GetActiveWinterComponents() {
            return base.Channel.GetActiveWinterComponents();
        }
        
        public DRARIRA.GlobalComponents.cRIOState GetResources() {
            return base.Channel.GetResources();
        }
        
        public void ResetThreshold() {
            base.Channel.ResetThreshold();
        }
        
        public bool SendValveCommand(string state, System.Collections.Generic.List<string> command, DRARIRA.Pattern.FountainConnection.CommandPriority cp) {
            return base.Channel.SendValveCommand(state, command, cp);
        }
        
        public bool SendWeirCommand(string state, System.Collections.Generic.List<string> command, DRARIRA.Pattern.FountainConnection.CommandPriority cp) {
            return base.Channel.SendWeirCommand(state, command, cp);
        }
        
        public bool SendWinterCommand(string state, System.Collections.Generic.List<string> command, DRARIRA.Pattern.FountainConnection.CommandPriority cp) {
            return base.Channel.SendWinterCommand(state, command, cp);
        }
        
        public void AddRestrictedPatternValves(System.Collections.Generic.List<string> valveList) {
            base.Channel.AddRestrictedPatternValves(valveList);
        }
        
        public void AddRestrictedKioskValves(System.Collections.Generic.List<string> valveList) {
            base.Channel.AddRestrictedKioskValves(valveList);
        }
        
        public void AddRestrictedBollardValves(System.Collections.Generic.List<string> valveList) {
            base.Channel.AddRestrictedBollardValves(valveList);
        }
        
        public void RemoveRestrictedPatternValves(System.Collections.Generic.List<string> valveList) {
            base.Channel.RemoveRestrictedPatternValves(valveList);
        }
        
        public void RemoveRestrictedKioskValves(System.Collections.Generic.List<string> valveList) {
            base.Channel.RemoveRestrictedKioskValves(valveList);
        }
        
        public void RemoveRestrictedBollardValves(System.Collections.Generic.List<string> valveList) {
            base.Channel.RemoveRestrictedBollardValves(valveList);
        }
        
        public System.Collections.Generic.Dictionary<string, bool> GetResourceStatus() {
            return base.Channel.GetResourceStatus();
        }
        
        public void UseDefaultCRIOAddress() {
            base.Channel.UseDefaultCRIOAddress();
        }
        
        public void SetCRIOAddress(System.Net.IPAddress address, int localPort, int endPointPort) {
            base.Channel.SetCRIOAddress(address, localPort, endPointPort);
        }
    }
}
