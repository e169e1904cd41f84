/*
 * Serializable description of a teaser: id, title, content URI, display width and height, and a
 * button caption with its action URI.
 */
using System.Runtime.Serialization;

namespace MelmeTor.Application.Teaser
{
	[DataContract]
	public class Teaser
	{
		[DataMember]
		public int Id { get; set; }

		[DataMember]
		public string Title { get; set; }

		[DataMember]
		public string Uri { get; set; }

		[DataMember]
		public int Width { get; set; }

		[DataMember]
		public int Height { get; set; }

		[DataMember]
		public string ButtonText { get; set; }

		[DataMember]
		public string ActionUri { get; set; }
	}
}
