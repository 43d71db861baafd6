/*
 * Declares the stored members of a log event and maps each one to a short XML attribute or element
 * name. Each setter returns early when the value is unchanged, and most raise both their own name
 * and "Item[]" so indexer bindings refresh. Text and AckedBy are excluded from XML and serialized
 * through Base64 companion properties. The string indexer tries the named-getter table first and
 * then falls back to ExtendedData. Calculated properties derive a background colour from the
 * event-type flags and a formatted time, and two static helpers convert between event IDs and
 * unique IDs.
 */
using System;
using Lorletor.Utils.XML;
using System.Xml.Serialization;
using System.Collections.Generic;
using Lorletor.Utils;
using System.Windows.Media;
using System.Linq;

namespace Lorletor.Panels.Common.XML
{
    public partial class NetworkLogEvent : Settings
    {
        // Data members

        [XmlAttribute("id")]
        public long EventID
        {
            get { return mEventID; }
            set
            {
                if (mEventID == value) return;
                mEventID = value;
                xPropertyChangedWithArray("EventID");
            }
        }
        [XmlIgnore]
        public long UniqueEventID
        {
            get
            {
                // Example: base 1,000,000 and EventID 42 give 1,000,042, and
                // sExtractEventID(1,000,000, 1,000,042) gives back 42. The property is read-only
                // and marked XmlIgnore.
                return sCreateUniqueEventID(mEventIDBase, EventID);
            }
        }
        [XmlAttribute("imp")]
        public NetworkLog.IMPORTANCE Importance
        {
            get { return mImportance; }
            set
            {
                if (mImportance == value) return;
                mImportance = value;
                xPropertyChangedWithArray("Importance");
                // SuggestedBGColor reads Importance, so it is notified whenever Importance
                // changes.
                xPropertyChanged("SuggestedBGColor");
            }
        }
        [XmlAttribute("t")]
        public DateTime Time
        {
            get { return mTime; }
            set
            {
                if (mTime == value) return;
                mTime = value;
                xPropertyChangedWithArray("Time");
                // TimeString is derived from Time and is notified with it.
                xPropertyChanged("TimeString");
            }
        }
        [XmlAttribute("nid")]
        public long NetworkID
        {
            get { return mNetworkID; }
            set
            {
                if (mNetworkID == value) return;
                mNetworkID = value;
                xPropertyChangedWithArray("NetworkID");
            }
        }
        [XmlElement("l")]
        public FlexLocation Location
        {
            get { return mLocation; }
            set
            {
                // The comparison is by reference, so assigning an equal but distinct FlexLocation
                // still replaces the field and notifies.
                if (ReferenceEquals(mLocation, value)) return;
                mLocation = value;
                xPropertyChangedWithArray("Location");
            }
        }
        [XmlAttribute("tn")]
        public string TypeName
        {
            get { return mTypeName; }
            set
            {
                if (mTypeName == value) return;
                mTypeName = value;
                xPropertyChangedWithArray("TypeName");
            }
        }
        [XmlAttribute("et")]
        public NetworkLog.EVENTTYPE EventType
        {
            get { return mEventType; }
            set
            {
                if (mEventType == value) return;
                mEventType = value;
                xPropertyChangedWithArray("EventType");
                xPropertyChanged("SuggestedBGColor");
            }
        }
        [XmlAttribute("en")]
        public string EventName
        {
            get { return mEventName; }
            set
            {
                if (mEventName == value) return;
                mEventName = value;
                xPropertyChangedWithArray("EventName");
            }
        }
        [XmlAttribute("etid")]
        public long EventTypeID
        {
            get { return mEventTypeID; }
            set
            {
                if (mEventTypeID == value) return;
                mEventTypeID = value;
                xPropertyChangedWithArray("EventTypeID");
            }
        }
        [XmlElement("asp")]
        public SettingsStructList<ASPECT> Aspects
        {
            get { return mAspects; }
            set
            {
                if (ReferenceEquals(mAspects, value)) return;
                mAspects = value;
                xPropertyChangedWithArray("Aspects");
            }
        }
        [XmlElement("ls")]
        public SettingsList<NetworkLog.LocationState> LocationStates
        {
            get { return mLocationStates; }
            set
            {
                // Uses Equals instead of a reference check. The named-getter table has no
                // LocationStates key, and this setter raises only its own name.
                if (Equals(value, mLocationStates)) return;             
                mLocationStates = value;
                xPropertyChanged("LocationStates");
            }
        }

        // Data Members: Nullable
        [XmlIgnore]
        public String Text
        {
            get { return mText; }
            set
            {
                if (mText == value) return;                
                mText = value;
                xPropertyChangedWithArray("Text");
                // Also notifies the Base64 property, because its getter is computed from Text.
                xPropertyChangedWithArray("_TextBase64");
            }
        }
        [XmlAttribute("tx64")]
        public string _TextBase64
        {
            // Null maps to null in both directions, so an absent Text stays absent through
            // serialization. Only non-null strings pass through the conversion helpers.
            get { var t = Text; return t != null ? t.ConvertFromTextToBase64() : null; }
            set { Text = value != null ? value.ConvertFromBase64ToText() : null; }
        }
        [XmlIgnore]
        public String AckedBy
        {
            get { return mAckedBy; }
            set
            {
                if (mAckedBy == value) return;
                mAckedBy = value;
                xPropertyChangedWithArray("AckedBy");
                xPropertyChangedWithArray("_AckedBy64");
            }
        }
        [XmlAttribute("ab64")]
        public string _AckedBy64
        {
            // Works like _TextBase64 but for AckedBy, which keeps the null that means "not
            // acknowledged" across serialization.
            get { var t = AckedBy; return t != null ? t.ConvertFromTextToBase64() : null; }
            set { AckedBy = value != null ? value.ConvertFromBase64ToText() : null; }
        }

        /// <summary>
        /// Extended data for instance logged in V3 and beyond.
        /// </summary>
        [XmlElement("ed")]
        public SettingsList<NetworkLog.ExtraData> ExtendedData
        {
            get { return mExtendedData; }
            set
            {
                if(ReferenceEquals(mExtendedData, value)) return;
                mExtendedData = value;
                xPropertyChanged("ExtendedData");
            }
        }

        // Indexers
        [XmlIgnore]
        public object this[string name]
        {
            get
            {
                object t;
                // A null result, whether from an unknown name or a null value, falls through to
                // ExtendedData and uses the first item with a matching Name. Example: this["Text"]
                // while Text is null looks for an extended item named "Text".
                if ((t = xsTryGetValue(name, this)) == null)
                {
                    var col = ExtendedData;
                    if (col == null) return null;
                    var r = col.FirstOrDefault(q => q.Name == name);
                    if (r == null) return null;
                    return r.Data;
                }
                return t;
            }
        }

        // Data members: Calculated properties.
        [XmlIgnore]
        public Color SuggestedBGColor
        {
            get
            {
                // The first matching flag wins. Each test needs every bit of that flag to be set,
                // so an event with AlarmStart|FaultStart gets the alarm colour.
                if ((EventType & NetworkLog.EVENTTYPE.AlarmStart) == NetworkLog.EVENTTYPE.AlarmStart) return StatusColours.sAlarmBG;
                if ((EventType & NetworkLog.EVENTTYPE.PreAlarmStart) == NetworkLog.EVENTTYPE.PreAlarmStart) return StatusColours.sPreAlarmBG;
                if ((EventType & NetworkLog.EVENTTYPE.FaultStart) == NetworkLog.EVENTTYPE.FaultStart) return StatusColours.sFaultBG;
                if ((EventType & NetworkLog.EVENTTYPE.Disable) == NetworkLog.EVENTTYPE.Disable) return StatusColours.sDisableBG;
                if ((EventType & NetworkLog.EVENTTYPE.Enable) == NetworkLog.EVENTTYPE.Enable) return StatusColours.sEnableBG;
                if ((EventType & NetworkLog.EVENTTYPE.TestStart) == NetworkLog.EVENTTYPE.TestStart) return StatusColours.sTestBG;
                if ((EventType & NetworkLog.EVENTTYPE.TestEnd) == NetworkLog.EVENTTYPE.TestEnd) return StatusColours.sTestBG;
                if ((EventType & NetworkLog.EVENTTYPE.Activated) == NetworkLog.EVENTTYPE.Activated) return StatusColours.sActivatedBG;
                if ((EventType & NetworkLog.EVENTTYPE.Deactivated) == NetworkLog.EVENTTYPE.Deactivated) return StatusColours.sDeactivatedBG;
                // Reached only when none of the listed flags match. Passive and any importance
                // ordered below it in the enum get the passive colour.
                if (Importance <= NetworkLog.IMPORTANCE.Passive) return StatusColours.sPassiveBG;

                return StatusColours.sNormalBG;
            }
        }
        [XmlIgnore]
        public string TimeString
        {
            // Formats Time with ToStringDateTimeLong. It is never stored, and the Time setter
            // raises its change notification.
            get { return Time.ToStringDateTimeLong(); }
        }
        // Internal/private Data Members
        private static Dictionary<string, Func<NetworkLogEvent, object>> msParenthsisAccess;
        /// <summary>
        /// Has no public property and is set through SetUniqueEventIDBase or xCopyFrom.
        /// UniqueEventID is the only value that reads it.
        /// </summary>
        private long mEventIDBase;
        private long mEventID;
        private NetworkLog.IMPORTANCE mImportance;
        private DateTime mTime;
        private long mNetworkID;
        private FlexLocation mLocation;
        private string mTypeName;
        private NetworkLog.EVENTTYPE mEventType;
        private string mEventName;
        private long mEventTypeID;
        private string mText;
        private string mAckedBy;
        private SettingsList<NetworkLog.ExtraData> mExtendedData;
        private SettingsStructList<ASPECT> mAspects;
        private SettingsList<NetworkLog.LocationState> mLocationStates;

        // Statics
        public static long sExtractEventID(long baseValue, long uniqueEventID)
        {
            // Reverses sCreateUniqueEventID by subtracting the same base. It gives the original ID
            // only when the base matches the one used to create it.
            return uniqueEventID - baseValue;
        }
        public static long sCreateUniqueEventID(long baseValue, long eventID)
        {
            return baseValue + eventID;
        }
    }

    
}
