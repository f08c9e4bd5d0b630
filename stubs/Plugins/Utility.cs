// Stand-in for the Voxel Busters utility library: the one string helper the game calls.
namespace VoxelBusters.NativePlugins
{
    /// <summary>
    /// Declared in this namespace because IAPController calls GetPrintableString while importing
    /// only VoxelBusters.NativePlugins; the files that also import VoxelBusters.Utility find it here.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Null (the callers' error on success) prints as NULL.
        /// </summary>
        public static string GetPrintableString (this string _string)
        {
            return _string ?? "NULL";
        }
    }
}

namespace VoxelBusters.Utility
{
    /// <summary>
    /// Gives the namespace that ButtonManager and GameServicesManager import something to hold.
    /// </summary>
    static class NamespaceMarker
    {
    }
}
