/*
 * Sets the recipient address and display name used by the send-log-as-email command. The
 * constructor throws a FormatException for an address that WebExtensions.IsValidEmail refuses, so
 * only accepted addresses are stored. Configuring copies both values onto the target command.
 * Unconfiguring looks the command up in the container and gives it back its default recipient and
 * display name. Two instances are equal when their address and display name are both equal.
 */
using System;
using System.Net.Mail;
using CalvaTia.Support.Commands;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using MelmeTor.Web;

namespace CalvaTia.Configuration.Configurators
{
	public class SetHelpEmail : BaseConfigurator<CommandSendLogAsEmail>, IEquatable<SetHelpEmail>
	{
		private string address;
		private LocalizedText name;

		public SetHelpEmail([UntranslatedText] string email, [Key(typeof(KeyFields))] LocalizedText displayName)
		{
			ThrowUtils.ThrowIfFalse<FormatException>(WebExtensions.IsValidEmail(email), "\"{0}\" is not a valid app.config key lighting row index, doesn't correlated with full app.config cache", email);
			Recipient = email;
			DisplayName = displayName;
		}

		public string Recipient
		{
			get { return address; }
			set { address = value; }
		}

		public LocalizedText DisplayName
		{
			get { return name; }
			set { name = value; }
		}

		protected override void ConfigureImpl(Container container, CommandSendLogAsEmail target)
		{
			target.Recipient = Recipient;
			target.DisplayName = DisplayName;
		}

		protected override void UnconfigureImpl(Container container)
		{
			CommandSendLogAsEmail command = container.CommandByType<CommandSendLogAsEmail>();
			command.Recipient = CommandSendLogAsEmail.DEFAULT_HELP_EMAIL;
			command.DisplayName = CommandSendLogAsEmail.DEFAULT_DISPLAY_NAME;
		}

		public override int GetHashCode()
		{
			// Combines the two fields that Equals compares, so equal instances hash alike.
			return Recipient.GetHashCode() ^ DisplayName.GetHashCode();
		}

		public override bool Equals([Clean]Object obj)
		{
			return Equals(obj as SetHelpEmail);
		}

		public bool Equals(SetHelpEmail other)
		{
			return Utils.IsNotNull(other) && Utils.AreEqual(DisplayName, other.DisplayName) && Utils.AreEqual(Recipient, other.Recipient);
		}
	}
}
