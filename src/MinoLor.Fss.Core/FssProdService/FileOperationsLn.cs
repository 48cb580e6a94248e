namespace MinoLor.Fss.Core.FssProdService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl", ConfigurationName="FssProdService.FileOperationsLn")]
    public interface FileOperationsLn {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/getExistingLNNumRange", ReplyAction="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getExistingLNNumRangeRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.FssProdService.SOAPException), Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getExistingLNNumRange/F" +
            "ault/SOAPException", Name="SOAPException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WSResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TREAT_FULL_PERIOD[]))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="FileOperationsLnUserGetExistingLNNumRangeOut")]
        MinoLor.Fss.Core.FssProdService.FileOperationsLnUser_getExistingLNNumRange_Out getExistingLNNumRange(string ogrn);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/getLNListBySnils", ReplyAction="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getLNListBySnilsResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.FssProdService.SOAPException), Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getLNListBySnils/Fault/SO" +
            "APException", Name="SOAPException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WSResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TREAT_FULL_PERIOD[]))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="FileOperationsLnUserGetLNListBySnilsOut")]
        MinoLor.Fss.Core.FssProdService.FileOperationsLnUser_getLNListBySnils_Out getLNListBySnils(string ogrn, string snils);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/getLNListByDate", ReplyAction="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getLNListByDateRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.FssProdService.SOAPException), Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getLNListByDate/Fault/" +
            "SOAPException", Name="SOAPException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WSResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TREAT_FULL_PERIOD[]))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="FileOperationsLnUserGetLNListByDateOut")]
        MinoLor.Fss.Core.FssProdService.FileOperationsLnUser_getLNListByDate_Out getLNListByDate(System.DateTime date, string ogrn);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/getNewLNNum", ReplyAction="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getNewLNNumResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.FssProdService.SOAPException), Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getNewLNNum/Fault/SOAPExce" +
            "ption", Name="SOAPException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WSResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TREAT_FULL_PERIOD[]))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="fileOperationsLnUserGetNewLNNumOut")]
        MinoLor.Fss.Core.FssProdService.FileOperationsLnUser_getNewLNNum_Out getNewLNNum(string ogrn);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/getNewLNNumRange", ReplyAction="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getNewLNNumRang" +
            "eResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.FssProdService.SOAPException), Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getNewLNNumRange/Faul" +
            "t/SOAPException", Name="SOAPException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WSResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TREAT_FULL_PERIOD[]))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="fileOperationsLnUserGetNewLNNumRangeOut")]
        MinoLor.Fss.Core.FssProdService.FileOperationsLnUser_getNewLNNumRange_Out getNewLNNumRange(string ogrn, int cntLnNumbers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/getLNData", ReplyAction="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getLNDataResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.FssProdService.SOAPException), Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/getLNData/Fault/SOAPExce" +
            "ption", Name="SOAPException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WSResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TREAT_FULL_PERIOD[]))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="FileOperationsLnUserGetLNDataOut")]
        MinoLor.Fss.Core.FssProdService.FileOperationsLnUser_getLNData_Out getLNData(string ogrn, string lnCode, string snils);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/disableLn", ReplyAction="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/disableLnResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.FssProdService.SOAPException), Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/disableLn/Fault/SOAPExce" +
            "ption", Name="SOAPException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WSResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TREAT_FULL_PERIOD[]))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="FileOperationsLnUserDisableLnOut")]
        MinoLor.Fss.Core.FssProdService.FileOperationsLnUser_disableLn_Out disableLn(string ogrn, string lnCode, string snils, string reasonCode, string reason);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/prParseFilelnlpu", ReplyAction="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/prParseFilelnlpu" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoLor.Fss.Core.FssProdService.SOAPException), Action="http://ru/ibs/fss/ln/ws/FileOperationsLn.wsdl/FileOperationsLn/prParseFilelnlpu/Faul" +
            "t/SOAPException", Name="SOAPException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WSResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TREAT_FULL_PERIOD[]))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="WSResult")]
        MinoLor.Fss.Core.FssProdService.WSResult prParseFilelnlpu(MinoLor.Fss.Core.FssProdService.PrParseFilelnlpuElement request);
    }
}
