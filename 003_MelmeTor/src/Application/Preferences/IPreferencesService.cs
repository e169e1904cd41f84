namespace MelmeTor.Application.Preferences
{
	using System.ServiceModel;

	/// <summary>
	/// Web service contract giving the preferences set online for a client and product.
	/// </summary>
	[ServiceContract]
	public interface IPreferencesService
	{
		[OperationContract]
		PreferencesServiceResponse QueryPreferences(PreferencesServiceArgument arg);
	}
}
