namespace MinoLor.Fss.Core.Fss2 {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.fss.ru/integration/ws/eln/mo/v01", ConfigurationName="Fss2.FileOperationsLnService")]
    public interface FileOperationsLnService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/prParseFilelnlpu/v01", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.Fss2.InternalFault), Action="http://www.fss.ru/integration/ws/eln/mo/prParseFilelnlpu/v01", Name="internalFault", Namespace="http://www.fss.ru/integration/types/fault/v01")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CommonFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TreatPeriod))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServFullData))]
        MinoLor.Fss.Core.Fss2.prParseFilelnlpuResponse PrParseFilelnlpu(MinoLor.Fss.Core.Fss2.prParseFilelnlpuRequest1 request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/prParseFilelnlpu/v01", ReplyAction="*")]
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.prParseFilelnlpuResponse> PrParseFilelnlpuAsync(MinoLor.Fss.Core.Fss2.prParseFilelnlpuRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getLNListByDate/v01", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.Fss2.InternalFault), Action="http://www.fss.ru/integration/ws/eln/mo/getLNListByDate/v01", Name="internalFault", Namespace="http://www.fss.ru/integration/types/fault/v01")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CommonFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TreatPeriod))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServFullData))]
        MinoLor.Fss.Core.Fss2.getLNListByDateResponse GetLNListByDate(MinoLor.Fss.Core.Fss2.getLNListByDateRequest1 request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getLNListByDate/v01", ReplyAction="*")]
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getLNListByDateResponse> GetLNListByDateAsync(MinoLor.Fss.Core.Fss2.getLNListByDateRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getLNListBySnils/v01", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.Fss2.InternalFault), Action="http://www.fss.ru/integration/ws/eln/mo/getLNListBySnils/v01", Name="internalFault", Namespace="http://www.fss.ru/integration/types/fault/v01")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CommonFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TreatPeriod))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServFullData))]
        MinoLor.Fss.Core.Fss2.getLNListBySnilsResponse GetLNListBySnils(MinoLor.Fss.Core.Fss2.getLNListBySnilsRequest1 request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getLNListBySnils/v01", ReplyAction="*")]
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getLNListBySnilsResponse> GetLNListBySnilsAsync(MinoLor.Fss.Core.Fss2.getLNListBySnilsRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getExistingLNNumRange/v01", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.Fss2.InternalFault), Action="http://www.fss.ru/integration/ws/eln/mo/getExistingLNNumRange/v01", Name="internalFault", Namespace="http://www.fss.ru/integration/types/fault/v01")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CommonFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TreatPeriod))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServFullData))]
        MinoLor.Fss.Core.Fss2.getExistingLNNumRangeResponse GetExistingLNNumRange(MinoLor.Fss.Core.Fss2.getExistingLNNumRangeRequest1 request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getExistingLNNumRange/v01", ReplyAction="*")]
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getExistingLNNumRangeResponse> GetExistingLNNumRangeAsync(MinoLor.Fss.Core.Fss2.getExistingLNNumRangeRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getNewLNNum/v01", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.Fss2.InternalFault), Action="http://www.fss.ru/integration/ws/eln/mo/getNewLNNum/v01", Name="internalFault", Namespace="http://www.fss.ru/integration/types/fault/v01")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CommonFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TreatPeriod))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServFullData))]
        MinoLor.Fss.Core.Fss2.getNewLNNumResponse GetNewLNNum(MinoLor.Fss.Core.Fss2.getNewLNNumRequest1 request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getNewLNNum/v01", ReplyAction="*")]
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getNewLNNumResponse> GetNewLNNumAsync(MinoLor.Fss.Core.Fss2.getNewLNNumRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getNewLNNumRange/v01", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.Fss2.InternalFault), Action="http://www.fss.ru/integration/ws/eln/mo/getNewLNNumRange/v01", Name="internalFault", Namespace="http://www.fss.ru/integration/types/fault/v01")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CommonFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TreatPeriod))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServFullData))]
        MinoLor.Fss.Core.Fss2.getNewLNNumRangeResponse GetNewLNNumRange(MinoLor.Fss.Core.Fss2.getNewLNNumRangeRequest1 request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getNewLNNumRange/v01", ReplyAction="*")]
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getNewLNNumRangeResponse> GetNewLNNumRangeAsync(MinoLor.Fss.Core.Fss2.getNewLNNumRangeRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getLNData/v01", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.Fss2.InternalFault), Action="http://www.fss.ru/integration/ws/eln/mo/getLNData/v01", Name="internalFault", Namespace="http://www.fss.ru/integration/types/fault/v01")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CommonFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TreatPeriod))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServFullData))]
        MinoLor.Fss.Core.Fss2.getLNDataResponse GetLNData(MinoLor.Fss.Core.Fss2.getLNDataRequest1 request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/getLNData/v01", ReplyAction="*")]
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getLNDataResponse> GetLNDataAsync(MinoLor.Fss.Core.Fss2.getLNDataRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/disableLn/v01", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.Fss2.InternalFault), Action="http://www.fss.ru/integration/ws/eln/mo/disableLn/v01", Name="internalFault", Namespace="http://www.fss.ru/integration/types/fault/v01")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CommonFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TreatPeriod))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServFullData))]
        MinoLor.Fss.Core.Fss2.disableLnResponse DisableLn(MinoLor.Fss.Core.Fss2.disableLnRequest1 request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.fss.ru/integration/ws/eln/mo/disableLn/v01", ReplyAction="*")]
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.disableLnResponse> DisableLnAsync(MinoLor.Fss.Core.Fss2.disableLnRequest1 request);
    }
}
