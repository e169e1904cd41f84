/*
 * A serializable result of a service call: a success flag and an accompanying message text.
 */
using System.Runtime.Serialization;

namespace MelmeTor.Application.Online
{
    [DataContract]
    public class ServiceResponse
    {
        [DataMember]
        public bool Success                                 { get; set; }
        [DataMember]
        public string Message                               { get; set; }
    }
}
