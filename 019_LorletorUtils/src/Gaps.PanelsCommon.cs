using System.Collections.Generic;

namespace Lorletor.Utils.XML
{
    /// <summary>
    /// Extension forms of the Settings copy, hash and enumerate helpers, as Panels.Common calls
    /// them (e.g. <c>Panels = Panels.sSafeCopy(cast.Panels)</c>, <c>Text.sSafeHash()</c>). Each
    /// accepts a null receiver, like the static helper it hands on to.
    /// </summary>
    public static class SettingsEx
    {
        /// <summary>A copy of rhs (null stays null); the receiver only picks the list type.</summary>
        public static SettingsList<T> sSafeCopy<T>(this SettingsList<T> self, SettingsList<T> rhs) where T : class, ISettings
        { return Settings.sSafeCopy(rhs); }

        /// <summary>A clone of the settings object, or null for null.</summary>
        public static T sSafeCopy<T>(this T rhs) where T : Settings
        { return Settings.sSafeCopy<T>(rhs); }

        public static SettingsDictionary<T1, T2> sSafeCopyDictionary<T1, T2>(this SettingsDictionary<T1, T2> self, SettingsDictionary<T1, T2> rhs)
        { return Settings.sSafeCopyDictionary(rhs); }

        /// <summary>0 for null, else the object's hash.</summary>
        public static int sSafeHash(this object rhs)
        { return Settings.sSafeHash(rhs); }

        /// <summary>An empty sequence for null.</summary>
        public static IEnumerable<ISettings> sSafeEnumerate(this IEnumerable<ISettings> rhs)
        { return Settings.sSafeEnumerate(rhs); }

        /// <summary>Folds the hash of the items (0 for null) into hash.</summary>
        public static void GetHashCode<T>(this IEnumerable<T> items, ref int hash)
        { unchecked { hash = hash * 31 + Collections.GetHashCode(items); } }
    }
}

namespace Lorletor.Utils
{
    /// <summary>
    /// Extension form of Translations.Format, as in <c>Resources.Panel.Format()</c>.
    /// </summary>
    public static class TranslationsEx
    {
        public static string Format(this string original)
        { return Translations.Format(original); }
    }
}
