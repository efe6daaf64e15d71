namespace Ralsano.ClarinetService.LicenseUtils.SoftwareKey {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://secure.softwarekey.com/solo/webservices/", ConfigurationName="SoftwareKey.XmlLicenseServiceSoap")]
    public interface XmlLicenseServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateCheck", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode UpdateCheck(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateCheck", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> UpdateCheckAsync(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateCheckS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode UpdateCheckS(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateCheckS", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> UpdateCheckSAsync(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/InfoCheck", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode InfoCheck(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/InfoCheck", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> InfoCheckAsync(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/InfoCheckS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode InfoCheckS(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/InfoCheckS", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> InfoCheckSAsync(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/ValidateRegistration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode ValidateRegistration(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/ValidateRegistration", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> ValidateRegistrationAsync(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/ValidateRegistrationS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode ValidateRegistrationS(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/ValidateRegistrationS", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> ValidateRegistrationSAsync(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/Register", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode Register(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/Register", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> RegisterAsync(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/RegisterS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode RegisterS(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/RegisterS", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> RegisterSAsync(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateRegistration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode UpdateRegistration(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateRegistration", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> UpdateRegistrationAsync(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateRegistrationS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode UpdateRegistrationS(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateRegistrationS", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> UpdateRegistrationSAsync(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/Add", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode Add(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/Add", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> AddAsync(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/AddS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode AddS(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/AddS", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> AddSAsync(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateActivationFields", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode UpdateActivationFields(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateActivationFields", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> UpdateActivationFieldsAsync(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateUserDefinedFields", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode UpdateUserDefinedFields(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateUserDefinedFields", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> UpdateUserDefinedFieldsAsync(System.Xml.XmlNode xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateUserDefinedFieldsS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode UpdateUserDefinedFieldsS(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://secure.softwarekey.com/solo/webservices/UpdateUserDefinedFieldsS", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> UpdateUserDefinedFieldsSAsync(string xml);
    }
}
