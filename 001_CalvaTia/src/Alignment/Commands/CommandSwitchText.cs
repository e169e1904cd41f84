/*
 * Swaps the text of two selected shapes and then their paragraph bullet styles. Apply expands
 * groups and picks the first and last shapes that carry text. It snapshots both texts and both
 * bullet lists before any write, then writes each shape's value into the other. Bullet styles are
 * captured before the text swap because the swap replaces the paragraphs they are read from. Each
 * captured list is applied to the other shape only when its length matches that shape's new
 * paragraph count.
 */
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Attributes.TextRun;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Localization;
using CalvaTia.PptApi.Commands;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Alignment.Commands
{
    public class CommandSwitchText : CommandAlignmentBase
    {
        private BaseAttributeShape attribute;

        private BaseAttributeTextRun bullet;

        public CommandSwitchText()
            : this(Container.CreateTestContainer())
        {
        }

        public CommandSwitchText(Container container)
            : base(container, new LocalizedText(LocalizationKeys.ShiftCaptions))
        {
            Attribute = Container.Factory.Create<ShapeText>(container);
            Bullet = new TextRunBulletWithIndents(container) { AllowUnspecifiedIndents = true };

            // The selection condition is built with 2, which matches the exact count of two shapes
            // that IsValid requires.
            ExecuteConditions = new SelectedShapesCondition(Container, this, 2).ToScalarArray();
        }

        BaseAttributeShape Attribute
        {
            get
            {
                return attribute;
            }
            set
            {
                attribute = value;
            }
        }

        BaseAttributeTextRun Bullet
        {
            get
            {
                return bullet;
            }
            set
            {
                bullet = value;
            }
        }

        public override System.Collections.Generic.IEnumerable<IShape> Filter(System.Collections.Generic.IEnumerable<IShape> shapes)
        {
            return shapes;
        }

        public override bool IsValid(System.Collections.Generic.IEnumerable<IShape> shapes)
        {
            // Counts the shapes before group expansion, so Apply may see more than two shapes once
            // groups are replaced by their children.
            return shapes.Count() == 2;
        }

        public override LocalizedText ErrorMessage()
        {
            return new LocalizedText(UtilsResources.CommandSwitchText_CantSwitch);
        }

        public override void Apply(System.Collections.Generic.IEnumerable<IShape> shapes)
        {
            shapes = shapes.ReplaceGroupsWithChildren();

            // After expansion there can be more than two shapes. The first and last that carry
            // text form the swapped pair, and any shapes between them are left untouched.
            IShape first = shapes.FirstOrDefault(Attribute.Has);
            IShape second = shapes.LastOrDefault(Attribute.Has);

            // Throws InvalidOperationException when no shape carries text. It also throws when
            // only one does, because first and last are then the same shape.
            ThrowUtils.ThrowIfNull<System.InvalidOperationException>(first, string.Empty);
            ThrowUtils.ThrowIfNull<System.InvalidOperationException>(second, string.Empty);
            ThrowUtils.ThrowIfTrue<System.InvalidOperationException>(first.Equals(second), string.Empty);

            // Bullets are read before the text is swapped, while each shape still holds its own
            // paragraphs.
            System.Collections.Generic.IEnumerable<object> firstTextBullets = GetTextBullets(first);
            System.Collections.Generic.IEnumerable<object> secondTextBullets = GetTextBullets(second);

            // Swap attributes

            object[] firstTmp = GetTmp(Attribute, first, second);

            Swap(Attribute, first, second, firstTmp);

            // Swap bullet styles

            SwitchTextBullets(first, secondTextBullets);
            SwitchTextBullets(second, firstTextBullets);
        }

        /// <summary>
        /// Reads both values before anything is written, so the second read cannot see the first
        /// write. A shape without the attribute leaves its slot null.
        /// </summary>
        private object[] GetTmp(BaseAttributeShape att, IShape first, IShape second)
        {
            object[] tmps = new object[2];

            if (att.Has(first))
            {
                tmps[0] = att.Get(first);
            }

            if (att.Has(second))
            {
                tmps[1] = att.Get(second);
            }

            return tmps;
        }

        /// <summary>
        /// A null slot is skipped, so a shape is overwritten only when the other shape had a value.
        /// Update is called on each shape that was written.
        /// </summary>
        private void Swap(BaseAttributeShape att, IShape first, IShape second, object[] tmps)
        {
            if (tmps[1].IsNotNull())
            {
                att.Set(first, tmps[1]);
                first.Update();
            }

            if (tmps[0].IsNotNull())
            {
                att.Set(second, tmps[0]);
                second.Update();
            }
        }

        private System.Collections.Generic.IEnumerable<object> GetTextBullets(IShape shape)
        {
            // ToArray takes a snapshot, so the later text swap cannot change the list. Paragraphs
            // without a bullet are dropped, so the list can be shorter than the paragraph count.
            return shape.TextFrame.Paragraphs.Where(HasBullet).Select(GetBulletStyle).ToArray();
        }

        private void SwitchTextBullets(IShape shape, System.Collections.Generic.IEnumerable<object> bullets)
        {
            // Applies only when the counts match, for example three captured styles onto three
            // paragraphs. With three styles and two paragraphs, or when a source paragraph had no
            // bullet, the shape keeps its bullets unchanged.
            if (bullets.Count() == shape.TextFrame.Paragraphs.Count())
            {
                foreach (var pair in shape.TextFrame.Paragraphs.Pair(bullets))
                {
                    Bullet.Set(pair.Key, pair.Value);
                }
            }
        }

        private bool HasBullet(TextRun run)
        {
            return Bullet.Has(run);
        }

        private object GetBulletStyle(TextRun run)
        {
            return Bullet.Get(run);
        }
    }
}
