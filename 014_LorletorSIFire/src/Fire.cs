using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml.Serialization;
using Lorletor.Panels.Common;
using Lorletor.Panels.FireAll;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.Utils;
using Lorletor.Utils.Gfx;
using Lorletor.Utils.XML;
using Lorletor.Reporting;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.WPF;
using Panel = Lorletor.Panels.Common.Panel;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Represents shortcut unit for fire systems grid map
    /// </summary>
    public class FireGridMapUnit : Unit
    {
        #region Fields

        public static readonly System.Drawing.Image ICON16;
        public static readonly System.Drawing.Image ICON32;
        public static readonly System.Drawing.Image ICON64;
        public static readonly System.Drawing.Image ERROR16;
        public static readonly System.Drawing.Image ERROR32;
        public static readonly System.Drawing.Image ERROR64;

        private readonly Lorletor.SI.Config.SISettings.FireGridMap mSettings;
        private readonly FireSiteUnit mSiteUnit;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the icons
        /// </summary>
        override public System.Drawing.Image Icon16
        {
            get
            {
                // The warning overlay shows only when the map is enabled and has a build error. A
                // disabled map always shows the plain icon.
                return (!mSettings.Enabled || !mSettings.HasBuildError) ? ICON16 : ERROR16;
            }
        }

        /// <summary>
        /// Gets the icons
        /// </summary>
        override public System.Drawing.Image Icon32
        {
            get
            {
                return (!mSettings.Enabled || !mSettings.HasBuildError) ? ICON32 : ERROR32;
            }
        }

        /// <summary>
        /// Gets the icons
        /// </summary>
        override public System.Drawing.Image Icon64
        {
            get
            {
                return (!mSettings.Enabled || !mSettings.HasBuildError) ? ICON64 : ERROR64;
            }
        }

        /// <summary>
        /// Gets the title
        /// </summary>
        override public string Title
        {
            get
            {
                return Properties.Resources.GridMap;
            }
        }

        /// <summary>
        /// Gets how this unit is persisted in XML
        /// </summary>
        override public ISettingsIdentifiable ID
        {
            get
            {
                return mSettings;
            }
        }

        /// <summary>
        /// Gets the settings
        /// </summary>
        public Lorletor.SI.Config.SISettings.FireGridMap Settings
        {
            get
            {
                return mSettings;
            }
        }

        #endregion

        #region Structors

        /// <summary>
        /// .cctor
        /// </summary>
        static FireGridMapUnit()
        {
            ICON16 = Properties.Resources.gameboard16;
            ICON32 = Properties.Resources.gameboard32;
            ICON64 = Properties.Resources.gameboard64;

            // The error icons are the normal icons with a warning overlay. They are built once for
            // all instances.
            ERROR16 = Drawing.sCreateCommandIcon(ICON16, Properties.Resources.warning16);
            ERROR32 = Drawing.sCreateCommandIcon(ICON32, Properties.Resources.warning32);
            ERROR64 = Drawing.sCreateCommandIcon(ICON64, Properties.Resources.warning64);
        }
        /// <summary>
        /// .ctor
        /// </summary>
        public FireGridMapUnit(Unit parent, FireSiteUnit siteUnit, Lorletor.SI.Config.SISettings.FireGridMap settings)
            : base(parent)
        {
            mSiteUnit = siteUnit;
            mSettings = settings;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the control for the unit
        /// </summary>
        /// <param name="parent">The form to parent to control to if necessary</param>
        /// <param name="subID">
        /// The unit probably has mulitple pages,
        /// so this specifies which page's control to create
        /// </param>
        /// <returns>The control</returns>
        override public Control CreatePanel(Form parent, ISettingsIdentifiable subID)
        {
            return new UCWPFHost(new UCGridMap(parent, mSiteUnit, this, mSiteUnit.Settings));
        }

        /// <summary>
        /// Creates the supported reports
        /// </summary>
        /// <param name="thisUnitOnly">True to return the reports for only this unit not following up the encompassing chain</param>
        /// <returns>The reports, never null</returns>
        override public UnitReport[] CreateSupportedReports(bool thisUnitOnly)
        {
            UnitReport[] own = base.CreateSupportedReports(thisUnitOnly);
            // The parent is always asked, even when thisUnitOnly is true, and then its result is
            // ignored. Parent must not be null.
            UnitReport[] parentOnes = this.Parent.CreateSupportedReports(false);

            var combined = new List<UnitReport>();

            // Parent reports come first, then this unit's own reports.
            if (!thisUnitOnly && parentOnes != null)
                combined.AddRange(parentOnes);

            if (own != null)
                combined.AddRange(own);

            return combined.ToArray();
        }

        /// <summary>
        /// Attempts to reattach after a new panel has been created
        /// </summary>
        override protected bool xReattachToPanel(Form parent, Control panel)
        {
            // This returns false when the control is not a WPF host wrapping a UCGridMap.
            // Otherwise the existing map is rebound to this unit and the current site settings.
            var host = panel as UCWPFHost;
            if (host == null)
                return false;

            var uc = host.WPFUC as UCGridMap;
            if (uc == null)
                return false;

            uc.ReattachUnit(parent, mSiteUnit, this, mSiteUnit.Settings);
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Represents an action to update a panel's logo
    /// </summary>
    public class FireLogoTransfer : SerialTransfer
    {
        #region Constants
        /// <summary>
        /// Width of fire panel logo.
        /// </summary>
        public const int WIDTH = 160;

        /// <summary>
        /// Height of the fire panel logo.
        /// </summary>
        public const int HEIGHT = 80;

        #endregion Constants

        #region Fields

        private readonly BlackAndWhiteImage mImage;

        #endregion

        #region Structors

        /// <summary>
        /// .ctor
        /// </summary>
        public FireLogoTransfer(BlackAndWhiteImage image)
            : base(Properties.Resources.SendLogo)
        {
            mImage = image;
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        override public void Dispose()
        {
            base.Dispose();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the serial config access
        /// </summary>
        /// <param name="comPort">The port to use</param>
        /// <returns>The config, never null</returns>
        override protected SerialConfig xSpawnSerialConfig(string comPort)
        {
            // The logo uses a 5 s timeout, while the firmware uses 2 s per row and 500 ms during
            // erase.
            return new SerialConfig
            {
                Port = comPort,
                TimeOutMS = 5000,
                Baud = 38400,
                DataBits = 8,
                Parity = Parity.None,
                StopBits = StopBits.One,
                HandShake = System.IO.Ports.Handshake.None
            };
        }


        /// <summary>
        /// 'Does' the transfer
        /// <para>Is expected to occasionally make the assertplccomm call.</para>
        /// <para>Is expected to call the FinishUpdate, SetError, SetErrorDependentStates, &amp; SetSucceeded methods.</para>
        /// </summary>
        override protected void xTransfer()
        {
            mCtrl.RecordTry(Properties.Resources.SendingImage, true);
            xSendImage();

            mCtrl.RecordResultSuccess(true);
        }

        /// <summary>
        /// Builds the data to send.
        /// </summary>
        /// <returns>Data to send to the panel.</returns>
        private byte[] xBuildImageData()
        {
            // Size is 80 x 160 bits = 12800 bits / 8 bits per byte = 1600 bytes + 10 bytes (header + checksum)
            byte[] data = new byte[10 + (mImage.Height * mImage.Width / 8)];

            // Header 4 bytes
            BitConverter.GetBytes(0).CopyTo(data, 0); // Figure 15 shows "Content Data" at 0x0004

            // Width and height go in as 16-bit values in BitConverter's machine byte order, which
            // is little-endian on the platforms .NET Framework runs on. Convert.ToUInt16 throws
            // OverflowException above 65535.
            BitConverter.GetBytes(Convert.ToUInt16(mImage.Width)).CopyTo(data, 4);

            BitConverter.GetBytes(Convert.ToUInt16(mImage.Height)).CopyTo(data, 6);

            int k = 8; // Logo data position.
            int i;
            // Pixels are packed most significant bit first. A set pixel sets its bit, and a clear
            // pixel leaves it at the zero the array started with.
            byte mask = 0x80; // bit 7
            // Rows are sent from the bottom row up to the top row, and each row runs from left to
            // right.
            for (i = (mImage.Height - 1); i >= 0; i--) // Row Loop
            {
                for (int j = 0; j < (mImage.Width); j++) // Column Loop
                {
                    if (mImage.GetPixel(j, i))
                    {
                        data[k] |= mask;
                    }
                    // After the eighth pixel the mask wraps back to bit 7 and k moves to the next
                    // byte. After the last pixel, k points at the checksum slot.
                    if (mask == 0x01)
                    {
                        mask = 0x80;
                        k++;
                    }
                    else
                    {
                        mask /= 2;
                    }
                }
            } // Row Loop

            // Sum of all bytes before the checksum position
            byte checksum = 0;
            // The sum covers the header and the pixel data. Byte addition wraps modulo 256, so
            // 0xFF + 0x02 gives 0x01.
            for (i = 0; i < k; i++) // From start of data to Checksum position.
            {
                checksum += data[i];
            }
            data[k++] = checksum;

            return data;
        }

        /// <summary>
        /// Sends the built image is sent to the panel.
        /// </summary>
        private void xSendImage()
        {
            byte[] data = xBuildImageData();
            xSendBytes(data);
        }

        #endregion Methods
    }

    /// <summary>
    /// Represents an action to update a panel's firmware
    /// </summary>
    public class FireFirmwareTransfer : SerialTransfer
    {
        #region Fields

        private readonly MotorolaSFile mFile;

        #endregion

        #region Structors

        /// <summary>
        /// .ctor
        /// </summary>
        public FireFirmwareTransfer(MotorolaSFile file)
			: base(Translations.Format(Properties.Resources.SendPanelFirmware))
        {
            mFile = file;

            xSetDisplayMode(DISPLAYMODE.CREATE_RECORD_AND_RECORDING_WINDOW);
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        override public void Dispose()
        {
            base.Dispose();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the serial config access
        /// </summary>
        /// <param name="comPort">The port to use</param>
        /// <returns>The config, never null</returns>
        override protected SerialConfig xSpawnSerialConfig(string comPort)
        {
            return new SerialConfig
            {
                Port = comPort,
                TimeOutMS = 2000,
                Baud = 38400,
                DataBits = 8,
                Parity = Parity.None,
                StopBits = StopBits.One,
                HandShake = System.IO.Ports.Handshake.None
            };
        }


        /// <summary>
        /// 'Does' the transfer
        /// <para>Is expected to occasionally make the assertplccomm call.</para>
        /// <para>Is expected to call the FinishUpdate, SetError, SetErrorDependentStates, &amp; SetSucceeded methods.</para>
        /// </summary>
        override protected void xTransfer()
        {
            mCtrl.RecordTry(Translations.Format(Properties.Resources.SendPanelFirmware), true);

            // The iterator is walked twice. The first pass only counts rows so the progress stage
            // can be sized, and Reset below rewinds it before the real send.
            var iter = new MotorolaRowIterator32(mFile);

            // The short 500 ms timeout applies to the erase handshake and the wait for the erase
            // to end. It goes back to 2000 ms before the rows are sent.
            xTimeOutMS = 500;
            mCtrl.StartFirstStage(100, 2);

            int total = 0;
            {
                byte[] row = null;

                while (iter.GetNextRow(ref row, 64, 4))
                    ++total;
            }

            mCtrl.RecordTry(Properties.Resources.SendingErase, false);
            // The panel gets up to ten tries to answer the 0x18 byte with the erase prompt. If all
            // ten fail, the loop ends without an error and the code goes on to wait for the erase
            // anyway.
            for (int i = 0; i < 10; ++i)
            {
                try
                {
                    xSendByte(0x18);
                    xAwaitByteSequence(System.Text.Encoding.ASCII.GetBytes("Erase program (Y/N)?"));
                    xSendText("Y");
                }
                catch
                {
                    continue;
                }

                break;
            }

            mCtrl.StartNextStep(20);

            const int ERASE_RETRIES = 80;
            mCtrl.RecordTry(Properties.Resources.Erasing, false);
            // This waits for the banner that ends the erase. With the 500 ms timeout, 80 tries
            // give about 40 s. Only the last failure is rethrown and aborts the transfer.
            for (int i = 1; i <= ERASE_RETRIES; ++i)
            {
                try
                {
                    mCtrl.StartNextStep();
                    xAwaitByteSequence(System.Text.Encoding.ASCII.GetBytes("WAITING FOR PROG"));
                }
                catch
                {
                    if (i == ERASE_RETRIES)
                        throw;

                    continue;
                }

                break;
            }

            // The pause and buffer clear drop any bytes that still follow the banner, so they are
            // not read as the answer to the first row.
            mCtrl.Sleep(500);
            xClearRecvBuffer();

            int xferdcount = 0, largest = 0;

            // Timeout and stage are set before the send loop, and StartNextStage gets the row
            // count from the first pass.
            xTimeOutMS = 2000;
            mCtrl.StartNextStage(total);

            mCtrl.RecordTry(Properties.Resources.SendingData, false);
            iter.Reset();
            {
                byte[] row = null;

                while (iter.GetNextRow(ref row, 64, 4))
                {
                    // A row whose first byte is 5 has its four address bytes replaced by the file
                    // checksum, most significant byte first. Byte 5 becomes the ones' complement
                    // of the low 8 bits of bytes 0 to 4.
                    if (row[0] == 5) // Jump address
                    {
                        uint cs = mFile.Checksum;

                        row[1] = (byte)((cs & 0xFF000000u) >> 24);
                        row[2] = (byte)((cs & 0x00FF0000u) >> 16);
                        row[3] = (byte)((cs & 0x0000FF00u) >> 8);
                        row[4] = (byte)(cs & 0x000000FFu);
                        row[5] = (byte)~((row[0] + row[1] + row[2] + row[3] + row[4]));
                    }

                    xSendRow(row);
                    // Each row holds 6 bytes besides its data, so row.Length - 6 is the data
                    // length.
                    xferdcount += row.Length - 6;
                    if (row.Length - 6 > largest)
                        largest = row.Length - 6;

                    mCtrl.StartNextStep();
                }
            }

            mCtrl.RecordResultSuccess(true);
        }

        /// <summary>
        /// Sends a row of data to the panel
        /// </summary>
        /// <param name="v_aRow">The data for the row</param>
        protected void xSendRow(byte[] v_aRow)
        {
            // A row is sent at most ten times. An answer of 0x55 or 0x66 waits 1 s before sending
            // again, and any other unknown byte sends again at once. Only 0xAA counts as accepted.
            const int RETRIES = 10;
            for (int i = RETRIES; i-- > 0; )
            {
                // Clearing first makes sure the byte read is the answer to this send, not a
                // leftover from an earlier one.
                xClearRecvBuffer();
                xSendBytes(v_aRow);
                var resp = xRecvByte();

                switch (resp)
                {
                    case 0x55:
                    case 0x66:
                        mCtrl.Sleep(1000);
                        break;
                    case 0xAA:
                        return;
                }
            }

            // Reached only after ten sends that were all rejected, so the row was never accepted.
            throw new Exception(Properties.Resources.SendFailed);
        }

        #endregion
    }

    /// <summary>
    /// Reccords the debug log from a fire panel
    /// </summary>
    public class FireLogRecorder : SerialTransfer
    {
        #region Fields

        private Lorletor.SI.Config.SISettings.FirePanelLog mLog;
        private int mTakenEntries;

        private readonly Lorletor.SI.Config.SISettings.FirePanel mPanel;
        private readonly DateTime mCreateDate;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the log
        /// </summary>
        public Lorletor.SI.Config.SISettings.FirePanelLog Log
        {
            get
            {
                // Gives null while recording is running. Readers that need to poll during
                // recording use NewEntries, which locks.
                return IsBusyTS ? null : mLog;
            }
        }

        /// <summary>
        /// Gets the entries not previously .Taken from this recorder
        /// </summary>
        public List<Lorletor.SI.Config.SISettings.FirePanelLogEntry> NewEntries
        {
            // Each entry is handed out only once, because mTakenEntries moves past everything
            // returned. Clones are returned so callers never share objects with the list that is
            // still growing.
            get
            {
                var ret = new List<Lorletor.SI.Config.SISettings.FirePanelLogEntry>();

                if (mLog == null)
                    return ret;

                // The recording thread adds to LogEntries under the same lock, so this count and
                // read see a consistent list.
                lock (mLog)
                {
                    while (mTakenEntries < mLog.LogEntries.Count)
                    {
                        ret.Add(mLog.LogEntries[mTakenEntries].Clone() as Lorletor.SI.Config.SISettings.FirePanelLogEntry);
                        ++mTakenEntries;
                    }
                }

                return ret;
            }
        }

        #endregion

        #region Structors

        /// <summary>
        /// .ctor
        /// </summary>
        public FireLogRecorder(Lorletor.SI.Config.SISettings.FirePanel panel, DateTime createDate)
            : base(Translations.Format(Properties.Resources.RecordPanelDebugLog))
        {
            mPanel = panel;
            mCreateDate = createDate;
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        override public void Dispose()
        {
            base.Dispose();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the serial config access
        /// </summary>
        /// <param name="comPort">The port to use</param>
        /// <returns>The config, never null</returns>
        override protected SerialConfig xSpawnSerialConfig(string comPort)
        {
            return new SerialConfig
            {
                Port = comPort,
                TimeOutMS = 5000,
                Baud = 38400,
                DataBits = 8,
                Parity = Parity.None,
                StopBits = StopBits.One
            };
        }


        /// <summary>
        /// 'Does' the transfer
        /// <para>Is expected to occasionally make the assertplccomm call.</para>
        /// <para>Is expected to call the FinishUpdate, SetError, SetErrorDependentStates, &amp; SetSucceeded methods.</para>
        /// </summary>
        override protected void xTransfer()
        {
            mCtrl.RecordTry(Translations.Format(Properties.Resources.RecordPanelDebugLog), true);

            // A new log is made for each run, which starts the entry list empty, and
            // mTakenEntries starts again at zero.
            mLog = new Lorletor.SI.Config.SISettings.FirePanelLog();
            lock (mLog)
            {
                mTakenEntries = 0;
                mLog.Created = mCreateDate;
                mLog.Comment = string.Format(Translations.Format(Properties.Resources.DebugLogDefaultComment),
                    mPanel.Text, mPanel.Address);
            }

            // This loop has no exit of its own. Recording ends only when a call inside it throws,
            // such as the continue check or the receive.
            while (true)
            {
                mCtrl.EnsureShouldContinue();
                string line = xRecvLineNoTimeout();

                Lorletor.SI.Config.SISettings.FirePanelLogEntry entry = new Lorletor.SI.Config.SISettings.FirePanelLogEntry()
                {
                    Time = DateTime.Now,
                    Content = line
                };

                lock (mLog)
                {
                    mLog.LogEntries.Add(entry);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents some report data
    /// </summary>
    public class FireReportData : ReportData
    {
        #region Public Fields

        /// <summary>
        /// Gets the report name
        /// </summary>
        public string ReportName { get; set; }

        public List<IDText> Panels = new List<IDText>();
        public List<DeviceType> Devices = new List<DeviceType>();
        public List<InputType> InputTriggers = new List<InputType>();
        public List<IDText> OutputTriggers = new List<IDText>();
        public List<IDText> Zones = new List<IDText>();
        public List<RepeaterConfig> Repeaters = new List<RepeaterConfig>();

        #endregion

        #region Constructors
        public FireReportData()
        {
            ReportName = string.Empty;
        }

        public FireReportData(string name)
        {
            ReportName = name;
        }
        #endregion

        #region Missing data
        public SISettings.FireSite Site;
        #endregion

        #region ObtainData
        /// <summary>
        /// Site must be set before this is called, because zones and repeaters are read from it.
        /// </summary>
        public void ObtainData()
        {
            Panels.Clear();
            Devices.Clear();
            InputTriggers.Clear();
            OutputTriggers.Clear();
            Zones.Clear();
            Repeaters.Clear();

            // Only panels that are FirePanel are listed. Each fire device of each panel gets one
            // input entry for every TRIGGERTYPE value, so the entries grow with panels times
            // devices times triggers.
            foreach (Panel panel in Panel.sLoadPanels(typeof(FirePanel), true, true))
            {
                FirePanel firePanel = panel as FirePanel;
                if (firePanel == null) continue;
                Panels.Add(new IDText(panel.TypeID, panel.TypeName));
                
                foreach (Device device in Device.sCreateFromDeviceType(panel.SupportedDevices))
                {
                    var fireDevice = device as FireDevice;
                    if (fireDevice == null) continue;

                    Devices.Add(new DeviceType(panel.TypeID, device.TypeID, device.DeviceTypeName));
                    {
                        foreach (SISettings.FireInput.TRIGGERTYPE trig in System.Enum.GetValues(typeof(SISettings.FireInput.TRIGGERTYPE)))
                        {
                            InputTriggers.Add(new InputType(firePanel.TypeID, fireDevice.TypeID, (int)trig, SISettings.FireInput.sToString(fireDevice, trig)));
                        }
                    }
                }
            }

            // Output triggers do not depend on the panel, so they are listed once.
            foreach (SISettings.FireOutputStage.TRIGGER trig in System.Enum.GetValues(typeof(SISettings.FireOutputStage.TRIGGER)))
                OutputTriggers.Add(new IDText((int)trig, Translations.Format(SISettings.FireOutputStage.sToString(trig))));

            foreach (var zone in Site.GenerateCombinedRelatedZones(false, null))
            {
                // Zone numbers with no zones behind them are skipped. The text is taken from the
                // first zone in the group.
                if (zone.Value.Count > 0)
                    Zones.Add(new IDText(zone.Key, zone.Value[0].Text));
            }

            {
                var sources = new RuleSources();
                // The rule sources are filled once from the whole site and reused for every
                // repeater channel.
                sources.FillSources(Site);

                foreach (SISettings.FirePanel panel in Site.EnumerateFirePanels(true))
                {
                    foreach (SISettings.FireLoop loop in panel.EnumerateFireLoops(true))
                    {
                        foreach (SISettings.FireDevice device in loop.EnumerateFireDevices(true))
                        {
                            // A device makes a repeater entry only when its type ID matches, it
                            // has repeater settings, and its repeater type is recognised.
                            // Otherwise it is skipped without any notice.
                            if (device.TypeID == Repeater.TYPEID && device.Repeater != null)
                            {
                                RepeaterType type = RepeaterType.sTryCreate(device.Repeater.Type);
                                if (type != null)
                                {
                                    var conf = new RepeaterConfig();
                                    conf.ID = device.Repeater.ID;
                                    conf.TypeName = type.ToString();
                                    foreach (var channel in device.Repeater.Channels)
                                    {
                                        foreach (var rule in sources.GenDescriptions(type, channel))
                                        {
                                            var dat = new RepeaterConfig.Rule();

                                            // Each channel adds one rule for every description it
                                            // produces, and every one of them carries the channel
                                            // ID and output number.
                                            dat.ID = channel.ID;
                                            dat.Output = channel.Number;
                                            dat.Logic = rule.Logic;
                                            dat.InputType = rule.InputType;
                                            dat.Source = rule.Source;
                                            conf.Rules.Add(dat);
                                        }
                                    }
                                    Repeaters.Add(conf);
                                }
                            }
                        }
                    }
                }

            }
        }

        #endregion

        #region Classes
        public class IDText
        {
            public int ID;
            public string Text = string.Empty;

            public IDText() { }
            public IDText(int id, string text)
            {
                ID = id;
                Text = text;
            }
        }

        public class InputType
        {
            public int PanelTypeID;
            public int DeviceTypeID;

            public int InputTypeID;
            public string Text = string.Empty;

            public InputType() { }
            public InputType(int panelTypeID, int deviceTypeID, int inputTypeID, string text)
            {
                PanelTypeID = panelTypeID;
                DeviceTypeID = deviceTypeID;

                InputTypeID = inputTypeID;
                Text = text;
            }
        }

        public class DeviceType
        {
            public int PanelType;
            public int Type;
            public string Name = string.Empty;

            public DeviceType() { }
            public DeviceType(int panelType, int deviceType, string name)
            {
                PanelType = panelType;
                Type = deviceType;
                Name = name;
            }
        }

        public class RepeaterConfig
        {
            public string ID = string.Empty;
            public string TypeName = string.Empty;
            public List<Rule> Rules = new List<Rule>();

            public RepeaterConfig() { }

            public class Rule
            {
                public string ID = string.Empty;
                public int Output;
                public string Source = string.Empty;
                public string InputType = string.Empty;
                public string Logic = string.Empty;

                public Rule() { }
            }
        }
        #endregion



    }

    /// <summary>
    /// Represents data about a Fire TextManager
    /// </summary>
    public class TextReportData : ReportData
    {
        #region Nested Type: Strings

        /// <summary>
        /// Represents a list of strings
        /// </summary>
        public class Strings : List<string>
        {
        }

        #endregion

        #region Fields

        public string ReportName = Properties.Resources.TextManagerReport;
        public Strings Columns = new Strings();
        /// <summary>
        /// These attributes set the XML names: a "Contents" element holding one "Strings" element
        /// per row.
        /// </summary>
        [XmlArray("Contents")]
        [XmlArrayItem("Strings")]
        public List<Strings> Contents = new List<Strings>();

        #endregion

        #region Additional Data

        public SISettings.FireSite Site;

        #endregion
    }

    /// <summary>
    /// Represents the unit for a addresses for a zone
    /// </summary>
    public class FireZoneAddressesUnit : Unit
    {
        #region Fields

        private readonly SISettings.FireSite mSettings;
        private readonly int mCombinedZoneNo;
        private readonly List<SISettings.FireZone> mSettingsEffected;
        private readonly FireSiteUnit mSiteUnit;
        private readonly ISettingsIdentifiable mID;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the icons
        /// </summary>
        override public System.Drawing.Image Icon16
        {
            get
            {
                return ICON16;
            }
        }

        /// <summary>
        /// Gets the icons
        /// </summary>
        override public System.Drawing.Image Icon32
        {
            get
            {
                return ICON32;
            }
        }

        /// <summary>
        /// Gets the icons
        /// </summary>
        override public System.Drawing.Image Icon64
        {
            get
            {
                return ICON64;
            }
        }

        /// <summary>
        /// Gets the title
        /// </summary>
        override public string Title
        {
            get
            {
                // With no zones behind it, the title shows only the number. Otherwise it shows the
                // number and the first zone's text.
                if (mSettingsEffected.Count == 0)
                    return string.Format(Properties.Resources.ZoneNumber, mCombinedZoneNo);
                else
                    return string.Format(Properties.Resources.TextColonText, mCombinedZoneNo.ToString(), mSettingsEffected[0].Text);
            }
        }

        /// <summary>
        /// Gets how this unit is persisted in XML
        /// </summary>
        override public ISettingsIdentifiable ID
        {
            get
            {
                return mID;
            }
        }

        /// <summary>
        /// Gets the settings
        /// </summary>
        public SISettings.FireSite Settings
        {
            get
            {
                return mSettings;
            }
        }

        #endregion

        #region Structors

        /// <summary>
        /// .ctor
        /// </summary>
        public FireZoneAddressesUnit(Unit parent, FireSiteUnit siteUnit, SISettings.FireSite settings, int combinedZoneNo, List<SISettings.FireZone> effected)
            : base(parent)
        {
            mSiteUnit = siteUnit;
            mSettings = settings;
            mCombinedZoneNo = combinedZoneNo;
            mSettingsEffected = effected;

            // The persisted ID is keyed by the combined zone number, so zone 3 becomes
            // "ZONEADDRESSES_3". Two units with the same number share one ID.
            mID = new Utils.XML.SettingsIdentifiable.MiscSub(mSettings, "ZONEADDRESSES_" + mCombinedZoneNo);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the control for the unit
        /// </summary>
        /// <param name="parent">The form to parent to control to if necessary</param>
        /// <param name="subID">
        /// The unit probably has mulitple pages,
        /// so this specifies which page's control to create
        /// </param>
        /// <returns>The control</returns>
        override public Control CreatePanel(Form parent, ISettingsIdentifiable subID)
        {
            return new UCZoneAddresses(this, mSiteUnit, mCombinedZoneNo);
        }

        /// <summary>
        /// Creates the supported reports
        /// </summary>
        /// <param name="thisUnitOnly">True to return the reports for only this unit not following up the encompassing chain</param>
        /// <returns>The reports, never null</returns>
        override public UnitReport[] CreateSupportedReports(bool thisUnitOnly)
        {
            UnitReport[] own = base.CreateSupportedReports(thisUnitOnly);
            // As in the grid map unit, the parent is always asked and its reports come first
            // unless thisUnitOnly is true.
            UnitReport[] parentOnes = this.Parent.CreateSupportedReports(false);

            var combined = new List<UnitReport>();

            if (!thisUnitOnly && parentOnes != null)
                combined.AddRange(parentOnes);

            if (own != null)
                combined.AddRange(own);

            return combined.ToArray();
        }

        #endregion

        #region Icons

        public static readonly System.Drawing.Image ICON16 = Properties.Resources.editzone16;
        public static readonly System.Drawing.Image ICON32 = Properties.Resources.editzone32;
        public static readonly System.Drawing.Image ICON64 = Properties.Resources.editzone64;
        #endregion
    }
}
