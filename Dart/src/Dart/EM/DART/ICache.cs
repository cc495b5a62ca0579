/*
 * Contract for deleting cached files older than a number of days.
 */
using MT.SDS.Client;

namespace Dart.EM.DART
{
    public interface ICache
    {
        void CleanCacheFiles(int days);
    }
}
