/*
 * Result of a preferences query. KnownType lets string arrays travel as dictionary values typed
 * object.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelmeTor.Application.Preferences
{
	[DataContract]
	[KnownType(typeof(string[]))]
	public class PreferencesServiceResponse
	{
		public PreferencesServiceResponse()
		{
		}

		[DataMember]
		public bool IsValid { get; set; }

		[DataMember]
		public string Response { get; set; }

		[DataMember]
		public Dictionary<string, object> Values { get; set; }
	}
}
