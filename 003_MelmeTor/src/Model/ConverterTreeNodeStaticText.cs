/*
 * Turns any tree node into the same unlocalized text, built from the string form of the value
 * given at construction; the node passed in is ignored, and SupportedType reports TreeNode.
 */
using MelmeTor.Application.Localization;
using System;

namespace MelmeTor.Model {
	public class ConverterTreeNodeStaticText : IConverter<TreeNode, LocalizedText> {
		#region Constructors

		///<summary>
		/// This Converter does not convert
		///</summary>
		///<param name="value">returned object type</param>
		public ConverterTreeNodeStaticText(object value) {
			Value = value;
		}

		#endregion

		#region Properties

		public object Value { get; set; }

		#endregion

		#region Methods

		public LocalizedText Convert(TreeNode target) {
			return new UnlocalizedText(Value.ToString());
		}

		#endregion


		public Type SupportedType() {
			return typeof (TreeNode);
		}
	}
}
