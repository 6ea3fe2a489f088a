using System;

namespace BMS.ServicesWrapper.Proxy.EVS.VAPI
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="urn://hl7.org/CTSVAPI")]
    public class getSupportedCodeSystemsResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public global::MinoTia.EVS.CTSVAPI.CodeSystemIdAndVersions[] getSupportedCodeSystemsReturn;
        
        public getSupportedCodeSystemsResponseBody() {
        }
        
        public getSupportedCodeSystemsResponseBody(global::MinoTia.EVS.CTSVAPI.CodeSystemIdAndVersions[] getSupportedCodeSystemsReturn) {
            DateTime _startTime = DateTime.UtcNow;
            if (MinoTia.Tracing.IWTrace.IsEntryEnabled)
                MinoTia.Tracing.IWTrace.Entry(System.Reflection.MethodInfo.GetCurrentMethod(), _startTime);
            try
            {
                this.getSupportedCodeSystemsReturn = getSupportedCodeSystemsReturn;
            }
            finally
            {
                if (MinoTia.Tracing.IWTrace.IsExitEnabled)
                    MinoTia.Tracing.IWTrace.Exit(System.Reflection.MethodInfo.GetCurrentMethod(), DateTime.UtcNow, _startTime);
            }
        }
    }
}
