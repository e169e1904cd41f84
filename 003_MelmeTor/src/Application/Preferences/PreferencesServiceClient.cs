/*
 * Fetches preferences for a product from a web service. The dictionary overload wraps the call and
 * returns an empty dictionary if the response is invalid or any exception occurs, logging the
 * exception. The argument overload opens a client from WebServiceFactory for a single call and
 * disposes it afterwards.
 */
using MelmeTor.Application.Online;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Preferences
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	public class PreferencesServiceClient : IPreferencesService
	{
		public PreferencesServiceClient()
		{
		}

		public Dictionary<string, object> QueryPreferences(Container container, string product)
		{
			var values = new Dictionary<string, object>();

			try
			{
				var response = QueryPreferences(new PreferencesServiceArgument { Client = Client2.Create(container), Product = product });

				if (response.IsValid)
					values = response.Values;
			}
			catch (Exception exc)
			{
				Logger.LogException(exc);
			}

			return values;
		}

		public PreferencesServiceResponse QueryPreferences(PreferencesServiceArgument arg)
		{
			using (var webService = Singleton<WebServiceFactory>.Instance.CreateClient<IPreferencesService>())
				return webService.Channel.QueryPreferences(arg);
		}
	}

	[DataContract]
	public class PreferencesServiceArgument
	{
		[DataMember]
		public Client2 Client { get; set; }

		[DataMember]
		public string Product { get; set; }
	}
}
