/*
 * Settings for transform caching, cache cleanup age in days, and search page size.
 */
namespace Dart
{
    public interface IDartSettings
    {
        bool CacheTransforms { get; }
        int CacheTransformsCleanUpDays { get; }
        int SearchPageSize { get; }
    }
}
