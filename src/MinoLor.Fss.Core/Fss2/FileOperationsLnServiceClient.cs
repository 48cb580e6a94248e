namespace MinoLor.Fss.Core.Fss2 {
    using System;
    
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class prParseFilelnlpuRequest1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="prParseFilelnlpuRequest", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
        public MinoLor.Fss.Core.Fss2.PrParseFilelnlpuRequest prParseFilelnlpuRequest;
        
        public prParseFilelnlpuRequest1() {
        }
        
        public prParseFilelnlpuRequest1(MinoLor.Fss.Core.Fss2.PrParseFilelnlpuRequest prParseFilelnlpuRequest) {
            this.prParseFilelnlpuRequest = prParseFilelnlpuRequest;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class prParseFilelnlpuResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="prParseFilelnlpuResponse", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
        public MinoLor.Fss.Core.Fss2.FileOperationsLnUserPrParseFilelnlpuOut prParseFilelnlpuResponse1;
        
        public prParseFilelnlpuResponse() {
        }
        
        public prParseFilelnlpuResponse(MinoLor.Fss.Core.Fss2.FileOperationsLnUserPrParseFilelnlpuOut prParseFilelnlpuResponse1) {
            this.prParseFilelnlpuResponse1 = prParseFilelnlpuResponse1;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLNListByDateRequest1 {
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLNListByDateResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLNListBySnilsRequest1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getLNListBySnilsRequest", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
        public MinoLor.Fss.Core.Fss2.GetLNListBySnilsRequest getLNListBySnilsRequest;
        
        public getLNListBySnilsRequest1() {
        }
        
        public getLNListBySnilsRequest1(MinoLor.Fss.Core.Fss2.GetLNListBySnilsRequest getLNListBySnilsRequest) {
            this.getLNListBySnilsRequest = getLNListBySnilsRequest;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLNListBySnilsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getLNListBySnilsResponse", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
        public MinoLor.Fss.Core.Fss2.FileOperationsLnUserGetLNListBySnilsOut getLNListBySnilsResponse1;
        
        public getLNListBySnilsResponse() {
        }
        
        public getLNListBySnilsResponse(MinoLor.Fss.Core.Fss2.FileOperationsLnUserGetLNListBySnilsOut getLNListBySnilsResponse1) {
            this.getLNListBySnilsResponse1 = getLNListBySnilsResponse1;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getExistingLNNumRangeRequest1 {
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getExistingLNNumRangeResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getNewLNNumRequest1 {
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getNewLNNumResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getNewLNNumRangeRequest1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getNewLNNumRangeRequest", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
        public MinoLor.Fss.Core.Fss2.GetNewLNNumRangeRequest getNewLNNumRangeRequest;
        
        public getNewLNNumRangeRequest1() {
        }
        
        public getNewLNNumRangeRequest1(MinoLor.Fss.Core.Fss2.GetNewLNNumRangeRequest getNewLNNumRangeRequest) {
            this.getNewLNNumRangeRequest = getNewLNNumRangeRequest;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getNewLNNumRangeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getNewLNNumRangeResponse", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
        public MinoLor.Fss.Core.Fss2.FileOperationsLnUserGetNewLNNumRangeOut getNewLNNumRangeResponse1;
        
        public getNewLNNumRangeResponse() {
        }
        
        public getNewLNNumRangeResponse(MinoLor.Fss.Core.Fss2.FileOperationsLnUserGetNewLNNumRangeOut getNewLNNumRangeResponse1) {
            this.getNewLNNumRangeResponse1 = getNewLNNumRangeResponse1;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLNDataRequest1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getLNDataRequest", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
        public MinoLor.Fss.Core.Fss2.GetLNDataRequest getLNDataRequest;
        
        public getLNDataRequest1() {
        }
        
        public getLNDataRequest1(MinoLor.Fss.Core.Fss2.GetLNDataRequest getLNDataRequest) {
            this.getLNDataRequest = getLNDataRequest;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLNDataResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getLNDataResponse", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
        public MinoLor.Fss.Core.Fss2.FileOperationsLnUserGetLNDataOut getLNDataResponse1;
        
        public getLNDataResponse() {
        }
        
        public getLNDataResponse(MinoLor.Fss.Core.Fss2.FileOperationsLnUserGetLNDataOut getLNDataResponse1) {
            this.getLNDataResponse1 = getLNDataResponse1;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class disableLnRequest1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="disableLnRequest", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
        public MinoLor.Fss.Core.Fss2.DisableLnRequest disableLnRequest;
        
        public disableLnRequest1() {
        }
        
        public disableLnRequest1(MinoLor.Fss.Core.Fss2.DisableLnRequest disableLnRequest) {
            this.disableLnRequest = disableLnRequest;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class disableLnResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="disableLnResponse", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
        public MinoLor.Fss.Core.Fss2.FileOperationsLnUserDisableLnOut disableLnResponse1;
        
        public disableLnResponse() {
        }
        
        public disableLnResponse(MinoLor.Fss.Core.Fss2.FileOperationsLnUserDisableLnOut disableLnResponse1) {
            this.disableLnResponse1 = disableLnResponse1;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FileOperationsLnServiceClient : System.ServiceModel.ClientBase<MinoLor.Fss.Core.Fss2.FileOperationsLnService>, MinoLor.Fss.Core.Fss2.FileOperationsLnService {
        
        public FileOperationsLnServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        MinoLor.Fss.Core.Fss2.prParseFilelnlpuResponse MinoLor.Fss.Core.Fss2.FileOperationsLnService.PrParseFilelnlpu(MinoLor.Fss.Core.Fss2.prParseFilelnlpuRequest1 request) {
            return base.Channel.PrParseFilelnlpu(request);
        }
        
        public MinoLor.Fss.Core.Fss2.FileOperationsLnUserPrParseFilelnlpuOut PrParseFilelnlpu(MinoLor.Fss.Core.Fss2.PrParseFilelnlpuRequest prParseFilelnlpuRequest) {
            MinoLor.Fss.Core.Fss2.prParseFilelnlpuRequest1 inValue = new MinoLor.Fss.Core.Fss2.prParseFilelnlpuRequest1();
            inValue.prParseFilelnlpuRequest = prParseFilelnlpuRequest;
            MinoLor.Fss.Core.Fss2.prParseFilelnlpuResponse retVal = ((MinoLor.Fss.Core.Fss2.FileOperationsLnService)(this)).PrParseFilelnlpu(inValue);
            return retVal.prParseFilelnlpuResponse1;
        }
        
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.prParseFilelnlpuResponse> MinoLor.Fss.Core.Fss2.FileOperationsLnService.PrParseFilelnlpuAsync(MinoLor.Fss.Core.Fss2.prParseFilelnlpuRequest1 request) {
            return base.Channel.PrParseFilelnlpuAsync(request);
        }
        
        MinoLor.Fss.Core.Fss2.getLNListByDateResponse MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetLNListByDate(MinoLor.Fss.Core.Fss2.getLNListByDateRequest1 request) {
            return base.Channel.GetLNListByDate(request);
        }
        
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getLNListByDateResponse> MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetLNListByDateAsync(MinoLor.Fss.Core.Fss2.getLNListByDateRequest1 request) {
            return base.Channel.GetLNListByDateAsync(request);
        }
        
        MinoLor.Fss.Core.Fss2.getLNListBySnilsResponse MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetLNListBySnils(MinoLor.Fss.Core.Fss2.getLNListBySnilsRequest1 request) {
            return base.Channel.GetLNListBySnils(request);
        }
        
        public MinoLor.Fss.Core.Fss2.FileOperationsLnUserGetLNListBySnilsOut GetLNListBySnils(MinoLor.Fss.Core.Fss2.GetLNListBySnilsRequest getLNListBySnilsRequest) {
            MinoLor.Fss.Core.Fss2.getLNListBySnilsRequest1 inValue = new MinoLor.Fss.Core.Fss2.getLNListBySnilsRequest1();
            inValue.getLNListBySnilsRequest = getLNListBySnilsRequest;
            MinoLor.Fss.Core.Fss2.getLNListBySnilsResponse retVal = ((MinoLor.Fss.Core.Fss2.FileOperationsLnService)(this)).GetLNListBySnils(inValue);
            return retVal.getLNListBySnilsResponse1;
        }
        
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getLNListBySnilsResponse> MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetLNListBySnilsAsync(MinoLor.Fss.Core.Fss2.getLNListBySnilsRequest1 request) {
            return base.Channel.GetLNListBySnilsAsync(request);
        }
        
        MinoLor.Fss.Core.Fss2.getExistingLNNumRangeResponse MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetExistingLNNumRange(MinoLor.Fss.Core.Fss2.getExistingLNNumRangeRequest1 request) {
            return base.Channel.GetExistingLNNumRange(request);
        }
        
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getExistingLNNumRangeResponse> MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetExistingLNNumRangeAsync(MinoLor.Fss.Core.Fss2.getExistingLNNumRangeRequest1 request) {
            return base.Channel.GetExistingLNNumRangeAsync(request);
        }
        
        MinoLor.Fss.Core.Fss2.getNewLNNumResponse MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetNewLNNum(MinoLor.Fss.Core.Fss2.getNewLNNumRequest1 request) {
            return base.Channel.GetNewLNNum(request);
        }
        
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getNewLNNumResponse> MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetNewLNNumAsync(MinoLor.Fss.Core.Fss2.getNewLNNumRequest1 request) {
            return base.Channel.GetNewLNNumAsync(request);
        }
        
        MinoLor.Fss.Core.Fss2.getNewLNNumRangeResponse MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetNewLNNumRange(MinoLor.Fss.Core.Fss2.getNewLNNumRangeRequest1 request) {
            return base.Channel.GetNewLNNumRange(request);
        }
        
        public MinoLor.Fss.Core.Fss2.FileOperationsLnUserGetNewLNNumRangeOut GetNewLNNumRange(MinoLor.Fss.Core.Fss2.GetNewLNNumRangeRequest getNewLNNumRangeRequest) {
            MinoLor.Fss.Core.Fss2.getNewLNNumRangeRequest1 inValue = new MinoLor.Fss.Core.Fss2.getNewLNNumRangeRequest1();
            inValue.getNewLNNumRangeRequest = getNewLNNumRangeRequest;
            MinoLor.Fss.Core.Fss2.getNewLNNumRangeResponse retVal = ((MinoLor.Fss.Core.Fss2.FileOperationsLnService)(this)).GetNewLNNumRange(inValue);
            return retVal.getNewLNNumRangeResponse1;
        }
        
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getNewLNNumRangeResponse> MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetNewLNNumRangeAsync(MinoLor.Fss.Core.Fss2.getNewLNNumRangeRequest1 request) {
            return base.Channel.GetNewLNNumRangeAsync(request);
        }
        
        MinoLor.Fss.Core.Fss2.getLNDataResponse MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetLNData(MinoLor.Fss.Core.Fss2.getLNDataRequest1 request) {
            return base.Channel.GetLNData(request);
        }
        
        public MinoLor.Fss.Core.Fss2.FileOperationsLnUserGetLNDataOut GetLNData(MinoLor.Fss.Core.Fss2.GetLNDataRequest getLNDataRequest) {
            MinoLor.Fss.Core.Fss2.getLNDataRequest1 inValue = new MinoLor.Fss.Core.Fss2.getLNDataRequest1();
            inValue.getLNDataRequest = getLNDataRequest;
            MinoLor.Fss.Core.Fss2.getLNDataResponse retVal = ((MinoLor.Fss.Core.Fss2.FileOperationsLnService)(this)).GetLNData(inValue);
            return retVal.getLNDataResponse1;
        }
        
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.getLNDataResponse> MinoLor.Fss.Core.Fss2.FileOperationsLnService.GetLNDataAsync(MinoLor.Fss.Core.Fss2.getLNDataRequest1 request) {
            return base.Channel.GetLNDataAsync(request);
        }
        
        MinoLor.Fss.Core.Fss2.disableLnResponse MinoLor.Fss.Core.Fss2.FileOperationsLnService.DisableLn(MinoLor.Fss.Core.Fss2.disableLnRequest1 request) {
            return base.Channel.DisableLn(request);
        }
        
        public MinoLor.Fss.Core.Fss2.FileOperationsLnUserDisableLnOut DisableLn(MinoLor.Fss.Core.Fss2.DisableLnRequest disableLnRequest) {
            MinoLor.Fss.Core.Fss2.disableLnRequest1 inValue = new MinoLor.Fss.Core.Fss2.disableLnRequest1();
            inValue.disableLnRequest = disableLnRequest;
            MinoLor.Fss.Core.Fss2.disableLnResponse retVal = ((MinoLor.Fss.Core.Fss2.FileOperationsLnService)(this)).DisableLn(inValue);
            return retVal.disableLnResponse1;
        }
        
        System.Threading.Tasks.Task<MinoLor.Fss.Core.Fss2.disableLnResponse> MinoLor.Fss.Core.Fss2.FileOperationsLnService.DisableLnAsync(MinoLor.Fss.Core.Fss2.disableLnRequest1 request) {
            return base.Channel.DisableLnAsync(request);
        }
    }
}
