/*
 * Configurator for SlideProof that does nothing while configuring. On unconfigure it gets the
 * default tutorial from the Support component and opens it through the PowerPoint application held
 * by PptApi. Any exception from the lookup or the open is logged and swallowed, so unconfigure
 * goes on. Equality and hashing use PresentationName, which the open call itself never reads.
 */
namespace CalvaTia.Configuration.Configurators
{
    using System;
    using Microsoft.Office.Core;
    using CalvaTia.PptApi;
    using CalvaTia.Support;
    using MelmeTor;
    using MelmeTor.Logging;
    using MelmeTor.Model;
    using MelmeTor.Model.Configurators;

    public class OpenTutorialOnUnconfigure : BaseConfigurator<SlideProof>, IEquatable<OpenTutorialOnUnconfigure>
    {
        public OpenTutorialOnUnconfigure(string presentationName)
        {
            PresentationName = presentationName;
        }


        public string PresentationName { get; }

        protected override void ConfigureImpl(Container container, SlideProof target)
        {
        }

        protected override void UnconfigureImpl(Container container)
        {
            try
            {
                var support = container.ComponentByType<Support>();

                // The arguments follow PowerPoint's Presentations.Open order of ReadOnly, Untitled
                // and WithWindow. The tutorial therefore opens editable, under its own file name,
                // in a visible window.
                container.ComponentByType<PptApi>().Application.Presentations.Open(support.DefaultTutorial().FullName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
            }
            catch (Exception e)
            {
                // The exception is logged rather than rethrown, so a missing tutorial file or an
                // unavailable PowerPoint instance does not stop unconfiguration.
                Logger.LogException(e);
            }
        }

        public override int GetHashCode()
        {
            return PresentationName.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OpenTutorialOnUnconfigure);
        }

        public bool Equals(OpenTutorialOnUnconfigure other)
        {
            return other.IsNotNull() && PresentationName.AreEqual(other.PresentationName);
        }
    }
}
