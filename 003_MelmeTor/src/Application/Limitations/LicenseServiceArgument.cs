/*
 * Data contracts with the same two serialized members: a client description and a feature bit
 * mask. They are the request bodies for the first and second license service interfaces.
 */
using System.Runtime.Serialization;
using MelmeTor.Application.Online;

namespace MelmeTor.Application.Limitations
{
    [DataContract]
    public class LicenseServiceArgument
    {
        public LicenseServiceArgument()
        {
        }

        [DataMember]
        public Client2 Client { get; set; }

        [DataMember]
        public uint FeatureSet { get; set; }
    }

    [DataContract]
    public class LicenseServiceArgument2
    {
        public LicenseServiceArgument2()
        {
        }

        [DataMember]
        public Client2 Client { get; set; }

        [DataMember]
        public uint FeatureSet { get; set; }
    }
}
