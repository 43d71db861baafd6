/*
 * Base class for serializable view models that raise PropertyChanged and count changes. Subclasses
 * call xPropertyChanged after setting a value. It notifies listeners, then adds to the change
 * count. The first increment from zero also raises a notification for SettingsHasChanged.
 * ResetChangeCount returns the count to zero, so the next change raises that notification again.
 */
using System.ComponentModel; // for PropertyChanged INotifyPropertyChanged INotifyPropertyChanging
using System.Xml.Serialization; // for XmlIgnore

namespace Lorletor.Utils.XML
{
    public abstract class ViewModel : IViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Number of handlers currently attached to the event, or 0 when none are.
        /// </summary>
        [XmlIgnore] public int SettingsPropChangedRealListenCount { get { if (PropertyChanged == null) return 0; else return PropertyChanged.GetInvocationList().Length; } }
        [XmlIgnore] public int SettingsPropChangedRecordedListenCount { get { return 0; } }
        [XmlIgnore] public object[] SettingsPropChangedRecordedListeners { get { return new object[0]; } }

        private int mSettingsChangeCount = 0;
        [XmlIgnore] public bool SettingsHasChanged { get { return mSettingsChangeCount > 0; } }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void SubscribePropertyChanged(object listener, PropertyChangedEventHandler callback) => PropertyChanged += callback;
        public virtual void UnsubscribePropertyChanged(object listener, PropertyChangedEventHandler callback) => PropertyChanged -= callback;

        public virtual void DEBUGPrintDelegateLeak()
        {
        }

        public virtual int GetChangeCount() => mSettingsChangeCount;

        public virtual void ResetChangeCount() => mSettingsChangeCount = 0;

        // Pass in the property or value name - [CallerMemberName] prop is not needed
        protected void xPropertyChanged(string prop) => xPropertyChanged(prop, true);
        /// <summary>
        /// Passing false only notifies listeners and leaves the change count untouched.
        /// </summary>
        protected void xPropertyChanged(string prop, bool registerChange) // Use a string because [CallerMemberName] is ambiguous if xPropertyChanged() isn't the first method
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
            if (registerChange)
                xRegisterChanges(); // Register the change after so the invocation list is first triggered.
        }
        protected virtual void xRegisterChanges() => xRegisterChanges(1);
        /// <summary>
        /// Zero or negative values are ignored. Example: with a count of 0, passing 2 makes it 2
        /// and announces SettingsHasChanged; passing 1 afterwards makes it 3 and announces nothing.
        /// </summary>
        protected virtual void xRegisterChanges(int changes)
        {
            if (changes < 1)
                return;

            bool firstChange = mSettingsChangeCount == 0;
            mSettingsChangeCount += changes;

            if (firstChange)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SettingsHasChanged)));
        }
    }
}
