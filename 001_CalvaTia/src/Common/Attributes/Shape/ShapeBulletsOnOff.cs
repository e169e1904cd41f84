/*
 * Presents a shape's bullets as one bool per paragraph: true for an unnumbered bullet, false for
 * none. TextRuns leaves out paragraphs with any other bullet type. Get maps the filtered
 * paragraphs to bools in order, and Set pairs the same filtered paragraphs with the incoming
 * array. Set then writes each bullet type and, when a bullet is turned off, adjusts indents. Has
 * needs at least one such paragraph.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeBulletsOnOff : BaseAttributeShape {
        public ShapeBulletsOnOff(Container container) : base(container, typeof (bool[]), false) {}

        public override bool Has(IShape shape) {
            return base.Has(shape) && shape.HasTextFrame && TextRuns(shape).Any();
        }

        public override object Get(IShape shape) {
            // The array is in paragraph order, so index i describes the i-th paragraph that
            // TextRuns returns.
            return TextRuns(shape).Select(a => BulletToBool(a.DataC<FontFormat>().BulletFormat.Type)).ToArray();
        }

        public override void Set(IShape shape, object value) {
            var trs = shape.TextFrame;
            // Pairing relies on TextRuns yielding the same paragraphs, in the same order, as when
            // Get built the array. If a paragraph's bullet changed to another type in between, the
            // pairs shift.
            IEnumerable<KeyValuePair<Models.TextRun, bool>> kv = TextRuns(shape).ToArray().Pair((value as bool[]));
            foreach (var v in kv) {
                SetBulletFormat(v.Key, v.Value);
                SetIndents(v.Key, v.Value);
            }
        }

        public void SetBulletFormat(Models.TextRun tr, bool isUnnumbered) {
            BulletFormat bf = new BulletFormat();
            // Only the Type feature is marked, so the BulletFormat sent to SetBulletFormat flags
            // just the bullet type.
            bf.Features = BulletFormatFeatures.Type;
            bf.Type = BoolToBullet(isUnnumbered);
            tr.TextFrame.SetBulletFormat(tr.Range, bf);
        }

        public void SetIndents(Models.TextRun tr, bool isUnnumbered) {
            // Indents change only when bullets are turned off. The left indent goes to 0, and the
            // paragraph's current first-line indent is passed back unchanged.
            if (!isUnnumbered) {
                Indents indents = new Indents();
                indents.FirstLineIndent = tr.DataC<FontFormat>().Indents.FirstLineIndent;
                indents.LeftIndent = 0.0f;
                tr.TextFrame.SetIndents(tr.Range, indents);
            }
        }

        public static bool BulletToBool(MsoBulletType type) {
            return type == MsoBulletType.msoBulletUnnumbered;
        }

        public static MsoBulletType BoolToBullet(bool value) {
            return value ? MsoBulletType.msoBulletUnnumbered : MsoBulletType.msoBulletNone;
        }

        /// <summary>
        /// Numbered and other bullet types are excluded, so Get never reports those paragraphs and
        /// Set never changes them.
        /// </summary>
        public IEnumerable<Models.TextRun> TextRuns(IShape shape) {
            return shape.TextFrame.Paragraphs.Where(a =>
                                                    a.DataC<FontFormat>().BulletFormat.Type ==
                                                    MsoBulletType.msoBulletNone ||
                                                    a.DataC<FontFormat>().BulletFormat.Type ==
                                                    MsoBulletType.msoBulletUnnumbered);
        }
    }
}
