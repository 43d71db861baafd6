/*
 * Keeps a single static settings object per application settings type, stored as XML in the user's
 * or all users' application data folder under a company and product subfolder. sInit must set the
 * company and product names before any call that builds the default path. Loading copies the
 * file's values into the existing object instead of replacing it.
 */
using System;
using System.IO;
using System.Threading;

namespace Lorletor.Utils.XML
{
    public abstract class SettingsAppData : Settings
    {
        /// <summary>
        /// XmlIgnore keeps this flag out of the file; sLoad sets it to show whether the values came
        /// from disk.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool                 IsLoaded { get; set; }


        public virtual string FileName { get { return "settings.xml" ; } }
        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);
            SettingsAppData obj_app_settings = obj as SettingsAppData;
            // Runs after base.xCopyFrom and throws for a null source or any source that is not a
            // SettingsAppData.
            if (obj is SettingsAppData == false) { throw new InvalidCastException(); }

            IsLoaded = obj_app_settings.IsLoaded;
        }
        protected override bool xEquals(Settings obj)
        {
            if (base.xEquals(obj) == false) { return false; }

            SettingsAppData  r = obj as SettingsAppData;
            if (r == null) { return xRetNotEqual() ; }

            if (IsLoaded != r.IsLoaded) { return false; }
            return true ;
        }
        protected override int xHashCode()
        {
            return base.xHashCode() ^ IsLoaded.GetHashCode() ;
        }
    }
    public abstract class SettingsApp<T> where T : SettingsAppData, new()
    {
        private static T            mDefault = new T() ;
        private static string       mCompanyName = null ;
        private static string       mProductName = null ;
        private static ThreadBool   mAllUsers = new ThreadBool(false) ;

        public static T sDefault
        {
            get { return mDefault ; }
            // The setters swap the static references with Interlocked.Exchange.
            protected set { Interlocked.Exchange(ref mDefault, value) ; }
        }
        public static
        string
        sCompanyName
        {
              get { return mCompanyName; }
              protected set { Interlocked.Exchange(ref mCompanyName , value);  }
        }
        public static
        string
        sProductName
        {
              get { return mProductName; }
              protected set { Interlocked.Exchange(ref mProductName , value);  }
        }
         public static
         bool
         sAllUsers
         {
              get { return mAllUsers.Value; }
              protected set { mAllUsers.Value = value; }
         }



        public static
        void
        sInit(
            string  companyName,
            string  productName,
            bool    allUsers)
        {
            sCompanyName = companyName ;
            sProductName = productName ;
            sAllUsers = allUsers ;
        }




        public static void sLoad() { sLoad(null) ; }
        public static void sLoad(string path)
        {
            if (path == null) { path = xsGenPath() ; }

            // Values are read into a separate object and copied into sDefault, so references to
            // sDefault held elsewhere see the new values. If reading fails, sDefault and its
            // IsLoaded flag are left unchanged.
            if (File.Exists(path))
            {
                T  settings = default ;
                try
                {
                    settings = Settings.sLoad<T>(path) ;
                    sDefault.CopyFrom(settings) ;
                    sDefault.IsLoaded = true ;
                }
                catch
                {
                    // leave it
                }
            }
            else
            {
                // With no file, the existing instance is reset to the values of a fresh T.
                mDefault.CopyFrom(new T()) ;
                sDefault.IsLoaded = false ;
            }
        }
        /// <summary>
        /// Ignores every failure, including a missing sInit call.
        /// </summary>
        public static void sTrySave() { try { sSave(null) ; } catch { } }
        public static void sSave() { sSave(null) ; }
        public static void sSave(string path)
        {
            Settings.sSave(path ?? xsGenPath(), sDefault) ;
        }

        public static
        string
        sGetAppPath()
        {
            // Throws when sInit has not run.
            if (sCompanyName == null || sProductName == null)
            {
                throw new Exception(
                    "Please call SettingsApp.Init() before performing " +
                    "application directory actions.") ;
            }

            // Example: with allUsers false, the result is the per-user ApplicationData folder
            // followed by the company and product folders, and xsGenPath then appends the
            // FileName, which is settings.xml by default.
            return
                Environment.GetFolderPath(
                    sAllUsers ?
                    Environment.SpecialFolder.CommonApplicationData :
                    Environment.SpecialFolder.ApplicationData) +
                Path.DirectorySeparatorChar +
                sCompanyName +
                Path.DirectorySeparatorChar +
                sProductName ;
        }
        public static
        string
        sGetAppPath(
            string  subDirOrFile)
        {
            return Path.Combine(sGetAppPath(), subDirOrFile) ;
        }
        protected static
        string
        xsGenPath()
        {
            // Creates a temporary T only to read its FileName.
            return Path.Combine(sGetAppPath(), new T().FileName) ;
        }
    }
}
