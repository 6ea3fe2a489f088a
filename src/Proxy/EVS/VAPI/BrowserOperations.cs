namespace BMS.ServicesWrapper.Proxy.EVS.VAPI {
    using System.ServiceModel;
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn://hl7.org/CTSVAPI", ConfigurationName="MinoTia.EVS.CTSVAPI.BrowserOperations")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface BrowserOperations {
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/getSupportedMatchAlgorithmsUnexpectedErrorFau" +
            "lt", Name="UnexpectedError")]
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/getSupportedMatchAlgorithms", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/getSupportedMatchAlgorithmsResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="getSupportedMatchAlgorithmsReturn")]
        string[] getSupportedMatchAlgorithms();
        
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.TimeoutError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/getSupportedCodeSystemsTimeoutErrorFault", Name="TimeoutError")]
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/getSupportedCodeSystems", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/getSupportedCodeSystemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/getSupportedCodeSystemsUnexpectedErrorF" +
            "ault", Name="UnexpectedError")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="getSupportedCodeSystemsReturn")]
        MinoTia.EVS.CTSVAPI.CodeSystemIdAndVersions[] getSupportedCodeSystems(int in0, int in1);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownLanguageCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByDesignationUnknownLa" +
            "nguageCodeFault", Name="UnknownLanguageCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByDesignationUnexpectedE" +
            "rrorFault", Name="UnexpectedError")]
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByDesignation", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByDesignationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownMatchAlgorithm), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByDesignationUnknown" +
            "MatchAlgorithmFault", Name="UnknownMatchAlgorithm")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownCodeSystem), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByDesignationUnknownCo" +
            "deSystemFault", Name="UnknownCodeSystem")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.BadlyFormedMatchText), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByDesignationBadly" +
            "FormedMatchTextFault", Name="BadlyFormedMatchText")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.TimeoutError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByDesignationTimeoutE" +
            "rrorFault", Name="TimeoutError")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="lookupConceptCodesByDesignationReturn")]
        MinoTia.EVS.CTSVAPI.ConceptId[] lookupConceptCodesByDesignation(string in0, string in1, string in2, string in3, bool in4, int in5, int in6);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownPropertyCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByPropertyUnknownPr" +
            "opertyCodeFault", Name="UnknownPropertyCode")]
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByProperty", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByPropertyResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownMatchAlgorithm), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByPropertyUnknownM" +
            "atchAlgorithmFault", Name="UnknownMatchAlgorithm")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownCodeSystem), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByPropertyUnknownCo" +
            "deSystemFault", Name="UnknownCodeSystem")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.BadlyFormedMatchText), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByPropertyBadly" +
            "FormedMatchTextFault", Name="BadlyFormedMatchText")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.TimeoutError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByPropertyTimeoutE" +
            "rrorFault", Name="TimeoutError")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownLanguageCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByPropertyUnknow" +
            "nLanguageCodeFault", Name="UnknownLanguageCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownMimeTypeCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByPropertyUnknown" +
            "MimeTypeCodeFault", Name="UnknownMimeTypeCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupConceptCodesByPropertyUnexpectedE" +
            "rrorFault", Name="UnexpectedError")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="lookupConceptCodesByPropertyReturn")]
        MinoTia.EVS.CTSVAPI.ConceptId[] lookupConceptCodesByProperty(string in0, string in1, string in2, string in3, bool in4, string[] in5, string[] in6, int in7, int in8);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownCodeSystem), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCompleteCodedConceptUnknownCodeSystem" +
            "Fault", Name="UnknownCodeSystem")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownConceptCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCompleteCodedConceptUnknownConcept" +
            "CodeFault", Name="UnknownConceptCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCompleteCodedConceptUnexpectedErrorF" +
            "ault", Name="UnexpectedError")]
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCompleteCodedConcept", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCompleteCodedConceptResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="lookupCompleteCodedConceptReturn")]
        MinoTia.EVS.CTSVAPI.CompleteCodedConceptDescription lookupCompleteCodedConcept(MinoTia.EVS.CTSVAPI.ConceptId in0);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupDesignations", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/lookupDesignationsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownLanguageCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupDesignationsUnknownLanguageCodeF" +
            "ault", Name="UnknownLanguageCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupDesignationsUnexpectedErrorFault", Name="UnexpectedError")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.BadlyFormedMatchText), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupDesignationsBadlyFormedMatchTextFault", Name="BadlyFormedMatchText")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownMatchAlgorithm), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupDesignationsUnknownMatchAlgor" +
            "ithmFault", Name="UnknownMatchAlgorithm")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownConceptCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupDesignationsUnknownConceptCo" +
            "deFault", Name="UnknownConceptCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownCodeSystem), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupDesignationsUnknownCodeSyst" +
            "emFault", Name="UnknownCodeSystem")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="lookupDesignationsReturn")]
        MinoTia.EVS.CTSVAPI.ConceptDesignation[] lookupDesignations(MinoTia.EVS.CTSVAPI.ConceptId in0, string in1, string in2, string in3);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownCodeSystem), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupPropertiesUnknownCodeSystem" +
            "Fault", Name="UnknownCodeSystem")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownConceptCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupPropertiesUnknownConceptC" +
            "odeFault", Name="UnknownConceptCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.BadlyFormedMatchText), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupPropertiesBadlyFormedMatc" +
            "hTextFault", Name="BadlyFormedMatchText")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownPropertyCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupPropertiesUnknownPropert" +
            "yCodeFault", Name="UnknownPropertyCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownLanguageCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupPropertiesUnknownLangua" +
            "geCodeFault", Name="UnknownLanguageCode")]
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupProperties", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/lookupPropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownMimeTypeCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupPropertiesUnknownMimeType" +
            "CodeFault", Name="UnknownMimeTypeCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupPropertiesUnexpectedErrorFault", Name="UnexpectedError")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownMatchAlgorithm), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupPropertiesUnknownMatchAlgor" +
            "ithmFault", Name="UnknownMatchAlgorithm")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="lookupPropertiesReturn")]
        MinoTia.EVS.CTSVAPI.ConceptProperty[] lookupProperties(MinoTia.EVS.CTSVAPI.ConceptId in0, string[] in1, string in2, string in3, string in4, string[] in5);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCodeExpansionUnexpectedErrorFault", Name="UnexpectedError")]
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCodeExpansion", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCodeExpansionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownRelationshipCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCodeExpansionUnknown" +
            "RelationshipCodeFault", Name="UnknownRelationshipCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownLanguageCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCodeExpansionUnknownLang" +
            "uageCodeFault", Name="UnknownLanguageCode")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.TimeoutError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCodeExpansionTimeoutErrorFault", Name="TimeoutError")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownCodeSystem), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCodeExpansionUnknownCode" +
            "SystemFault", Name="UnknownCodeSystem")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnknownConceptCode), Action="urn://hl7.org/CTSVAPI/BrowserOperations/lookupCodeExpansionUnknownConcep" +
            "tCodeFault", Name="UnknownConceptCode")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="lookupCodeExpansionReturn")]
        MinoTia.EVS.CTSVAPI.RelatedCode[] lookupCodeExpansion(MinoTia.EVS.CTSVAPI.ConceptId in0, string in1, bool in2, bool in3, string in4, int in5, int in6);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/expandCodeExpansionContext", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/expandCodeExpansionContextResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/expandCodeExpansionContextUnexpectedErrorFaul" +
            "t", Name="UnexpectedError")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.InvalidExpansionContext), Action="urn://hl7.org/CTSVAPI/BrowserOperations/expandCodeExpansionContextInvalidExpansionContextFault", Name="InvalidExpansionContext")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.TimeoutError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/expandCodeExpansionContextTimeoutErrorFault", Name="TimeoutError")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="expandCodeExpansionContextReturn")]
        MinoTia.EVS.CTSVAPI.RelatedCode[] expandCodeExpansionContext(byte[] in0);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/getServiceName", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/getServiceNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/getServiceNameUnexpectedErrorFault", Name="UnexpectedError")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="getServiceNameReturn")]
        string getServiceName();
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/getServiceVersion", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/getServiceVersionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/getServiceVersionUnexpectedErrorFault", Name="UnexpectedError")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="getServiceVersionReturn")]
        string getServiceVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/getServiceDescription", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/getServiceDescriptionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/getServiceDescriptionUnexpectedErrorFault", Name="UnexpectedError")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="getServiceDescriptionReturn")]
        string getServiceDescription();
        
        [System.ServiceModel.FaultContractAttribute(typeof(MinoTia.EVS.CTSVAPI.UnexpectedError), Action="urn://hl7.org/CTSVAPI/BrowserOperations/getCTSVersionUnexpectedErrorFault", Name="UnexpectedError")]
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/BrowserOperations/getCTSVersion", ReplyAction="urn://hl7.org/CTSVAPI/BrowserOperations/getCTSVersionResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="getCTSVersionReturn")]
        MinoTia.EVS.CTSVAPI.CTSVersionId getCTSVersion();
    }
}
