/*
 * Data contracts describing the local client for the online services. They are filled from the
 * preferences email, a CPU id, a user id and the machine name. Only [DataMember] properties are
 * serialized. Client accepts any object with a UserId and a CpuId. Client2 instead requires Email,
 * UserId and MachineName, and adds an IP field that Create leaves empty.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Json;
using MelmeTor.Application.Preferences;
using MelmeTor.Os;
using MelmeTor.Model;

namespace MelmeTor.Application.Online
{
    [DataContract]
    public class Client
    {
        [DataMember]
        public string Email                                 { get; set; }
        [DataMember]
        public string UserId                                { get; set; }
        [DataMember]
        public string CpuId                                 { get; set; }
        [DataMember]
        public string MachineName                           { get; set; }
        
        public static Client Create(Container container)
        {
            var client      = new Client();
            // string.Empty is the fallback passed to Get for a missing email preference.
            client.Email    = container.ComponentByType<AppPreferences>().Get<string>(AppPreferences.Email, string.Empty);
            client.CpuId    = MelmeTor.Os.CpuId.GetCPUId(container);
            client.UserId   = container.Factory.Create<UserIdExtractor>(container).UserId();
            client.MachineName
                            = System.Environment.MachineName;
            return client;
        }

        public bool IsValid()
        {
            return !String.IsNullOrEmpty(UserId) && !String.IsNullOrEmpty(CpuId);
        }

        /// <summary>
        /// Fills only missing ids, using fresh random GUIDs. Each call on an empty value produces a
        /// different id, so the ids stay stable only if this object is kept.
        /// </summary>
        public void ForceValid()
        {
            if (String.IsNullOrEmpty(UserId))   UserId   = Guid.NewGuid().ToString();
            if (String.IsNullOrEmpty(CpuId))    CpuId    = Guid.NewGuid().ToString();
        }
    }

    [DataContract]
    public class Client2
    {
        [DataMember]
        public string Email                                 { get; set; }
        [DataMember]
        public string UserId                                { get; set; }
        [DataMember]
        public string CpuId                                 { get; set; }
        [DataMember]
        public string MachineName                           { get; set; }
        [DataMember]
        public string IP                                    { get; set; }

        public static Client2 Create(Container container)
        {
            var client      = new Client2();
            client.Email    = container.ComponentByType<AppPreferences>().Get<string>(AppPreferences.Email, string.Empty);
            client.CpuId    = MelmeTor.Os.CpuId.GetCPUId(container);
            client.UserId   = container.Factory.Create<UserIdExtractor>(container).UserId();
            client.MachineName
                            = System.Environment.MachineName;
            client.IP       = string.Empty;
            return client;
        }

        public bool IsValid()
        {
            // CpuId is not checked here, unlike Client.IsValid, while Email and MachineName are.
            return !String.IsNullOrEmpty(Email) && !String.IsNullOrEmpty(UserId) && !String.IsNullOrEmpty(MachineName);
        }
    }
}
