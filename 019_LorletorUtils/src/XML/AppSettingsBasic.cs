/*
 * Keeps one static settings object per type T and loads it from, or saves it to, the XML file at
 * the path that object reports.
 */
using System.IO;
using System.Xml.Serialization;

namespace Lorletor.Utils.XML
{
    public abstract class AppDataBasic
    {
        public bool                              IsLoaded ;

        public abstract string FilePath { get; }

        public virtual void PostLoadProcessing() { }
    }
    public abstract class AppSettingsBasic<T>
        where T : AppDataBasic, new()
    {
        static T                                         mDefault = new T() ;
        static XmlSerializer                             msXmlSerializer = new XmlSerializer(typeof(T)) ;

        public static T Default
        {
            get { return mDefault ; }
            private set { mDefault = value ; }
        }


        public static void Load()
        {
            // The path comes from the current Default, so FilePath must work on a freshly
            // constructed T before any load has happened.
            string path = Default.FilePath ;

            if (!File.Exists(path))
            {
                // With no file, Default is replaced by a new T whose IsLoaded stays false, and
                // PostLoadProcessing still runs on it.
                Default = new T() ;
                Default.PostLoadProcessing() ;
                return ;
            }
            using (FileStream fs = File.OpenRead(path))
            {
                // The loaded object replaces Default; it is not copied into it, so references to
                // the old Default keep the old values.
                Default = (T)msXmlSerializer.Deserialize(fs) ;
                Default.IsLoaded = true ;
                Default.PostLoadProcessing() ;
            }
        }
        public static void Save()
        {
            string p = Path.GetDirectoryName(Default.FilePath) ;
            if (!Directory.Exists(p))
            {
                Directory.CreateDirectory(p) ;
            }
            // FileMode.Create overwrites any existing file.
            using (FileStream fs = new FileStream(Default.FilePath, FileMode.Create, FileAccess.Write))
            {
                msXmlSerializer.Serialize(fs, Default) ;
            }
        }
    }
}
