/*
 * Rule expression that proposes a new font format for any FontFormat. Evaluate passes the input's
 * other properties through unchanged and rebuilds only the bullet. The new bullet keeps the
 * original bullet type and font name but takes the configured character, relative size and theme
 * color. The result always reports success with undo support, carrying the input as the actual
 * value and the rebuilt format as the target. The three bullet settings are serializable, start
 * from constructor defaults, and alone define equality and hash code.
 */
using Microsoft.Office.Core;
using MelmeTor.Model;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Processors;
using MelmeTor;
using MelmeTor.Serialization.Xml;
using System;
using System.Drawing;
using ThemeColor = CalvaTia.Common.Models.ThemeColor;

namespace CalvaTia.Proofing.Rules.Expressions
{
    public class MapFontFormat : TreeNode, IEquatable<MapFontFormat>, IExpression
    {
        private Int32 bulletCharacter;
        private Single bulletRelativeSize;
        private MsoThemeColorIndex bulletThemeColorIndex;

        /// <summary>
        /// These defaults stand unless the serialized properties below are assigned other values.
        /// </summary>
        public MapFontFormat(Container container) : base(container)
        {
            BulletCharacter = 9658;
            BulletRelativeSize = 0.7F;
            BulletThemeColorIndex = MsoThemeColorIndex.msoThemeColorAccent2;
        }

        /// <summary>
        /// The as-cast yields null for anything that is not a FontFormat, so only FontFormat
        /// instances are supported.
        /// </summary>
        public bool Supports(object obj) => (obj as FontFormat).IsNotNull();

        public EvaluationResult Evaluate(object obj)
        {
            // Callers are expected to check Supports first, since a non-FontFormat leaves a null
            // here.
            FontFormat a = obj as FontFormat;
            // Each argument except the bullet comes straight from a, so the target differs from
            // the actual value only in its bullet.
            FontFormat b = new FontFormat(
                a.Name,
                a.Size,
                a.Indent,
                a.LineSpacing,
                a.Emphasis,
                a.LanguageID,
                a.Alignment,
                a.SubSuperscript,
                a.Color,
                new BulletFormat(a.BulletFormat.Type, a.BulletFormat.FontName, BulletCharacter)
                {
                    RelativeSize = BulletRelativeSize,
                    Color = new ThemeColor(4278190080u, BulletThemeColorIndex, 0F, 0F)
                },
                a.Indents);

            // Result is true unconditionally. The proposed change lives in ValueTarget, set
            // against ValueActual.
            return new EvaluationResult()
            {
                Result = true,
                SupportsUndo = true,
                ValueActual = a,
                ValueTarget = b
            };
        }

        [SerializeAttribute]
        public Int32 BulletCharacter
        {
            get => bulletCharacter;
            set => bulletCharacter = value;
        }

        [SerializeAttribute]
        public Single BulletRelativeSize
        {
            get => bulletRelativeSize;
            set => bulletRelativeSize = value;
        }

        [SerializeAttribute]
        public MsoThemeColorIndex BulletThemeColorIndex
        {
            get => bulletThemeColorIndex;
            set => bulletThemeColorIndex = value;
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as MapFontFormat);
        }

        /// <summary>
        /// XORs the same three settings that Equals compares, so equal instances hash alike.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return BulletCharacter.GetHashCode() ^ BulletRelativeSize.GetHashCode() ^ BulletThemeColorIndex.GetHashCode();
        }

        public Boolean Equals(MapFontFormat other)
        {
            return
                other.IsNotNull() &&
                Utils.AreEqual(BulletCharacter, other.BulletCharacter) &&
                Utils.AreEqual(BulletRelativeSize, other.BulletRelativeSize) &&
                Utils.AreEqual(BulletThemeColorIndex, other.BulletThemeColorIndex);
        }
    }
}
