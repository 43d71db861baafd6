/*
 * Holds a list of NetworkStatus children as a settings node extending NetworkStateItem. Adding a
 * child goes through CompileNewChild, and removing one goes through PreRemovingChild first. Copy,
 * equality, hash and sub-setting enumeration each combine the base result with the Statuses list.
 */
namespace Lorletor.Panels.Common.XML {
    using System;
    using System.Collections.Generic;
    using XML = Lorletor.Utils.XML;

    public class MultiNetworkStatus : NetworkStateItem {
        
        public XML.SettingsList<NetworkStatus> Statuses { get; set; }

        public MultiNetworkStatus() {
            Statuses = new XML.SettingsList<NetworkStatus>();
        }

        /// <summary>
        /// The status is already in Statuses when CompileNewChild runs.
        /// </summary>
        public void AddAndCompile(NetworkStatus status) {
            Statuses.Add(status);
            CompileNewChild(status);
        }

        /// <summary>
        /// An absent status returns false without calling PreRemovingChild; otherwise that hook
        /// runs while the status is still listed.
        /// </summary>
        public bool Remove(NetworkStatus status) {
            if (!Statuses.Contains(status))
                return false;
            PreRemovingChild(true, status);
            Statuses.Remove(status);
            return true;
        }

        protected override XML.ISettings xNew() {
            return new MultiNetworkStatus();
        }

        protected override void xCopyFrom(XML.Settings obj) {
            base.xCopyFrom(obj);
            var n = obj as MultiNetworkStatus;
            // A source of any other Settings type throws instead of copying only the base part.
            if (n == null)
                throw new System.InvalidCastException();
            Statuses = XML.Settings.sSafeCopy(n.Statuses);
        }

        protected override bool xEquals(XML.Settings obj) {
            if (!base.xEquals(obj))
                return false;
            var n = obj as MultiNetworkStatus;
            if (n == null)
                return xRetNotEqual();
            // Both the base part and the lists, compared by AllEquals, must match.
            return XML.Collections.AllEquals(Statuses, n.Statuses) || xRetNotEqual();
        }

        protected override int xHashCode() {
            return base.xHashCode() ^ XML.Collections.GetHashCode(Statuses);
        }

        protected override IEnumerable<XML.ISettings> xEnumerateSubSettings() {
            foreach (var i in base.xEnumerateSubSettings())
                yield return i;
            // Children come after the base class's sub-settings.
            foreach (var i in XML.Settings.sSafeEnumerate(Statuses))
                yield return i;
        }
    }

}
