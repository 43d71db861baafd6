//------------------------------------------------------------------------------
// Strongly typed access to Properties/Resources.resx (written to match the names the code reads).
//------------------------------------------------------------------------------

namespace Lorletor.Utils.Properties {
    using System;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lorletor.Utils.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Aras {
            get {
                return ResourceManager.GetString("Aras", resourceCulture);
            }
        }

        internal static string Attaching {
            get {
                return ResourceManager.GetString("Attaching", resourceCulture);
            }
        }

        internal static string COP3000 {
            get {
                return ResourceManager.GetString("COP3000", resourceCulture);
            }
        }

        internal static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }

        internal static string CannotPackGenericTypes {
            get {
                return ResourceManager.GetString("CannotPackGenericTypes", resourceCulture);
            }
        }

        internal static string CertNotExists {
            get {
                return ResourceManager.GetString("CertNotExists", resourceCulture);
            }
        }

        internal static string CertsNotOpen {
            get {
                return ResourceManager.GetString("CertsNotOpen", resourceCulture);
            }
        }

        internal static string ChecksumError {
            get {
                return ResourceManager.GetString("ChecksumError", resourceCulture);
            }
        }

        internal static string CommunicationPortOpenFail {
            get {
                return ResourceManager.GetString("CommunicationPortOpenFail", resourceCulture);
            }
        }

        internal static string Complete {
            get {
                return ResourceManager.GetString("Complete", resourceCulture);
            }
        }

        internal static string ConnectingPort {
            get {
                return ResourceManager.GetString("ConnectingPort", resourceCulture);
            }
        }

        internal static string ContextNotSupported {
            get {
                return ResourceManager.GetString("ContextNotSupported", resourceCulture);
            }
        }

        internal static string CurrentRecordPercent {
            get {
                return ResourceManager.GetString("CurrentRecordPercent", resourceCulture);
            }
        }

        internal static string CurrentRecordPercentNone {
            get {
                return ResourceManager.GetString("CurrentRecordPercentNone", resourceCulture);
            }
        }

        internal static string DallatiaName {
            get {
                return ResourceManager.GetString("DallatiaName", resourceCulture);
            }
        }

        internal static string DateFormat {
            get {
                return ResourceManager.GetString("DateFormat", resourceCulture);
            }
        }

        internal static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }

        internal static string FailedNoResponse {
            get {
                return ResourceManager.GetString("FailedNoResponse", resourceCulture);
            }
        }

        internal static string FileAlreadyExists {
            get {
                return ResourceManager.GetString("FileAlreadyExists", resourceCulture);
            }
        }

        internal static string Firas2000 {
            get {
                return ResourceManager.GetString("Firas2000", resourceCulture);
            }
        }

        internal static string Gen_ActionAlreadyProcessing {
            get {
                return ResourceManager.GetString("Gen_ActionAlreadyProcessing", resourceCulture);
            }
        }

        internal static string Idle {
            get {
                return ResourceManager.GetString("Idle", resourceCulture);
            }
        }

        internal static string Initial {
            get {
                return ResourceManager.GetString("Initial", resourceCulture);
            }
        }

        internal static string Initializing {
            get {
                return ResourceManager.GetString("Initializing", resourceCulture);
            }
        }

        internal static string InitiatingTransfer {
            get {
                return ResourceManager.GetString("InitiatingTransfer", resourceCulture);
            }
        }

        internal static string InvalidBase32String {
            get {
                return ResourceManager.GetString("InvalidBase32String", resourceCulture);
            }
        }

        internal static string InvalidCertStore {
            get {
                return ResourceManager.GetString("InvalidCertStore", resourceCulture);
            }
        }

        internal static string LockFailed {
            get {
                return ResourceManager.GetString("LockFailed", resourceCulture);
            }
        }

        internal static string LogDownloadCorrupted {
            get {
                return ResourceManager.GetString("LogDownloadCorrupted", resourceCulture);
            }
        }

        internal static string LogRetrProgress {
            get {
                return ResourceManager.GetString("LogRetrProgress", resourceCulture);
            }
        }

        internal static string LorletorName {
            get {
                return ResourceManager.GetString("LorletorName", resourceCulture);
            }
        }

        internal static string MainEntryThread {
            get {
                return ResourceManager.GetString("MainEntryThread", resourceCulture);
            }
        }

        internal static string Net_ConnectionClosed {
            get {
                return ResourceManager.GetString("Net_ConnectionClosed", resourceCulture);
            }
        }

        internal static string Net_ConnectionFailed {
            get {
                return ResourceManager.GetString("Net_ConnectionFailed", resourceCulture);
            }
        }

        internal static string Net_NotConnected {
            get {
                return ResourceManager.GetString("Net_NotConnected", resourceCulture);
            }
        }

        internal static string Net_NotListening {
            get {
                return ResourceManager.GetString("Net_NotListening", resourceCulture);
            }
        }

        internal static string Net_SSLAlreadyConnected {
            get {
                return ResourceManager.GetString("Net_SSLAlreadyConnected", resourceCulture);
            }
        }

        internal static string Net_SSLConnectionFailed {
            get {
                return ResourceManager.GetString("Net_SSLConnectionFailed", resourceCulture);
            }
        }

        internal static string NoPackedItem {
            get {
                return ResourceManager.GetString("NoPackedItem", resourceCulture);
            }
        }

        internal static string NoPrivateKeyFoud {
            get {
                return ResourceManager.GetString("NoPrivateKeyFoud", resourceCulture);
            }
        }

        internal static string NoProduct {
            get {
                return ResourceManager.GetString("NoProduct", resourceCulture);
            }
        }

        internal static string Opening {
            get {
                return ResourceManager.GetString("Opening", resourceCulture);
            }
        }

        internal static string PlusNumberMore {
            get {
                return ResourceManager.GetString("PlusNumberMore", resourceCulture);
            }
        }

        internal static string PolygonIsNotATriangle {
            get {
                return ResourceManager.GetString("PolygonIsNotATriangle", resourceCulture);
            }
        }

        internal static string PortConnected {
            get {
                return ResourceManager.GetString("PortConnected", resourceCulture);
            }
        }

        internal static string ProgHandshaking {
            get {
                return ResourceManager.GetString("ProgHandshaking", resourceCulture);
            }
        }

        internal static string RecordThreadStacks {
            get {
                return ResourceManager.GetString("RecordThreadStacks", resourceCulture);
            }
        }

        internal static string ResourceNotFoundText {
            get {
                return ResourceManager.GetString("ResourceNotFoundText", resourceCulture);
            }
        }

        internal static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }

        internal static string SizeKBs {
            get {
                return ResourceManager.GetString("SizeKBs", resourceCulture);
            }
        }

        internal static string SizeMBs {
            get {
                return ResourceManager.GetString("SizeMBs", resourceCulture);
            }
        }

        internal static string SylezaName {
            get {
                return ResourceManager.GetString("SylezaName", resourceCulture);
            }
        }

        internal static string TextColonText {
            get {
                return ResourceManager.GetString("TextColonText", resourceCulture);
            }
        }

        internal static string TextDoesNotContainEmptyConstructor {
            get {
                return ResourceManager.GetString("TextDoesNotContainEmptyConstructor", resourceCulture);
            }
        }

        internal static string TextDots {
            get {
                return ResourceManager.GetString("TextDots", resourceCulture);
            }
        }

        internal static string ThreadWatchdog {
            get {
                return ResourceManager.GetString("ThreadWatchdog", resourceCulture);
            }
        }

        internal static string TimeFormat {
            get {
                return ResourceManager.GetString("TimeFormat", resourceCulture);
            }
        }

        internal static string TotalRecordsPercent {
            get {
                return ResourceManager.GetString("TotalRecordsPercent", resourceCulture);
            }
        }

        internal static string TotalRecordsPercentNone {
            get {
                return ResourceManager.GetString("TotalRecordsPercentNone", resourceCulture);
            }
        }

        internal static string TransferCancelled {
            get {
                return ResourceManager.GetString("TransferCancelled", resourceCulture);
            }
        }

        internal static string TransferFailed {
            get {
                return ResourceManager.GetString("TransferFailed", resourceCulture);
            }
        }

        internal static string TransferSuccess {
            get {
                return ResourceManager.GetString("TransferSuccess", resourceCulture);
            }
        }

        internal static string TranslationNotExist {
            get {
                return ResourceManager.GetString("TranslationNotExist", resourceCulture);
            }
        }

        internal static string TruncatedString {
            get {
                return ResourceManager.GetString("TruncatedString", resourceCulture);
            }
        }

        internal static string UnableToCompleteRequest {
            get {
                return ResourceManager.GetString("UnableToCompleteRequest", resourceCulture);
            }
        }

        internal static string UnableToCreateUniqueFilename {
            get {
                return ResourceManager.GetString("UnableToCreateUniqueFilename", resourceCulture);
            }
        }

        internal static string UnsupportedXMLFileFormatText {
            get {
                return ResourceManager.GetString("UnsupportedXMLFileFormatText", resourceCulture);
            }
        }

        internal static string UserCancelled {
            get {
                return ResourceManager.GetString("UserCancelled", resourceCulture);
            }
        }

        internal static string XModemRecv {
            get {
                return ResourceManager.GetString("XModemRecv", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap cooperlogo116 {
            get {
                object obj = ResourceManager.GetObject("cooperlogo116", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cooperlogo84 {
            get {
                object obj = ResourceManager.GetObject("cooperlogo84", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap dallatia_toprightlogo_bluesolid {
            get {
                object obj = ResourceManager.GetObject("dallatia_toprightlogo_bluesolid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap eatonlogo116 {
            get {
                object obj = ResourceManager.GetObject("eatonlogo116", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap eatonlogo84 {
            get {
                object obj = ResourceManager.GetObject("eatonlogo84", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap eatonwhite256 {
            get {
                object obj = ResourceManager.GetObject("eatonwhite256", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap firasblack116 {
            get {
                object obj = ResourceManager.GetObject("firasblack116", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap firasblack84 {
            get {
                object obj = ResourceManager.GetObject("firasblack84", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lightoff {
            get {
                object obj = ResourceManager.GetObject("lightoff", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lighton {
            get {
                object obj = ResourceManager.GetObject("lighton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap menuback_bluesolid {
            get {
                object obj = ResourceManager.GetObject("menuback_bluesolid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap menuback_grey {
            get {
                object obj = ResourceManager.GetObject("menuback_grey", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap menuback_grey_statussmall {
            get {
                object obj = ResourceManager.GetObject("menuback_grey_statussmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap menuback_red {
            get {
                object obj = ResourceManager.GetObject("menuback_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap no {
            get {
                object obj = ResourceManager.GetObject("no", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sm_toprightlogo_blank {
            get {
                object obj = ResourceManager.GetObject("sm_toprightlogo_blank", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap syleza {
            get {
                object obj = ResourceManager.GetObject("syleza", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sylezabig {
            get {
                object obj = ResourceManager.GetObject("sylezabig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap yes {
            get {
                object obj = ResourceManager.GetObject("yes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
