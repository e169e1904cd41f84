/*
 * Converts preferences to and from XML, holding the preferences lock for the whole pass.
 * PrimitiveSerializer writes each value as text and reads it back after ParseItem resolves its
 * type from the element name.
 */
namespace MelmeTor.Application.Preferences
{
	using System;
	using System.Xml.Linq;
	using MelmeTor.Logging;
	using MelmeTor.Patterns;
	using MelmeTor.Serialization.Xml;

	public class PreferencesXmlSerializer
	{
		public PreferencesXmlSerializer()
		{
		}

		/// <summary>
		/// Each entry becomes an element named after the value's short type name, which ParseItem
		/// later resolves in System or MelmeTor.Math only.
		/// </summary>
		public XDocument ToXml(IPreferences preferences)
		{
			using (preferences.CreateLock())
			{
				var xmlPreferences = new XElement("Preferences");

				foreach (var key in preferences.Keys)
				{
					var val = preferences.Get<object>(key, null);
					var type = val.GetType();

					var xmlTag = new XElement(type.Name);
					xmlTag.SetAttributeValue("key", key);
					xmlTag.SetAttributeValue("value", Singleton<PrimitiveSerializer>.Instance.Write(type, val));
					xmlPreferences.Add(xmlTag);
				}

				return new XDocument(xmlPreferences);
			}
		}

		public void FromXml(XDocument doc, IPreferences preferences)
		{
			using (preferences.CreateLock())
				foreach (var node in doc.Root.Elements())
				{
					try
					{
						string typeString = node.Name.ToString();
						string key = node.Attribute("key").Value;
						string val = node.Attribute("value").Value;

						preferences.Set(key, ParseItem(typeString, val));
					}
					catch (Exception exc)
					{
						Logger.LogException(exc);
					}
				}
		}

		public object ParseItem(string typeString, string value)
		{
			// Example: "Int32" resolves as System.Int32, while "RectF" has no System type, so the
			// MelmeTor.Math lookup is tried next.
			Type type = Type.GetType("System." + typeString) ??
			            Type.GetType("MelmeTor.Math." + typeString);

			return Singleton<PrimitiveSerializer>.Instance.Read(type, value);
		}
	}
}
