using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace MelmeTor.Application.Limitations
{
    /// <summary>
    /// Web service contracts of the licence server, in its three versions. The clients
    /// (LicenseServiceClient, 2, 3) reach them through WebServiceFactory at the configured address.
    /// </summary>
    [ServiceContract]
    public interface ILicenseService
    {
        [OperationContract]
        LicenseServiceResponse QueryLicense(LicenseServiceArgument arg);
    }

    [ServiceContract]
    public interface ILicenseService2
    {
        [OperationContract]
        LicenseServiceResponse2 QueryLicense(LicenseServiceArgument2 arg);

        [OperationContract]
        LicenseServiceResponse2 RequestLicense(LicenseServiceArgument2 arg);
    }

    /// <summary>
    /// Keys and response codes of the dictionaries are in LicenseService3Consts.
    /// </summary>
    [ServiceContract]
    public interface ILicenseService3
    {
        [OperationContract]
        Dictionary<string, object> QueryLicense(Dictionary<string, object> args);

        [OperationContract]
        Dictionary<string, object> RequestLicense(Dictionary<string, object> args);
    }

    /// <summary>
    /// Answer of the licence server: whether the client holds a licence (IsValid), the features
    /// it covers and the server's text.
    /// </summary>
    [DataContract]
    public class LicenseServiceResponse
    {
        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public uint FeatureSet { get; set; }

        [DataMember]
        public string Response { get; set; }
    }

    /// <summary>
    /// Same shape as LicenseServiceResponse, used only by ILicenseService2.
    /// </summary>
    [DataContract]
    public class LicenseServiceResponse2
    {
        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public uint FeatureSet { get; set; }

        [DataMember]
        public string Response { get; set; }
    }
}
