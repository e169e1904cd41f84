using MelmeTor.Application.Deployment;

namespace MelmeTor.Application.Info
{
    /// <summary>
    /// One URL a release tier; a build of unknown tier takes the stable (release) one.
    /// </summary>
    public class ReleaseTierUrls
    {
        public ReleaseTierUrls(string release, string alpha, string beta)
        {
            Release = release;
            Alpha = alpha;
            Beta = beta;
        }

        public string Release { get; private set; }
        public string Alpha { get; private set; }
        public string Beta { get; private set; }

        public string UrlByReleaseTier(ReleaseTiers releaseTier)
        {
            switch (releaseTier)
            {
                case ReleaseTiers.Alpha:
                    return Alpha;
                case ReleaseTiers.Beta:
                    return Beta;
                default:
                    return Release;
            }
        }
    }
}
