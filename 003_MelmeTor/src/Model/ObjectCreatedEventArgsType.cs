using System;

namespace MelmeTor.Model
{
	public partial class ObjectCreatedEventArgs
	{
		/// <summary>
		/// The runtime type of the created object; null when there is none.
		/// </summary>
		public Type Type
		{
			get { return Object != null ? Object.GetType() : null; }
		}
	}
}
