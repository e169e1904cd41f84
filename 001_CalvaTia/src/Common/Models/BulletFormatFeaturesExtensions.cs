/*
 * Tests that every bit of feature is set in features, so IsSet(A|B, A) is true and IsSet(A, A|B)
 * is false.
 */
namespace CalvaTia.Common.Models
{
    public static class BulletFormatFeaturesExtensions
    {
        public static bool IsSet(this BulletFormatFeatures features, BulletFormatFeatures feature)
        {
            return (features & feature) == feature;
        }
    }
}
