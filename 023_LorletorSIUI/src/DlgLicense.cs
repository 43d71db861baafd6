/*
 * Checks a product licence key and, when it fails, shows a modal dialog that collects a
 * 20-hex-digit key tied to the C: volume serial number, a product id, a major version and an
 * expiry date. sProcessLicense records the run date, revokes the stored key if the clock has gone
 * back, and opens the dialog when ValidProductLicenseKey rejects the stored key; all of this
 * happens only when the culture or the saved language id equals a fixed LCID. The dialog displays
 * a machine code from EncodeCustomerProductKey, reads four key boxes and saves an accepted key
 * through SetLicenseKey into the shared settings. DecodeKey leaves its last good result in a
 * static field that the Decoded properties and sProcessLicenseWarnings read afterwards, so a key
 * must be decoded before those are used.
 */
using static Lorletor.SI.Common.Defines;
using Lorletor.Utils.XML;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Management;
using System.Reflection;
using System.Windows.Forms;

namespace Lorletor.SI.UI
{
    public class DlgLicense : Form
    {
        /// <summary>
        /// ValidProductLicenseKey accepts this value as it stands, without decoding, and
        /// IsLicenseFree tests for it, so storing it puts the program in free mode.
        /// </summary>
        private const string OVERRIDE_CODE1 = "PW190710";
        /// <summary>
        /// sProcessLicenseWarnings prompts the user when fewer than this many days remain before
        /// expiry.
        /// </summary>
        public const int LICENSEWARN_DAYS = 21;

        public static class TLicenseSecurity
        {
            /// <summary>
            /// Holds the 18 hex digits of the last key that passed DecodeKey: 8 volume digits,
            /// product id, version, ddmmyy and the checksum. It is empty until the first good
            /// decode, and a failed decode leaves it unchanged.
            /// </summary>
            private static string decoded_key = "";

            public class TInvalidDecodeException : Exception { }

            /// <summary>
            /// Total digit count across the four entry boxes at which tbxCS4_TextChanged tries the
            /// key; it equals the 20 hex digits EncodeKey produces.
            /// </summary>
            public const byte MAX_LENGTH = (byte)20;


            // return either OVERRIDE_CODE or a valid product license key.
            // It holds the DPAK PRODUCT ID in the first byte.
            public static string LicenseKey { get { return SettingsApp<UIData>.sDefault.DecryptedLicense; } }

            // return true if OVERRIDE_CODE used.
            public static bool IsLicenseFree { get { return SettingsApp<UIData>.sDefault.DecryptedLicense == OVERRIDE_CODE1; } }

            public static void SetLicenseFree()
            {
                Console.WriteLine("Setting license free mode");
                SetLicenseKey(OVERRIDE_CODE1);
            }

            /// <summary>
            /// Clears the stored key only when it is null or the override, so a real key is kept
            /// while free mode ends.
            /// </summary>
            public static void SetLicensed()
            {
                Console.WriteLine("Setting licensed mode");
                string decryptedLicense = SettingsApp<UIData>.sDefault.DecryptedLicense;

                if (decryptedLicense == null || 
                    decryptedLicense == OVERRIDE_CODE1)
                {
                    SetLicenseKey(string.Empty);
                }
            }

            public static void RevokeLicense()
            {
                SetLicenseKey(string.Empty);
            }

            /// <summary>
            /// Every change is saved to disk at once, so revoking or restoring a key survives a
            /// restart.
            /// </summary>
            public static void SetLicenseKey(string newKey)
            {
                SettingsApp<UIData>.sDefault.DecryptedLicense = newKey;

                Program.sSaveDefault();
            }

            /// <summary>
            /// Upper-cases the text and keeps only digits and A–F, so "a3f - 0g" becomes "A3F0".
            /// This is how the dashes and spaces between key groups are removed before decoding.
            /// </summary>
            public static string RemoveInvalidChars(string value_str)
            {
                string s = "";
                string t_str = value_str.ToUpper();

                for (int i = 0; i < t_str.Length; i++)
                {
                    char c = t_str[i];

                    if ((char.IsNumber(c)) || // 0-9
                        (c >= 'A' && c < 'G')) // A-F
                        s += c.ToString();
                }
                return s;
            }

            public static string DecodedVolumeID
            {
                get
                {
                    // A length of 18 exists only after a successful DecodeKey; until then every
                    // Decoded property throws.
                    if (decoded_key.Length != 18)
                        throw new TInvalidDecodeException();

                    return (decoded_key.Substring(0, 8));
                }
            }

            public static byte DecodedProductID
            {
                get
                {
                    if (decoded_key.Length != 18)
                        throw new TInvalidDecodeException();

                    // first hex char
                    return (byte.Parse(decoded_key.Substring(8, 1), NumberStyles.HexNumber));
                }
            }

            public static byte DecodedProductVersion
            {
                get
                {
                    if (decoded_key.Length != 18)
                        throw new TInvalidDecodeException();

                    // second hex char
                    return (byte.Parse(decoded_key.Substring(9, 1), NumberStyles.HexNumber));
                }
            }

            public static DateTime DecodedDate
            {
                get
                {
                    if (decoded_key.Length != 18)
                        throw new TInvalidDecodeException();

                    // EncodeKey writes each date part as hex of its decimal digits, so reading
                    // them back as decimal restores the value: "251224" gives 25 Dec 2024. Date
                    // digits that contain A–F, or an impossible day or month, throw here.
                    return (new DateTime(
                        (int.Parse(decoded_key.Substring(14, 2)) + 2000),
                        (int.Parse(decoded_key.Substring(12, 2))),
                        (int.Parse(decoded_key.Substring(10, 2)))
                        ));
                }
            }

            /// <summary>
            /// Builds the 20-digit key from the first 8 digits of the volume serial. The digits
            /// start with a random byte r8, followed by nine data bytes (four serial bytes, product
            /// nibbles, day, month, two-digit year) and a checksum. Each of those ten bytes is
            /// stored as ~(byte ^ r8), so the same input gives a different key on each call.
            /// </summary>
            static string EncodeKey(string vol_serialno, byte product_id, byte product_vno, DateTime expiry_date)
            {
                Random random = new System.Random();
                byte r8 = (byte)(random.Next(0, 15) | 0xa0);						// upper nibble always a, lower nibble random
                // Packs the low four bits of each value into one byte: id 1 and version 3 give
                // 0x13.
                byte product_details = (byte)(((product_id & 0xf) * 16) + (product_vno & 0xf));

                // The checksum is r8 plus the eight data bytes, reduced modulo 256; DecodeKey
                // recomputes the same sum.
                long c32 = 0x00000000;
                c32 = r8;
                c32 += byte.Parse(vol_serialno.Substring(0, 2), NumberStyles.HexNumber);
                c32 += byte.Parse(vol_serialno.Substring(2, 2), NumberStyles.HexNumber);
                c32 += byte.Parse(vol_serialno.Substring(4, 2), NumberStyles.HexNumber);
                c32 += byte.Parse(vol_serialno.Substring(6, 2), NumberStyles.HexNumber);
                c32 += product_details;
                // Decimal digits pass through as hex digits: day 25 becomes "25" and then 0x25,
                // and day 5 becomes 0x05.
                c32 += byte.Parse(expiry_date.Day.ToString(), NumberStyles.HexNumber);
                c32 += byte.Parse(expiry_date.Month.ToString(), NumberStyles.HexNumber);
                c32 += byte.Parse(expiry_date.Year.ToString().Substring(2, 2), NumberStyles.HexNumber);
                c32 %= 0x100;	// only one byte.

                // r8 is written unscrambled because DescrambleKey needs it to undo the other
                // bytes.
                string s = r8.ToString("X").PadLeft(2, '0');
                // Example with r8 = 0xA3 and serial byte 0x12: 0x12 ^ 0xA3 = 0xB1, and its
                // complement is 0x4E.
                byte b8 = (byte)~(byte.Parse(vol_serialno.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) ^ r8);
                s += (b8).ToString("X").PadLeft(2, '0');
                b8 = (byte)~(byte.Parse(vol_serialno.Substring(2, 2), NumberStyles.HexNumber) ^ r8);
                s += (b8).ToString("X").PadLeft(2, '0');
                b8 = (byte)~(byte.Parse(vol_serialno.Substring(4, 2), NumberStyles.HexNumber) ^ r8);
                s += (b8).ToString("X").PadLeft(2, '0');
                b8 = (byte)~(byte.Parse(vol_serialno.Substring(6, 2), NumberStyles.HexNumber) ^ r8);
                s += (b8).ToString("X").PadLeft(2, '0');
                b8 = (byte)~(product_details ^ r8);
                s += (b8).ToString("X").PadLeft(2, '0');
                b8 = (byte)~(byte.Parse(expiry_date.Day.ToString(), NumberStyles.HexNumber) ^ r8);
                s += (b8).ToString("X").PadLeft(2, '0');
                b8 = (byte)~(byte.Parse(expiry_date.Month.ToString(), NumberStyles.HexNumber) ^ r8);
                s += (b8).ToString("X").PadLeft(2, '0');
                b8 = (byte)~(byte.Parse(expiry_date.Year.ToString().Substring(2, 2), NumberStyles.HexNumber) ^ r8);
                s += (b8).ToString("X").PadLeft(2, '0');
                b8 = (byte)~(c32 ^ r8);
                s += (b8).ToString("X").PadLeft(2, '0');

                return s;
            }


            // generate an extended e coded Customer Product and expiry date key.
            // currently 20 digits, hex only, dashes between groups of five
            // input is the volume serial no of the disk drive, the product id and major version, and code expiry date.
            // (users copy and paste the key, we don't have them read it out)
            public static string EncodeCustomerProductKey(byte product_id, byte product_vno, DateTime expiry_date)
            {
                // A null serial, returned when no C: disk is found, makes EncodeKey throw.
                string vol_serialno = TLicenseSecurity.GetVolumeSerialNo('C');
                string code = EncodeKey(vol_serialno, product_id, product_vno, expiry_date);
                // Splits the 20 digits into four groups of five joined by " - ";
                // RemoveInvalidChars removes the separators again.
                return (code.Substring(0, 5) + " - " + code.Substring(5, 5) + " - " + code.Substring(10, 5) + " - " + code.Substring(15, 5));
            }

            /// <summary>
            /// Reverses EncodeKey's scrambling, because ~(~(x ^ r) ^ r) = x; with r8 0xA3, 0x4E
            /// gives back 0x12. Twenty input digits produce 18 output digits, since r8 is dropped.
            /// </summary>
            static string DescrambleKey(string scrambled_key)
            {
                byte r8 = byte.Parse(scrambled_key.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                string s = "";

                for (int j = 2; j < scrambled_key.Length; j += 2)
                {
                    byte b8 = (byte)~(byte.Parse(scrambled_key.Substring(j, 2), System.Globalization.NumberStyles.HexNumber) ^ r8);
                    s += b8.ToString("X").PadLeft(2, '0');
                }
                return s;
            }

            static bool DecodeKey(string key)
            {
                bool r = false;

                key = RemoveInvalidChars(key);

                // The forced upper nibble of r8 makes 'A' the first digit of every key EncodeKey
                // can produce.
                if ((key.Length == 20) && (key[0] == 'A'))
                {
                    // The sum starts from r8, as c32 does in EncodeKey.
                    int SerialNoSum = byte.Parse(key.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                    key = DescrambleKey(key);

                    // Adds the eight descrambled data bytes and stops before the final pair, which
                    // is the stored checksum.
                    for (int j = 0; j < (key.Length - 2); j += 2)
                        SerialNoSum += byte.Parse(key.Substring(j, 2), System.Globalization.NumberStyles.HexNumber);

                    SerialNoSum %= 0x100;

                    if (byte.Parse(key.Substring(key.Length - 2, 2), System.Globalization.NumberStyles.HexNumber) == SerialNoSum)
                    {
                        decoded_key = key;
                        r = true;
                    }
                }
                return (r);
            }

            // return true if key valid
            public static bool ValidProductLicenseKey(string key, byte product_id, byte product_version)
            {
                bool r = false;

                key = key.ToUpper();
                // The override is tested before decoding, so accepting it leaves decoded_key as it
                // was.
                if (key == OVERRIDE_CODE1)
                {
                    r = true;
                }
                else if (DecodeKey(key))
                {
                    // A key stays valid through its expiry day in UTC and must match this
                    // machine's C: serial. Only the low four bits of the product id and version
                    // are encoded, so those two checks compare against values from 0 to 15.
                    if (DecodedDate.Date >= DateTime.UtcNow.Date)
                        if (TLicenseSecurity.GetVolumeSerialNo('C') == DecodedVolumeID)
                            if (product_id == DecodedProductID)
                                if (product_version == DecodedProductVersion)
                                    r = true;
                }
                return (r);
            }


            public static string GetVolumeSerialNo(char drive_letter)
            {
                // Runs a WMI query for the logical disk with this letter and returns the serial of
                // the first match, or null if there is none.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(string.Format("SELECT * FROM Win32_LogicalDisk WHERE Name='{0}:'", drive_letter));
                foreach (ManagementObject wmi_HD in searcher.Get())
                {
                    return (wmi_HD["VolumeSerialNumber"].ToString());
                }
                return (null);
            }
        }

        private IContainer components;
        private PictureBox pbxLogo;
        private TextBox tbxCS4;
        private TextBox tbxCS3;
        private TextBox tbxCS2;
        private TextBox tbxCS1;
        private Label lblDash3;
        private Label lblDash2;
        private Label lblDash1;
        private Button butClose;
        private Label lblEnterKey;
        private Label lblCode;
        private Label lblMsg;
        private Label lblLicense;

        /// <summary>
        /// When onLoad is false, the heading is replaced with the update-licence text; the Load
        /// handler then copies the heading into the window title.
        /// </summary>
        public DlgLicense(bool onLoad)
        {
            InitializeComponent();
            this.pbxLogo.Image = Branding.CompanyLogoBig;
            if (!onLoad)
            {
                lblLicense.Text = Properties.Resources.UpdateLicense;
            }
        }

        public static bool sProcessLicense(bool onLoad)
        {
            // Sets the language id on the first run only, so a later culture change does not
            // remove the licence gate below.
            if (string.IsNullOrEmpty(SettingsApp<UIData>.sDefault.LicenseLanguageID))
            {
                SettingsApp<UIData>.sDefault.LicenseLanguageID = System.Windows.Forms.Application.CurrentCulture.LCID.ToString();
            }

            // The previous run date must be read before it is overwritten, or the rollback check
            // would always compare against today.
            DateTime lastRunDate = SettingsApp<UIData>.sDefault.LicenseLastRun;

            SettingsApp<UIData>.sDefault.LicenseLastRun = DateTime.UtcNow;
            Program.sSaveDefault();

            // When neither the current culture nor the stored language id equals this LCID, no
            // licence check is made and the method returns true.
            if (System.Windows.Forms.Application.CurrentCulture.LCID == 2057 || SettingsApp<UIData>.sDefault.LicenseLanguageID == 2057.ToString())
            {
                // This check can't be bypassed by changing the time.
                byte product_version = (byte)System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major;

                // MinValue means no earlier run was recorded, so there is no date to compare
                // against.
                if (lastRunDate > DateTime.MinValue)
                {
                    if (DateTime.UtcNow.Date < lastRunDate.Date)
                    {
                        // Time has been roled back so revoke the license
                        DlgLicense.TLicenseSecurity.RevokeLicense();
                    }
                }

                // Product id 1 and the assembly's major version are what the stored key must
                // match.
                if (!DlgLicense.TLicenseSecurity.ValidProductLicenseKey(DlgLicense.TLicenseSecurity.LicenseKey, 1, product_version))
                {
                    using (DlgLicense dlg = new DlgLicense(onLoad))
                    {
                        dlg.ShowDialog();
                    }

                    // The dialog saves an accepted key as it validates it, so checking the
                    // settings again shows whether the user supplied one.
                    if (!DlgLicense.TLicenseSecurity.ValidProductLicenseKey(DlgLicense.TLicenseSecurity.LicenseKey, 1, product_version))
                    {
                        DlgLicense.TLicenseSecurity.RevokeLicense();
                        return (false);
                    }
                }
            }
            return (true);
        }

        /// <summary>
        /// Revokes the current key so that sProcessLicense opens the dialog. The old key is put
        /// back if no valid key is entered, and also if anything throws, before the exception is
        /// rethrown.
        /// </summary>
        public static void sUserUpdateLicense(Form parent)
        {
            string existingKey = DlgLicense.TLicenseSecurity.LicenseKey;

            try
            {
                DlgLicense.TLicenseSecurity.RevokeLicense();
                if (!DlgLicense.sProcessLicense(false))
                    DlgLicense.TLicenseSecurity.SetLicenseKey(existingKey);
            }
            catch
            {
                DlgLicense.TLicenseSecurity.SetLicenseKey(existingKey);
                throw;
            }
        }

        public static void sProcessLicenseWarnings(Form parent)
        {
            if (DlgLicense.TLicenseSecurity.IsLicenseFree)
                return;

            // DecodedDate depends on an earlier successful decode. Both dates are at midnight, so
            // the difference is whole days: an expiry 10 days ahead gives 10, which is below 21
            // and triggers the prompt.
            int daysToExpiry = (int)(DlgLicense.TLicenseSecurity.DecodedDate - DateTime.Today).TotalDays;
            if (daysToExpiry < LICENSEWARN_DAYS)
            {
                if (MessageBox.Show(parent, String.Format(Properties.Resources.LicenseExpiringMsgDays, daysToExpiry), Properties.Resources.LicenseExpiring, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    sUserUpdateLicense(parent);
            }
        }

        private void TLicenseForm_Load(object sender, EventArgs e)
        {
            tbxCS1.Clear();
            tbxCS2.Clear();
            tbxCS3.Clear();
            tbxCS4.Clear();
            Text = lblLicense.Text;
            byte product_version = (byte)Assembly.GetExecutingAssembly().GetName().Version.Major;

            // The machine code carries yesterday's date, so it never passes ValidProductLicenseKey
            // itself; tbxCS4_TextChanged also clears the boxes when the code is typed back in.
            this.lblCode.Text = DlgLicense.TLicenseSecurity.EncodeCustomerProductKey(
                (byte)(1),
                product_version,
                DateTime.UtcNow.AddDays(-1));
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            // Runs the key check once more so a complete key is handled even if the user closes
            // the dialog right after typing it.
            tbxCS4_TextChanged(sender, e);
            Close();
        }

        /// <summary>
        /// Allows 0–9, A–F and backspace (char 8); any other key is replaced with NUL and the
        /// computer beeps.
        /// </summary>
        private void tbxCS1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 0..9,A..F
            char[] valid_vals = {'0','1','2','3','4','5','6','7','8','9',
									'A','B','C','D','E','F',(char)8};

            bool b = true;
            e.KeyChar = Char.ToUpper(e.KeyChar); // force uppper case
            foreach (char c in valid_vals)
            {
                if (e.KeyChar == c)
                {
                    b = false;
                    break;
                }
            }
            if (b)
            {
                e.KeyChar = '\x0';
                Console.Beep();
            }
        }
        private void tbxCS1_KeyDown(object sender, KeyEventArgs e)
        {
            // The four boxes form one ordered field; the caret position decides when focus moves
            // to a neighbouring box.
            TextBox[] tbxs = new TextBox[] { tbxCS1, tbxCS2, tbxCS3, tbxCS4 };

            TextBox tbx = (sender as TextBox);
            for (int i = 0; i < tbxs.Length; i++)
                if (tbxs[i] == tbx)
                {
                    // Back or Left with the caret at the start of any box but the first moves to
                    // the end of the previous box.
                    if ((i > 0) && (tbx.SelectionStart < 1) && // BACK and LEFT hop back
                        ((e.KeyData == Keys.Back) ||
                        (e.KeyData == Keys.Left)))
                    {
                        tbxs[i - 1].Focus();
                        tbxs[i - 1].SelectionStart = tbxs[i - 1].Text.Length;
                        tbxs[i - 1].SelectionLength = 0;
                        return;
                    }
                    else if ((i < (tbxs.Length - 1)) && // last char right goes right
                        (((e.KeyData == Keys.Right) && (tbx.SelectionStart >= tbx.Text.Length)) ||
                        ((e.KeyData != Keys.Back) &&
                        (e.KeyData != Keys.Left) &&
                        (e.KeyData != (Keys.ShiftKey | Keys.Shift)) && // stay when dragging band
                        (tbx.SelectionStart >= (tbx.MaxLength - 1)))))
                    {
                        // The next box is entered at its start. The condition is Right at the end
                        // of the text, or any other key except Back, Left and Shift once the caret
                        // reaches MaxLength - 1.
                        tbxs[i + 1].Focus();
                        tbxs[i + 1].SelectionStart = 0;
                        tbxs[i + 1].SelectionLength = 0;
                        return;
                    }
                }
        }

        private void tbxCS4_TextChanged(object sender, EventArgs e)
        {
            // Every box's TextChanged event is wired to this handler, so validation runs once the
            // four boxes together hold 20 digits.
            if ((tbxCS1.Text.Length + tbxCS2.Text.Length + tbxCS3.Text.Length + tbxCS4.Text.Length) == DlgLicense.TLicenseSecurity.MAX_LENGTH)
            {
                string key = tbxCS1.Text +
                    " - " + tbxCS2.Text +
                    " - " + tbxCS3.Text +
                    " - " + tbxCS4.Text;

                // A key equal to the displayed machine code is rejected by clearing the boxes and
                // returning to the first one.
                if (DlgLicense.TLicenseSecurity.RemoveInvalidChars(lblCode.Text) == DlgLicense.TLicenseSecurity.RemoveInvalidChars(key))
                {
                    tbxCS1.Clear();
                    tbxCS2.Clear();
                    tbxCS3.Clear();
                    tbxCS4.Clear();
                    tbxCS1.Focus();
                    return;
                }

                byte product_version = (byte)Assembly.GetExecutingAssembly().GetName().Version.Major;
                if (DlgLicense.TLicenseSecurity.ValidProductLicenseKey(key, 1, product_version))
                {
                    lblLicense.Text = Properties.Resources.LicenseValid;
                    MessageBox.Show(String.Format(Properties.Resources.KeyExpiryDate, DlgLicense.TLicenseSecurity.DecodedDate.ToLongDateString()),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    // On success, the accepted key replaces the machine code and all entry
                    // controls are hidden, leaving only the result and the close button.
                    lblCode.Text = key;
                    lblEnterKey.Hide();
                    lblMsg.Hide();
                    tbxCS1.Hide();
                    lblDash1.Hide();
                    tbxCS2.Hide();
                    lblDash2.Hide();
                    tbxCS3.Hide();
                    lblDash3.Hide();
                    tbxCS4.Hide();

                    // The key is stored with "-" separators; RemoveInvalidChars removes them when
                    // the key is validated again.
                    DlgLicense.TLicenseSecurity.SetLicenseKey(tbxCS1.Text + "-" + tbxCS2.Text + "-" + tbxCS3.Text + "-" + tbxCS4.Text);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All four boxes share the same TextChanged, KeyDown and KeyPress handlers and upper-case
        /// their input. With no control box and no border, the close button is the only way to
        /// close the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgLicense));
            this.pbxLogo = new System.Windows.Forms.PictureBox();
            this.tbxCS4 = new System.Windows.Forms.TextBox();
            this.tbxCS3 = new System.Windows.Forms.TextBox();
            this.tbxCS2 = new System.Windows.Forms.TextBox();
            this.tbxCS1 = new System.Windows.Forms.TextBox();
            this.lblDash3 = new System.Windows.Forms.Label();
            this.lblDash2 = new System.Windows.Forms.Label();
            this.lblDash1 = new System.Windows.Forms.Label();
            this.butClose = new System.Windows.Forms.Button();
            this.lblEnterKey = new System.Windows.Forms.Label();
            this.lblCode = new System.Windows.Forms.Label();
            this.lblMsg = new System.Windows.Forms.Label();
            this.lblLicense = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pbxLogo
            // 
            this.pbxLogo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pbxLogo, "pbxLogo");
            this.pbxLogo.Name = "pbxLogo";
            this.pbxLogo.TabStop = false;
            // 
            // tbxCS4
            // 
            this.tbxCS4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxCS4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.tbxCS4, "tbxCS4");
            this.tbxCS4.Name = "tbxCS4";
            this.tbxCS4.TextChanged += new System.EventHandler(this.tbxCS4_TextChanged);
            this.tbxCS4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxCS1_KeyDown);
            this.tbxCS4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxCS1_KeyPress);
            // 
            // tbxCS3
            // 
            this.tbxCS3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxCS3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.tbxCS3, "tbxCS3");
            this.tbxCS3.Name = "tbxCS3";
            this.tbxCS3.TextChanged += new System.EventHandler(this.tbxCS4_TextChanged);
            this.tbxCS3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxCS1_KeyDown);
            this.tbxCS3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxCS1_KeyPress);
            // 
            // tbxCS2
            // 
            this.tbxCS2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxCS2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.tbxCS2, "tbxCS2");
            this.tbxCS2.Name = "tbxCS2";
            this.tbxCS2.TextChanged += new System.EventHandler(this.tbxCS4_TextChanged);
            this.tbxCS2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxCS1_KeyDown);
            this.tbxCS2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxCS1_KeyPress);
            // 
            // tbxCS1
            // 
            this.tbxCS1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxCS1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.tbxCS1, "tbxCS1");
            this.tbxCS1.Name = "tbxCS1";
            this.tbxCS1.TextChanged += new System.EventHandler(this.tbxCS4_TextChanged);
            this.tbxCS1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxCS1_KeyDown);
            this.tbxCS1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxCS1_KeyPress);
            // 
            // lblDash3
            // 
            this.lblDash3.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblDash3, "lblDash3");
            this.lblDash3.Name = "lblDash3";
            // 
            // lblDash2
            // 
            this.lblDash2.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblDash2, "lblDash2");
            this.lblDash2.Name = "lblDash2";
            // 
            // lblDash1
            // 
            this.lblDash1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblDash1, "lblDash1");
            this.lblDash1.Name = "lblDash1";
            // 
            // butClose
            // 
            this.butClose.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.butClose, "butClose");
            this.butClose.Name = "butClose";
            this.butClose.UseVisualStyleBackColor = false;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // lblEnterKey
            // 
            this.lblEnterKey.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblEnterKey, "lblEnterKey");
            this.lblEnterKey.Name = "lblEnterKey";
            // 
            // lblCode
            // 
            this.lblCode.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblCode, "lblCode");
            this.lblCode.Name = "lblCode";
            // 
            // lblMsg
            // 
            this.lblMsg.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblMsg, "lblMsg");
            this.lblMsg.Name = "lblMsg";
            // 
            // lblLicense
            // 
            this.lblLicense.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblLicense, "lblLicense");
            this.lblLicense.Name = "lblLicense";
            // 
            // DlgLicense
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Lorletor.SI.UI.Properties.Resources.license;
            this.ControlBox = false;
            this.Controls.Add(this.pbxLogo);
            this.Controls.Add(this.tbxCS4);
            this.Controls.Add(this.tbxCS3);
            this.Controls.Add(this.tbxCS2);
            this.Controls.Add(this.tbxCS1);
            this.Controls.Add(this.lblDash3);
            this.Controls.Add(this.lblDash2);
            this.Controls.Add(this.lblDash1);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.lblEnterKey);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.lblLicense);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DlgLicense";
            this.Load += new System.EventHandler(this.TLicenseForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbxLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
