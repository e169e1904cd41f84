// Stand-in for the host (PowerPoint), not the real interop: a shape's animation settings and a slide's
// timeline (main and interactive sequences of effects), kept in memory. Nothing is played: an effect holds its
// settings and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    public enum MsoAnimEffect { msoAnimEffectCustom = 0, msoAnimEffectAppear = 1, msoAnimEffectFly = 2, msoAnimEffectFade = 10 }
    public enum MsoAnimAfterEffect { msoAnimAfterEffectMixed = -1, msoAnimAfterEffectNone = 0 }
    public enum MsoAnimateByLevel { msoAnimateLevelMixed = -1, msoAnimateLevelNone = 0 }
    public enum MsoAnimTextUnitEffect { msoAnimTextUnitEffectMixed = -1, msoAnimTextUnitEffectByParagraph = 0 }
    public enum MsoAnimDirection { msoAnimDirectionNone = 0 }
    public enum MsoAnimTriggerType { msoAnimTriggerMixed = -1, msoAnimTriggerNone = 0, msoAnimTriggerOnPageClick = 1 }
    public enum MsoAnimAccumulate { msoAnimAccumulateNone = 1, msoAnimAccumulateAlways = 2 }
    public enum MsoAnimAdditive { msoAnimAdditiveAddBase = 1, msoAnimAdditiveAddSum = 2 }
    public enum MsoAnimType { msoAnimTypeMixed = -2, msoAnimTypeNone = 0 }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpAdvanceMode { ppAdvanceModeMixed = -2, ppAdvanceOnClick = 1, ppAdvanceOnTime = 2 }
    public enum PpAfterEffect { ppAfterEffectMixed = -2, ppAfterEffectNothing = 0 }
    public enum PpChartUnitEffect { ppAnimateChartMixed = -2, ppAnimateChartAllAtOnce = 5 }
    public enum PpEntryEffect { ppEffectMixed = -2, ppEffectNone = 0 }
    public enum PpTextLevelEffect { ppAnimateLevelMixed = -2, ppAnimateLevelNone = 0 }
    public enum PpTextUnitEffect { ppAnimateUnitMixed = -2, ppAnimateByParagraph = 0 }

    public partial class Shape
    {
        public AnimationSettings AnimationSettings { get { return Sub("AnimationSettings", bags => new AnimationSettings(bags, this)); } }
    }

    public partial class Slide
    {
        public TimeLine TimeLine { get { return Sub("TimeLine", bags => new TimeLine(bags, this)); } }
    }

    /// <summary>A shape's legacy animation: animated when switched on or when the slide's main sequence animates the shape.</summary>
    public partial class AnimationSettings : HostObject
    {
        internal AnimationSettings(Func<bool, IList<Bag>> bags, object shape) : base(bags, shape) { }

        public MsoTriState Animate { get => Get(Animated() ? MsoTriState.msoTrue : MsoTriState.msoFalse); set => Set(value); }

        private bool Animated()
        {
            var shape = (Shape)Owner;
            var slide = shape.Sheet as Slide;
            return slide != null && slide.TimeLine.MainSequence.Cast<Effect>().Any(e => e.ShapeId == shape.Id);
        }
        /// <summary>
        /// AnimationSettings has getters only for these properties, unlike PowerPoint, where
        /// AdvanceMode, EntryEffect, TextLevelEffect and the others can also be set.
        /// </summary>
        public PpAdvanceMode AdvanceMode { get => Get(PpAdvanceMode.ppAdvanceOnClick); }
        public float AdvanceTime { get => Get(0f); }
        public PpAfterEffect AfterEffect { get => Get(PpAfterEffect.ppAfterEffectNothing); }
        public MsoTriState AnimateBackground { get => Get(MsoTriState.msoFalse); }
        public MsoTriState AnimateTextInReverse { get => Get(MsoTriState.msoFalse); }
        public int AnimationOrder { get => Get(0); }
        public PpChartUnitEffect ChartUnitEffect { get => Get(PpChartUnitEffect.ppAnimateChartAllAtOnce); }
        public PpEntryEffect EntryEffect { get => Get(PpEntryEffect.ppEffectNone); }
        public PpTextLevelEffect TextLevelEffect { get => Get(PpTextLevelEffect.ppAnimateLevelNone); }
        public PpTextUnitEffect TextUnitEffect { get => Get(PpTextUnitEffect.ppAnimateByParagraph); }
        public SoundEffect SoundEffect { get { return Sub("SoundEffect", bags => new SoundEffect(bags, this)); } }
        public PlaySettings PlaySettings { get { return Sub("PlaySettings", bags => new PlaySettings(bags, this)); } }
    }

    public partial class PlaySettings : HostObject
    {
        internal PlaySettings(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        /// <summary>
        /// PlaySettings is read-only here, while PowerPoint lets these be set, for example
        /// PlayOnEntry.
        /// </summary>
        public string ActionVerb { get => Get(""); }
        public MsoTriState HideWhileNotPlaying { get => Get(MsoTriState.msoFalse); }
        public MsoTriState LoopUntilStopped { get => Get(MsoTriState.msoFalse); }
        public MsoTriState PauseAnimation { get => Get(MsoTriState.msoFalse); }
        public MsoTriState PlayOnEntry { get => Get(MsoTriState.msoFalse); }
        public MsoTriState RewindMovie { get => Get(MsoTriState.msoFalse); }
        public int StopAfterSlides { get => Get(1); }
    }

    public partial class TimeLine : HostObject
    {
        internal TimeLine(Func<bool, IList<Bag>> bags, object slide) : base(bags, slide) { }

        public Sequence MainSequence { get { return Sub("MainSequence", bags => new Sequence(bags, this)); } }
        /// <summary>
        /// This Sequences has no Add method, unlike PowerPoint's, so no interactive sequence can be
        /// created through it.
        /// </summary>
        public Sequences InteractiveSequences { get { return new Sequences(this); } }
    }

    public partial class Sequences : HostCollection<Sequence>
    {
        private readonly TimeLine timeLine;

        internal Sequences(TimeLine timeLine) : base(timeLine)
        {
            this.timeLine = timeLine;
        }

        internal override IList<Sequence> Items
        {
            get { return timeLine.State.List("InteractiveSequences").Select(b => b.ViewOf(() => new Sequence(b, timeLine))).ToList(); }
        }
    }

    /// <summary>Effects in the order they run; each keeps the id of the shape it animates.</summary>
    public partial class Sequence : HostCollection<Effect>
    {
        private readonly Func<Bag> state;

        internal Sequence(Func<bool, IList<Bag>> bags, object timeLine) : base(timeLine)
        {
            state = () => bags(false)[0];
        }

        internal Sequence(Bag bag, object timeLine) : base(timeLine)
        {
            state = () => bag;
            bag.Views[typeof(Sequence)] = this;
        }

        List<Bag> Effects { get { return state().List("Effects"); } }

        internal override IList<Effect> Items
        {
            get { return Effects.Select(b => b.ViewOf(() => new Effect(b, this))).ToList(); }
        }

        public Effect AddEffect(Shape Shape, MsoAnimEffect effectId, MsoAnimateByLevel Level = MsoAnimateByLevel.msoAnimateLevelNone,
            MsoAnimTriggerType trigger = MsoAnimTriggerType.msoAnimTriggerOnPageClick, int Index = -1)
        {
            // The new effect gets no behaviours, unlike PowerPoint, where AddEffect fills
            // Behaviors for a built-in effect such as a fly.
            var bag = new Bag
            {
                { "ShapeId", Shape.Id }, { "EffectType", effectId }, { "BuildByLevelEffect", Level }, { "Trigger", trigger },
                { "DisplayName", Shape.Name }
            };
            Effects.Insert(Index < 1 || Index > Effects.Count ? Effects.Count : Index - 1, bag);
            return bag.ViewOf(() => new Effect(bag, this));
        }

        internal int IndexOf(Effect effect)
        {
            return Effects.IndexOf(effect.State) + 1;
        }
    }

    public partial class Effect : HostObject
    {
        internal Effect(Bag bag, Sequence sequence) : base(bag, sequence) { }

        internal int ShapeId { get { return Get(0, "ShapeId"); } }
        public string DisplayName { get => Get(""); }
        public MsoAnimEffect EffectType { get => Get(MsoAnimEffect.msoAnimEffectCustom); }
        /// <summary>
        /// Exit and Paragraph are read-only here, while PowerPoint lets both be set.
        /// </summary>
        public MsoTriState Exit { get => Get(MsoTriState.msoFalse); }
        public int Index { get { return ((Sequence)Owner).IndexOf(this); } }
        public int Paragraph { get => Get(0); }
        public int TextRangeStart { get => Get(0); }
        public int TextRangeLength { get => Get(0); }
        public EffectInformation EffectInformation { get { return new EffectInformation(Bags, this); } }
        public EffectParameters EffectParameters { get { return Sub("EffectParameters", bags => new EffectParameters(bags, this)); } }
        public AnimationBehaviors Behaviors { get { return new AnimationBehaviors(this); } }
    }

    /// <summary>Read-only facts of an effect, from the effect's own state.</summary>
    public partial class EffectInformation : HostObject
    {
        internal EffectInformation(Func<bool, IList<Bag>> bags, object effect) : base(bags, effect) { }

        public MsoAnimAfterEffect AfterEffect { get => Get(MsoAnimAfterEffect.msoAnimAfterEffectNone); }
        public MsoTriState AnimateBackground { get => Get(MsoTriState.msoFalse); }
        public MsoTriState AnimateTextInReverse { get => Get(MsoTriState.msoFalse); }
        public MsoAnimateByLevel BuildByLevelEffect { get => Get(MsoAnimateByLevel.msoAnimateLevelNone); }
        public MsoAnimTextUnitEffect TextUnitEffect { get => Get(MsoAnimTextUnitEffect.msoAnimTextUnitEffectByParagraph); }
    }

    public partial class EffectParameters : HostObject
    {
        internal EffectParameters(Func<bool, IList<Bag>> bags, object effect) : base(bags, effect) { }

        /// <summary>
        /// These have getters only, unlike PowerPoint, where Amount, Direction, FontName, Relative
        /// and Size can be set.
        /// </summary>
        public float Amount { get => Get(0f); }
        public MsoAnimDirection Direction { get => Get(MsoAnimDirection.msoAnimDirectionNone); }
        public string FontName { get => Get(""); }
        public MsoTriState Relative { get => Get(MsoTriState.msoFalse); }
        public float Size { get => Get(0f); }
        public ColorFormat Color2 { get { return Sub("Color2", bags => new ColorFormat(bags, this)); } }
    }

    public partial class AnimationBehaviors : HostCollection<AnimationBehavior>
    {
        private readonly Effect effect;

        internal AnimationBehaviors(Effect effect) : base(effect)
        {
            this.effect = effect;
        }

        internal override IList<AnimationBehavior> Items
        {
            get { return effect.State.List("Behaviors").Select(b => b.ViewOf(() => new AnimationBehavior(b, effect))).ToList(); }
        }
    }

    public partial class AnimationBehavior : HostObject
    {
        internal AnimationBehavior(Bag bag, object effect) : base(bag, effect) { }

        /// <summary>
        /// Type, Accumulate and Additive are read-only here but can be set in PowerPoint.
        /// </summary>
        public MsoAnimType Type { get => Get(MsoAnimType.msoAnimTypeNone); }
        public MsoAnimAccumulate Accumulate { get => Get(MsoAnimAccumulate.msoAnimAccumulateNone); }
        public MsoAnimAdditive Additive { get => Get(MsoAnimAdditive.msoAnimAdditiveAddBase); }
        public ColorEffect ColorEffect { get { return Sub("ColorEffect", bags => new ColorEffect(bags, this)); } }
    }

    /// <summary>The colour change of a colour behaviour (kept in the behaviour's state).</summary>
    public partial class ColorEffect : HostObject
    {
        /// <summary>
        /// This class has no members, unlike PowerPoint's ColorEffect, which has By, From and To
        /// colours.
        /// </summary>
        internal ColorEffect(Func<bool, IList<Bag>> bags, object behavior) : base(bags, behavior) { }
    }
}
