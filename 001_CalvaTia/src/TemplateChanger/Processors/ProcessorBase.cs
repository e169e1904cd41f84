/*
 * Provides the common base for template processors, which run in two phases: before shapes are
 * changed and afterwards on their transformations. The public phase methods run the virtual Core
 * hooks only while IsEnabled holds true. The hooks do nothing by default, so subclasses override
 * only the phases they need.
 */
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using MelmeTor.Views.Controls;
using MelmeTor.Application.Localization;
using MelmeTor;
using System;

namespace CalvaTia.TemplateChanger.Processors
{
    public abstract partial class ProcessorBase : TreeNode, IEquatable<ProcessorBase>, IProcessor
    {
        [SerializeAttribute(Default = true, Path = "Value")]
        public DocObj<bool> IsEnabled { get; set; }

        [SerializeAttribute(SetDefaultIfMissing = false)]
        public LocalizedText Title { get; set; }

        [SerializeAttribute(SetDefaultIfMissing = false)]
        public LocalizedText Description { get; set; }

        public ProcessorBase(Container container)
            : base(container)
        {
            // New processors start enabled, and their title and description are looked up from the
            // runtime type, so each subclass gets its own.
            IsEnabled = new DocObj<bool>(container);
            IsEnabled.Value = true;
            Title = Texts.ClassFromType(GetType());
            Description = Texts.DescriptionFromType(GetType());
        }

        public void ProcessBefore(IEnumerable<IShape> shapes)
        {
            // A disabled processor skips the hook entirely; subclasses override the Core hooks
            // rather than these wrappers.
            if (IsEnabled.Value)
            {
                ProcessBeforeCore(shapes);
            }
        }

        public void ProcessAfter(IEnumerable<Transformation<IShape>> shapes)
        {
            if (IsEnabled.Value)
            {
                ProcessAfterCore(shapes);
            }
        }

        public virtual void ProcessBeforeCore(IEnumerable<IShape> shapes)
        {
        }

        public virtual void ProcessAfterCore(IEnumerable<Transformation<IShape>> shapes)
        {
        }

        public virtual bool IsReplaceable(ProcessorBase processor)
        {
            // Only an exact runtime type match counts; a subclass of this processor's type is not
            // replaceable.
            return this.GetType() == processor.GetType();
        }

        public virtual IEnumerable<TreeNode> CreateSettings()
        {
            // By default this yields one settings view tagged with this processor.
            yield return new KeyValueView() { Tag = this };
        }

        public override string ToString()
        {
            return this.GetType().Name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ProcessorBase);
        }

        public override int GetHashCode()
        {
            // The hash uses the same three values that Equals compares, so equal processors hash
            // alike.
            return IsEnabled.Value.SafeGetHashCode() ^ Title.SafeGetHashCode() ^ Description.SafeGetHashCode();
        }

        public bool Equals(ProcessorBase other)
        {
            // A null argument gives false, and runtime type is not compared.
            return other.IsNotNull()
                   && IsEnabled.Value.AreEqual(other.IsEnabled.Value)
                   && Title.AreEqual(other.Title)
                   && Description.AreEqual(other.Description);
        }
    }
}
