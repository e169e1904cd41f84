/*
 * Gives the UserIdExtractor component a delegate supplied by the caller. Unconfiguring does
 * nothing, so the delegate stays on the target afterwards.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using MelmeTor.Os;

namespace CalvaTia.Configuration.Configurators
{
    public class UserIdExtractorFunc : BaseConfigurator<UserIdExtractor>
    {
        public UserIdExtractorFunc(System.Func<string> extractionFunc)
        {
            ExtractionFunc = extractionFunc;
        }

        protected override void ConfigureImpl(Container container, UserIdExtractor target)
        {
            // The delegate is assigned here, not called; it runs whenever the extractor invokes
            // it.
            target.ExtractUserIdFunc = ExtractionFunc;
        }

        protected override void UnconfigureImpl(Container container)
        {
        }

        public System.Func<string> ExtractionFunc { get; set; }
    }
}
