// Stand-in for the maker's NORVOLOR.Mustang.Common assembly: only what the library uses.
using Microsoft.Win32;

namespace NORVOLOR.Mustang.Common
{
    /// <summary>
    /// Reads the product's settings under HKEY_LOCAL_MACHINE\SOFTWARE\NORVOLOR.
    /// </summary>
    public static class RegistryEntry
    {
        /// <summary>
        /// The value of <paramref name="valueName"/> under SOFTWARE\NORVOLOR\<paramref name="keyName"/>
        /// in the given view, as text; null when the key or the value is absent.
        /// </summary>
        public static string GetValue(string keyName, string valueName, RegistryView view)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
            using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\NORVOLOR\" + keyName))
            {
                return key?.GetValue(valueName)?.ToString();
            }
        }
    }

    /// <summary>
    /// A closed range given by its two bounds.
    /// </summary>
    public class Range<T>
    {
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum { get; }

        public T Maximum { get; }
    }
}
