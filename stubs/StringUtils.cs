// Stand-in for the client's common string helpers.
namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// String helpers
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Compares two strings culture-invariantly, ignoring case
        /// </summary>
        public static bool EqualsInvariant(string first, string second)
        {
            return string.Equals(first, second, System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
