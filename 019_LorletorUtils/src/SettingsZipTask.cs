/*
 * Runs one load, save or attach operation on an ISettingsZip as a task, reporting its progress
 * through a single stage of 100 steps.
 */
using Lorletor.Utils.XML;
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace Lorletor.Utils
{
    public class SettingsZipTask : TaskUnit
    {
        [Flags]
        public enum MODE
        {
            None = 0,
            Load = 1,
            Save = 2,
            AddAttachment = 4,
            IgnoreAttachments = 8,
            AutoConvert = 16
        }
        public ISettingsZip Zip { get; private set; }
        public string ZipPath { get; private set; }
        public MODE ZipMode { get; private set; }

        bool mIgnoreAttachments = false;
        bool mAutoConvert = false;
        /// <summary>
        /// Only the file name appears in progress records; it stays null when no path is given.
        /// </summary>
        string mZipPathFile = null;

        public SettingsZipTask(ISettingsZip zip, string path, MODE mode)
        {
            Zip      = zip;
            ZipPath  = path;
            ZipMode = mode;
            if(ZipPath != null)
                mZipPathFile = Path.GetFileName(ZipPath);
            // These two flags are passed on only by xLoad.
            mIgnoreAttachments = ((mode & MODE.IgnoreAttachments) > 0);
            mAutoConvert = ((mode & MODE.AutoConvert) > 0);

        }

        /// <summary>
        /// Only one operation runs per task, checked in the order Load, AddAttachment, Save, so a
        /// mode with both Load and Save set only loads; a mode with none of them only starts the
        /// stage.
        /// </summary>
        protected override void xProcess(object parameter)
        {
            mCtrl.StartFirstStage(100, 1);

            if ((ZipMode & MODE.Load) > 0)
            {
                xLoad();                
            }
            else if ((ZipMode & MODE.AddAttachment) > 0)
            {
                xAddAttachment();
            }
            else if ((ZipMode & MODE.Save) > 0)
            {
                xSave();
            }

        }

        protected void xLoad()
        {
            mCtrl.RecordTry(Properties.Resources.Opening, mZipPathFile, true, true);
            Zip.Load(ZipPath, mIgnoreAttachments, mAutoConvert, xZipProgress);
        }

        protected void xSave()
        {
            mCtrl.RecordTry(Properties.Resources.Saving, mZipPathFile, true, true);
            Zip.Save(ZipPath, xZipProgress);
        }

        protected void xAddAttachment()
        {
            mCtrl.RecordTry(Properties.Resources.Attaching, mZipPathFile, true, true);
            Zip.AddAttachment(ZipPath);
            // Attaching reports no progress, so the stage jumps straight to step 100 once it
            // returns.
            mCtrl.StartStep(100);
        }

        /// <summary>
        /// Multiplies the reported value by 100 and truncates, with a floor of 1, e.g. 0.374
        /// becomes step 37; the cancellation check lets a stop request interrupt the zip operation
        /// from inside its progress callback.
        /// </summary>
        protected void xZipProgress(object sender, double percent)
        {
            mCtrl.EnsureShouldContinue();
            mCtrl.StartStep(Math.Max((int)(percent * 100), 1));
        }
    }
}
