using System;
using System.Linq;
using Microsoft.Office.Core;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.TemplateChanger.Processors
{
	/// <summary>
	/// Сопоставление цветов в образцах.
	/// </summary>
	public class ThemeColorsMapping : TreeNode, IEquatable<ThemeColorsMapping>
	{
		#region Конструкторы.

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="container">Контейнер.</param>
		public ThemeColorsMapping(Container container)
			: base(container)
		{
			// By default Text1 maps to itself, so a new mapping changes nothing until From or To
			// is set.
			From = MsoThemeColorIndex.msoThemeColorText1;
			To = MsoThemeColorIndex.msoThemeColorText1;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="container">Контейнер.</param>
		/// <param name="comment">Комментарий.</param>
		/// <param name="from">Исходный цвет.</param>
		/// <param name="to">Цвет, на который заменяется исходный.</param>
		public ThemeColorsMapping(Container container, string comment, MsoThemeColorIndex from, MsoThemeColorIndex to)
			: base(container)
		{
			Comment = comment;
			From = from;
			To = to;
		}

		#endregion

		#region Свойства.

		string comment;
		/// <summary>
		/// Комментарий.
		/// </summary>
		[SerializeAttribute]
		public string Comment { get { return comment; } set { comment = value; } }

		MsoThemeColorIndex from;
		/// <summary>
		/// Исходный цвет.
		/// </summary>
		[SerializeAttribute]
		public MsoThemeColorIndex From { get { return from; } set { from = value; } }

		MsoThemeColorIndex to;
		/// <summary>
		/// Цвет, на который заменяется исходный.
		/// </summary>
		[SerializeAttribute]
		public MsoThemeColorIndex To { get { return to; } set { to = value; } }

		#endregion

		#region Методы.

		public bool Equals(ThemeColorsMapping other)
		{
			// Comment takes part in equality, so mappings with the same colors but different
			// comments are unequal; a null other gives false.
			if (Utils.IsNotNull(other) &&
				Utils.AreEqual(Comment, other.Comment))
				if (Utils.AreEqual(From, other.From))
					if (Utils.AreEqual(To, other.To))
						return true;
			return false;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ThemeColorsMapping);
		}

		public override int GetHashCode()
		{
			// A constant hash stays consistent with Equals even though Comment, From and To can
			// change; every instance falls into one hash bucket.
			return 0;
		}

		#endregion
	}
}
