/*
 * Makes one localized text id show the text of another id by copying text in the localization
 * database. The constructor reads the old text. Configuring writes the new id's current text under
 * the old id, and unconfiguring writes the saved text back. Equality and the hash code depend on
 * both ids.
 */
using System;
using System.Net.Mail;
using CalvaTia.Support.Commands;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using MelmeTor.Patterns;
using MelmeTor.Web;

namespace CalvaTia.Configuration.Configurators
{
	public class SetText : BaseConfigurator<SlideProof>, IEquatable<SetText>
	{
		private string idOld;
		private string idNew;
		private string textOld;

		public SetText([UntranslatedText] string idOld, [UntranslatedText] string idNew)
		{
			this.idOld = idOld;
			this.idNew = idNew;
			// This is read at construction, before any configuring, so the restore in
			// UnconfigureImpl gets back the text as it stood then.
			this.textOld = LocalizationDatabase.Instance.GetText(idOld);
		}

		protected override void ConfigureImpl(Container container, SlideProof target)
		{
			LocalizationDatabase.Instance.SetText(IDOld, LocalizationDatabase.Instance.GetText(IDNew));
		}

		protected override void UnconfigureImpl(Container container)
		{
			LocalizationDatabase.Instance.SetText(IDOld, OldText);
		}

		public override int GetHashCode()
		{
			return IDOld.GetHashCode() ^ IDNew.GetHashCode();
		}

		public override bool Equals([Clean]Object obj)
		{
			return Equals(obj as SetText);
		}

		public bool Equals(SetText other)
		{
			return Utils.IsNotNull(other) && Utils.AreEqual(IDOld, other.IDOld) && Utils.AreEqual(IDNew, other.IDNew);
		}

		public string IDOld
		{
            [UntranslatedText]get { return idOld; }
			private set { idOld = value; }
		}

		public string IDNew
		{
            [UntranslatedText]get { return idNew; }
			private set { idNew = value; }
		}

		public string OldText
		{
			get { return textOld; }
			private set { textOld = value; }
		}
	}
}
