/*
 * Prefixes a resource name, so "a.png" becomes "/Resources/a.png".
 */
namespace MelmeTor.Application.Resources
{
	public static class ResourcePathBuilder
	{
		#region Public methods

		public static string BuildPath(string resource)
		{
			return "/Resources/" + resource;
		}

		#endregion
	}
}
