using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.Xml;
using System.IO;
using System.Reflection;
using Lorletor.Utils.Properties;

namespace Lorletor.Utils
{
    /// <summary>
    /// Adds utility functions for working with CultureInfos and Specific Cultures
    /// </summary>
    public class Cultures
    {
        /// <summary>
        /// Available NonPrintingCharAction actions
        /// </summary>
        public enum NonPrintingCharAction
        {
            /// <summary>
            /// Do nothing
            /// </summary>
            Leave,
            /// <summary>
            /// Drop entirely
            /// </summary>
            Drop,
            /// <summary>
            /// Convert to hex, such that 0x07 would become 0x7
            /// </summary>
            Hex
        }

        /// <summary>
        /// Initializes internal Cultures store
        /// </summary>
        public static void InitCultures( )
        {
            // Both values are per-thread, so this must run on each thread before
            // ResourceTranslate(string, ...) is called there; otherwise msRes.Value is unset. A
            // second call on the same thread does nothing.
            if( msCultureAssemblies.Value != null ) { return; }
            msRes.Value =   new Regex( @"\${([^:]+):([^}]+)}" , RegexOptions.Compiled);
            Dictionary<string , List<ResourceManager>> assRMs = new Dictionary<string , List<ResourceManager>>();
            foreach( Assembly a in Reflection.GetAssemblies() )
            {
                foreach( string res in a.GetManifestResourceNames() )
                {
                    // A manifest resource name such as "X.Strings.resources" gives the base name
                    // "X.Strings". A name with no '.' makes Remove throw.
                    string resName = res.Remove( res.LastIndexOf('.'));
                    if( !assRMs.ContainsKey( resName ) )
                    {
                        assRMs.Add( resName , new List<ResourceManager>() );
                    }

                    // Several assemblies may embed resources with the same base name, so each base
                    // name maps to a list, kept in assembly enumeration order.
                    assRMs[resName].Add( new ResourceManager( resName , a ) );
                }
            }

            msCultureAssemblies.Value = assRMs;
        }

        private static CultureInfo CultureForDirectory( DirectoryInfo di )
        {
            // The match is not anchored, so any folder name that contains a pattern like "en-GB"
            // is passed to GetCultureInfo. That call throws if the name is not a known culture.
            if( Regex.Match( di.Name , @"[a-z][a-z]-[A-Z][A-Z]" ).Success )
            {
                return CultureInfo.GetCultureInfo( di.Name );
            }
            else
            {
                // Folders that are not cultures map to the invariant culture, which then passes
                // through the satellite check like any other.
                return CultureInfo.InvariantCulture;
            }
        }

        /// <summary>
        /// Determines whether we have a satellite assembly for the given CultureInfo
        /// </summary>
        /// <param name="ci">CultureInfo to test</param>
        /// <returns>true if we have a satellite assembly for ci.</returns>
        public static bool WeHaveASatelliteForCulture( CultureInfo ci )
        {
            return AssemblyHasSatelliteForCulture( Assembly.GetEntryAssembly() , ci );
        }

        private static bool AssemblyHasSatelliteForCulture( Assembly ass , CultureInfo ci )
        {
            try
            {
                // Probes by loading; any exception, for example when no satellite is found, counts
                // as not having one.
                ass.GetSatelliteAssembly( ci );
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Enumerates all cultures in the given Assembly, that we have translations for
        /// </summary>
        /// <param name="ass">Assembly to check in</param>
        /// <param name="ensureHasEnglish">If True will always return an English-GB culture and add English-GB if its not there whether or not an English satellite assembly exists</param>
        public static List<CultureInfo> CulturesForAssembly( Assembly ass , bool ensureHasEnglish )
        {
            List<CultureInfo> culti = new List<CultureInfo>( new List<DirectoryInfo>( new DirectoryInfo( Path.GetDirectoryName( ass.Location ) ).GetDirectories() )
                .ConvertAll<CultureInfo>( CultureForDirectory )
                 .FindAll( delegate( CultureInfo ci ) { return AssemblyHasSatelliteForCulture( ass , ci ); } ) );

            // English GB is appended at the end, so it comes after any cultures that were found on
            // disk.
            if( ensureHasEnglish && !culti.Contains( GetEnglishGB() ) ) { culti.Add( GetEnglishGB() ); }
            return culti;
        }

        /// <summary>
        /// Enumerates all cultures in the entry Assembly that we have satellites for
        /// </summary>
        /// <param name="ensureHasEnglish">If True will always return an English-GB culture and add English-GB if its not there whether or not an English satellite assembly exists</param>
        public static List<CultureInfo> CulturesForEntryAssembly( bool ensureHasEnglish )
        {
            return CulturesForAssembly(Assembly.GetEntryAssembly() , ensureHasEnglish);
        }

        /// <summary>
        /// Gets English GB
        /// </summary>
        /// <returns>The English GB culture</returns>
        public static CultureInfo GetEnglishGB( )
        {
            return CultureInfo.GetCultureInfo( "en-GB" );
        }

        /// <summary>
        /// Gets French FR
        /// </summary>
        public static CultureInfo GetFrenchFR { get { return CultureInfo.GetCultureInfo( "fr-FR" ); } }

        /// <summary>
        /// Gets the Thread's CurrentUICulture
        /// </summary>
        public static CultureInfo GetCurrentCulture{ get { return Thread.CurrentThread.CurrentUICulture; } }

       /// <summary>
       /// Gets the Best culture for a given Language code.
       /// If the only culture for this Language that exists is non Specific then we return null.
       /// </summary>
       /// <param name="lang">Language code. 2 or 5 Letters</param>
       /// <returns>The Best culture for a given Language code or null if Never heard of it.</returns>
        public static CultureInfo BestCultureFor( string lang )
        {
            CultureInfo ci = null;

            // For a two-letter code, the first installed culture with that language wins, in
            // directory enumeration order. Any other length is treated as a full culture name and
            // must be installed exactly.
            if( lang.Length == 2 )
            {
                foreach( CultureInfo c in CulturesForEntryAssembly( false ) )
                {
                    if( c.TwoLetterISOLanguageName == lang )
                    {
                        ci = c;
                        break;
                    }
                }
            }                
            else
            {
                ci = CultureInfo.GetCultureInfo(  lang );
                if( !( CulturesForEntryAssembly( false ).Contains(  ci ) ) ) { ci = null; }                
            }
            return ci;
        }

        /// <summary>
        /// Translates the given string, based upon the Thread's current CultureInfo
        /// </summary>
        /// <param name="str">String to Translate</param>
        /// <returns>a new String that is a Translated version of str</returns>
        public static string ResourceTranslate(string str)
        {
            return ResourceTranslate( str , NonPrintingCharAction.Leave);
        }

        /// <summary>
        /// Translates the given string, based upon the Thread's current CultureInfo
        /// </summary>
        /// <param name="str">String to Translate</param>
        /// <param name="npca">What to do with non printable characters in the string</param>
        /// <returns>a new String that is a Translated version of str</returns>
        public static string ResourceTranslate(string str, NonPrintingCharAction npca)
        {
            switch( npca )
            {
                case NonPrintingCharAction.Drop:
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (char.IsControl(str, i) && !char.IsWhiteSpace(str, i))
                        {
                            // After removing a character, step back so the one that moved into
                            // position i is checked too.
                            str = str.Remove(i, 1);
                            i--;
                        }
                    }
                    break;
                case NonPrintingCharAction.Hex:
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (char.IsControl(str, i) && !char.IsWhiteSpace(str, i))
                        {
                            string tmp = string.Format("0x{0:x}" , char.ConvertToUtf32(str , i ) );
                            str = str.Remove(i, 1);
                            str = str.Insert(i, tmp );
                            // Skip past the inserted text so that it is not scanned again.
                            // Example: U+0007 becomes "0x7", so i moves forward by 2.
                            i += tmp.Length - 1;
                        }
                    }
                    break;
            }

            // The placeholder form is ${base name:key}. The base name selects a list of
            // ResourceManagers, and the key is looked up in each of them.
            MatchCollection mc = msRes.Value.Matches(str);

            int counter = 0;
            
            foreach (Match m in mc)
            {
                // Matches were found against the string before any replacement, so m.Index is an
                // offset into that original text; counter holds how far the earlier replacements
                // have shifted it (replacement length minus placeholder length, summed). Example:
                // replacing "${A:b}" (6 chars) with "xy" moves every later match 4 characters
                // left.
                str = str.Remove(m.Index + counter, m.Length);
                counter -= m.Length;

                string resDir = m.Groups[1].Value;
                try
                {
                    // The first ResourceManager that yields a formatted string wins. If one
                    // throws, the next is tried. If none succeeds, the placeholder stays removed
                    // and nothing is put in its place.
                    foreach (ResourceManager rmgr in msCultureAssemblies.Value[resDir])
                    {
                        try
                        {
                            string res = Translations.Format( rmgr.GetString(m.Groups[2].Value));
                            str = str.Insert(m.Index + counter + m.Length, res);
                            counter += res.Length;
                            break;
                        }
                        catch
                        {
                            
                        }
                    }
                }
                catch
                {
                    // Any failure in the lookup, including a resource base name that was never
                    // registered, is reported as a missing resource named by the first capture
                    // group.
                    throw new Exception(String.Format(Resources.ResourceNotFoundText, resDir));
                }                
            }

            return str;
        }

        /// <summary>
        /// Translates the given string, using the given ResourceManager
        /// </summary>
        /// <param name="str">String to Translate</param>
        /// <param name="rm">ResourceManager to use for Translation</param>
        /// <returns>a new String that is a Translated version of str</returns>
        public static string ResourceTranslate(string str, ResourceManager rm)
        {
            return ResourceTranslate(str, new ResourceManager[] { rm });
        }

        /// <summary>
        /// Translates the given string, using the given Enumerable of ResourceManagers
        /// </summary>
        /// <param name="str">String to Translate</param>
        /// <param name="rms">Enumerable of ResourceManagers to use for Translation</param>
        /// <returns>a new String that is a Translated version of str</returns>
        public static string ResourceTranslate(string str, IEnumerable<ResourceManager> rms )
        {
            // Every '{' must have a later '}'. A missing '}' or an unknown key throws with the
            // whole input string in the message. Nested braces are not supported: the key runs
            // from a '{' to the next '}'.
            int i = str.IndexOf('{', 0);

            if (i == -1) { return str; }

            StringBuilder srebuild = new StringBuilder();

            srebuild.Append(str.Substring(0, i));

            while (i > -1)
            {
                int j = str.IndexOf('}', i);

                if (j == -1) { throw new Exception(String.Format(Resources.TranslationNotExist, str)); }

                string substr = str.Substring(i + 1, j - i - 1);
                string repstr = null;
                
                    foreach (ResourceManager rm in rms )
                    {
                        // Stops at the first manager that returns a value. A null from GetString
                        // moves on to the next manager.
                        repstr = Translations.Format( rm.GetString(substr));
                        if (repstr != null) { break; }
                    }

                if( repstr == null ) { throw new Exception(String.Format(Resources.TranslationNotExist , str ) ); }

                srebuild.Append(repstr);

                i = str.IndexOf('{', j);
                if (i == -1)
                {
                    // Copies the text after the last '}'. The text between two placeholders is
                    // copied on the branch below.
                    srebuild.Append(str.Substring(j + 1, str.Length - j - 1));
                }
                else
                {
                    srebuild.Append(str.Substring(j + 1, i - j - 1));
                }
            }

            return srebuild.ToString();
        }

        /// <summary>
        /// Translates the given XmlNode(including all Attributes and child Nodes) based on the Thread's current CultureInfo
        /// </summary>
        /// <param name="toTrans">Xml Node to Translate</param>
        public static void ResourceTranslate(XmlNode toTrans)
        {
            ResourceTranslate( toTrans , NonPrintingCharAction.Leave );
        }

        /// <summary>
        /// Translates the given XmlNode(including all Attributes and child Nodes) based on the Thread's current CultureInfo
        /// </summary>
        /// <param name="toTrans">Xml Node to Translate</param>
        /// <param name="npca">What to do with non printable characters in strings</param>
        public static void ResourceTranslate(XmlNode toTrans, NonPrintingCharAction npca)
        {
            if (toTrans.Attributes != null)
            {
                foreach (XmlAttribute xa in toTrans.Attributes)
                {
                    // Attributes are rewritten in place, so the node passed in is changed
                    // directly.
                    xa.Value = ResourceTranslate( xa.Value , npca );
                }
            }
            foreach (XmlNode toT in toTrans.ChildNodes)
            {
                if (toT.Value != null)
                {
                    toT.Value = ResourceTranslate(toT.Value , npca );
                }
                // Recurses into every child. Text-bearing nodes have their Value translated first;
                // their own child lists are empty.
                ResourceTranslate(toT , npca);
            }
        }

        private static int CountMissing( string text , Encoding e )
        {
            int missing = 0;
            
            // Counts characters that did not survive a round trip through the encoding. Characters
            // it cannot represent usually come back as a replacement character. This comparison
            // relies on the decoded text being no longer than the input, one character for one.
            string convText = e.GetString(  e.GetBytes( text ) );

            for( int i = 0 ; i < convText.Length ; i++ )
            {
                if( convText[i] != text[i] ) { missing ++; }
            }

            return missing;
        }

        /// <summary>
        /// Gets the Best Encoding to use given the input strings and a selection of codepages to choose from.
        /// </summary>
        public static Encoding BestEncodingFor( IEnumerable<string> strings , IEnumerable<ushort> codepages )
        {
            Dictionary<Encoding, int> missingCounters = new Dictionary<Encoding,int>();
            
            foreach( ushort codepage in codepages )
            {
                Encoding e = Encoding.GetEncoding( (int) codepage );

                int missingCount = 0;

                foreach( string text in strings )
                {
                    missingCount += CountMissing( text , e );
                }

                // The first code page that loses nothing is returned at once, so the order of
                // codepages sets the preference.
                if( missingCount == 0 ) { return e; }

                // Two code pages that resolve to the same Encoding share one entry; the later
                // count overwrites the earlier.
                missingCounters[ e ] = missingCount;
            }

            int minMissing = int.MaxValue;
            Encoding minMissingE = Encoding.ASCII;

            foreach( KeyValuePair<Encoding,int> kvp in missingCounters )
            {
                // The strict less-than keeps the earliest entry on ties. When no code pages are
                // given, ASCII is returned.
                if( kvp.Value < minMissing )
                {
                    minMissing = kvp.Value;
                    minMissingE = kvp.Key;
                }
            }

            return minMissingE;
        }

        /// <summary>
        /// Gets the Best Encoding to use given the input string and a selection of codepages to choose from.
        /// </summary>
        public static Encoding BestEncodingFor( string str , IEnumerable<ushort> codepages )
        {
            return BestEncodingFor( new string[]{ str } , codepages );
        }

        private static readonly ThreadValue<Regex> msRes = new ThreadValue<Regex>();
        private static readonly ThreadValue<Dictionary<string,List<ResourceManager>>> msCultureAssemblies = new ThreadValue<Dictionary<string,List<ResourceManager>>>();
    }

    /// <summary>
    /// Provides List of codepages that have been 'Certified' for use in our Applications.
    /// </summary>
    public static class CodePages
    {
        /// <summary>
        /// The Certified, approved CodePages.
        /// </summary>
        public static ushort[] COOPERCODEPAGES = {
            1252, //Western
            1250, //Central European
            1251, //Cyrillic
            1253, //Greek
            1256, //Arabic            
            1258  //Vietnamese
        };
    }

    /// <summary>
    /// Customisation of the Debug Class
    /// </summary>
    public static class DebugEx
    {
        /// <summary>
        /// Throws an Error If Compiled in DEBUG mode when called.
        /// </summary>
        public static void EnsureNotDEBUGMode()
        {
            // Does nothing in release builds, since Debug.Assert calls are compiled only when
            // DEBUG is defined.
            Debug.Assert(false);
        }
    }
}
