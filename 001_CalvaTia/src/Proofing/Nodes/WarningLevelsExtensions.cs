using CalvaTia.Proofing.Rules;

namespace CalvaTia.Proofing.Nodes
{
    public static class WarningLevelsExtensions
    {
        /// <summary>
        /// A finding without visual impact is moved one level down (Level1 becomes Level2, and so
        /// on up to Level5), so it shows only with the more permissive filters; any other result,
        /// and levels outside Level1 to Level5, stay as they are.
        /// </summary>
        public static WarningLevels CombineVisualImpact(this WarningLevels level, CheckResult result)
        {
            if (result == CheckResult.InvalidButNoImpact && level >= WarningLevels.Level1 && level < WarningLevels.Level5)
            {
                return level + 1;
            }
            return level;
        }
    }
}
