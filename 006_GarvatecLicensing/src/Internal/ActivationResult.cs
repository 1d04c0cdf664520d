using System;
using System.Xml.Serialization;

namespace Garvatec.Licensing.Internal
{
    /// <summary/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.licensing-vendor.example/WebServices/ReleaseManager")]
    public enum ActivationResult {
        
        /// <remarks/>
        GeneralFailure,
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidSerial,
        
        /// <remarks/>
        RevokedSerial,
        
        /// <remarks/>
        RevokedComputer,
        
        /// <remarks/>
        ExpiredSerial,
        
        /// <remarks/>
        ExpiredForVersion,
        
        /// <remarks/>
        ExceededActivationLimit,

        /// <summary>
        /// The license service could not be reached; the service itself never answers this.
        /// </summary>
        Unreachable,

        /// <summary>
        /// The name the server gives a successful activation; the same value as Success.
        /// </summary>
        [XmlIgnore]
        Valid = Success,
    }
}
