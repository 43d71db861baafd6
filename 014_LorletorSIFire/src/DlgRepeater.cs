/*
 * Edits the repeater settings of one fire device in a modal dialog: the repeater type chosen in
 * cboType, its output channels shown as nodes under one root in tvMain, and the selected channel's
 * rules listed in lstRules. Control runs from the constructor through xFillTypes, whose selection
 * raises cboType_SelectedIndexChanged, which builds the tree. Selecting a node then fills the rule
 * list, and each change ends with xDoDisables to refresh which buttons are usable. Rules are
 * changed in place on RepeaterSettings. mIgnore is raised around programmatic control updates so
 * selection handlers do not re-enter while lists are rebuilt, and mSources caches the site's rule
 * sources once built.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using static Lorletor.SI.Config.SISettings;
using Device = Lorletor.Devices.Common.Device;
using Lorletor.Devices.Common;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Fire
{
    public partial class DlgRepeater : Form
    {
        /// <summary>
        /// Site settings supply the rule sources and the fire panels walked by cmdAllZones_Click.
        /// </summary>
        private readonly FireSite SiteSettings;
        private readonly FirePanel PanelSettings;
        private readonly FireLoop LoopSettings;

        /// <summary>
        /// The repeater being edited, taken from settings.Repeater, or created and attached to
        /// Settings in the constructor when that is null, so it is non-null after construction.
        /// </summary>
        private readonly FireRepeater RepeaterSettings;

        public readonly FireDevice Settings;
        /// <summary>
        /// Built by device.CreateAlmostClone(); xUpdateDeviceImage sets its SubType to the selected
        /// type to pick the preview image.
        /// </summary>
        public readonly Device Device;

        /// <summary>
        /// Raised while controls are filled or reset in code; the type, tree and logic handlers
        /// return early while it is set, which stops them refilling lists in the middle of a
        /// rebuild.
        /// </summary>
        private bool mIgnore;
        /// <summary>
        /// False when the selected type or the channel's input types rule out AND logic; it then
        /// disables both logic radios. Recomputed by xDertmineIfLogicApplies.
        /// </summary>
        private bool mLogicApplies = true;
        /// <summary>
        /// Lazily built cache of rule sources; null until xCreateSourcesIfReq runs, and cleared
        /// again by xFillTypes.
        /// </summary>
        private RuleSources mSources;

        // ctor
        public DlgRepeater(FireSite siteSettings, FirePanel panelSettings, FireLoop loopSettings, FireDevice settings, Device device)
        {
            SiteSettings = siteSettings;
            PanelSettings = panelSettings;
            LoopSettings = loopSettings;

            RepeaterSettings = settings.Repeater;

            Settings = settings;
            Device = device.CreateAlmostClone();

            // The designer fields are null before this call, so every control access below must
            // follow it.
            InitializeComponent();

            lblText.Text = Settings.Text;
            lblDescription.Text = string.Format(Properties.Resources.TextSlashText, string.Format(Properties.Resources.AddressNumber, Settings.Address), Device.DeviceTypeName);

            // These image keys match the ImageKey strings given to root and channel nodes in
            // xFillTree.
            tvMain.ImageList = ilTree;
            ilTree.Images.Add("repeater", Properties.Resources.repeateredit16);
            ilTree.Images.Add("channel", Properties.Resources.jack16);

            // Attaching a new repeater to Settings here lets the rest of the dialog use
            // RepeaterSettings without null checks.
            if (RepeaterSettings == null)
                RepeaterSettings = Settings.Repeater = new FireRepeater();

            // These run while cboType is still empty, so the image follows the device's current
            // SubType and logic counts as applying; the type selected at the end of xFillTypes
            // then goes through cboType_SelectedIndexChanged, which refreshes the image and fills
            // the tree.
            xUpdateDeviceImage();
            xDertmineIfLogicApplies();
            xFillTypes();
            xDoDisables();
        }

        // xFillTypes
        private void xFillTypes()
        {
            // Index to select once the list is built; stays -1 when no type could be created.
            var select = -1;

            try
            {
                // Set so clearing and filling cboType does not run the type-change handler, which
                // could prompt the user or rebuild channels.
                mIgnore = true;

                // Dropping the cache makes xCreateSourcesIfReq rebuild the sources from the site
                // on next use.
                mSources = null;

                cboType.Items.Clear();
                tvMain.Nodes.Clear();
                lstRules.Items.Clear();

                // Index of the LED entry, the fallback selection when the saved type matches none
                // of the listed entries.
                int? firstType = null;
                RepeaterType rt;

                // sTryCreate returning null leaves that type out of the combo.
                rt = RepeaterType.sTryCreate(Devices.Fire.Repeater.TYPE_LED);
                if (rt != null)
                {
                    int i = cboType.Items.Add(rt);
                    firstType = i;

                    if (RepeaterSettings.Type == rt.TypeID)
                        select = i;
                }

                rt = RepeaterType.sTryCreate(Devices.Fire.Repeater.TYPE_MIMIC);
                if (rt != null)
                {
                    int i = cboType.Items.Add(rt);  // note : not `firstType = optionally` because we want firstType to remain as CCR if available

                    if (RepeaterSettings.Type == rt.TypeID)
                        select = i;
                }

                rt = RepeaterType.sTryCreate(Devices.Fire.Repeater.TYPE_BS7273);
                if (rt != null)
                {
                    int i = cboType.Items.Add(rt);

                    if (RepeaterSettings.Type == rt.TypeID)
                        select = i;
                }

                // Example: the saved Type matches none of the three and LED sits at index 0, so
                // index 0 is selected; if LED was not created either, nothing is selected and
                // xDoDisables keeps the detail group disabled.
                if (select == -1 && firstType != null)
                    select = (int)firstType;
            }
            finally
            {
                mIgnore = false;
            }

            // Assigned after mIgnore is cleared so cboType_SelectedIndexChanged runs and builds
            // the tree; for the saved type it finds Type unchanged and keeps the channels.
            if (select != -1)
                cboType.SelectedIndex = select;
        }

        // xFillTree
        private void xFillTree()
        {
            // Evaluated against the node selected before the tree is cleared.
            xDertmineIfLogicApplies();

            TreeNode fc = null;

            try
            {
                mIgnore = true;

                tvMain.BeginUpdate();
                tvMain.Nodes.Clear();
                lstRules.Items.Clear();

                RepeaterType rt = cboType.SelectedItem as RepeaterType;
                // With no type the tree and rule list stay empty; finally still ends the update
                // and clears mIgnore.
                if (rt == null)
                    return;

                TreeNode root = new TreeNode();
                root.ImageKey = root.SelectedImageKey = "repeater";
                root.Tag = RepeaterSettings;
                root.Text = rt.ToString();

                // Called before enumerating Channels so any channels it adds for rt.MaxOutputs
                // also get nodes.
                RepeaterSettings.CreateMissingChannels(rt.MaxOutputs);

                foreach (var channel in RepeaterSettings.Channels)
                {
                    TreeNode child = new TreeNode();
                    child.ImageKey = child.SelectedImageKey = "channel";
                    child.Tag = channel;
                    child.Text = string.Format(Properties.Resources.OutputNumber, channel.Number);

                    // fc keeps the first channel node; the root is chosen only when there are no
                    // channels.
                    if (fc == null)
                        fc = child;

                    root.Nodes.Add(child);
                }

                if (fc == null)
                    fc = root;

                tvMain.Nodes.Add(root);
            }
            finally
            {
                tvMain.EndUpdate();
                mIgnore = false;
            }

            // Selected after mIgnore is cleared so tvMain_AfterSelect fires, sets the logic radios
            // from the channel and fills the rule list.
            if (fc != null)
                tvMain.SelectedNode = fc;
        }

        // xFillRules
        private void xFillRules(FireRepeaterRule[] select)
        {
            // Rows are rebuilt from scratch; select, when not null, names rule objects to
            // highlight afterwards, matched by reference.
            xDertmineIfLogicApplies();

            try
            {
                mIgnore = true;

                lstRules.Items.Clear();

                RepeaterType rt = cboType.SelectedItem as RepeaterType;
                if (rt == null)
                    return;

                FireRepeaterChannel channel = null;
                if (tvMain.SelectedNode != null)
                    channel = tvMain.SelectedNode.Tag as FireRepeaterChannel;
                if (channel == null)
                    return;

                // Descriptions need the site's sources, so they are built here on first use.
                xCreateSourcesIfReq();
                
                foreach (var rd in mSources.GenDescriptions(rt, channel))
                {
                    // Each row's Tag holds the rule object itself, which edit, delete and the
                    // reselection below rely on.
                    var lvi = new ListViewItem(new string[] { rd.Source, rd.InputType, rd.Logic });
                    lvi.Tag = rd.Rule;
                    lstRules.Items.Add(lvi);
                }
            }
            finally
            {
                mIgnore = false;
            }

            if (select != null)
            {
                // Rows are snapshotted first; because of the break, only the first row whose Tag
                // is the same object as some entry in select gets selected.
                var all = lstRules.Items.OfType<ListViewItem>().ToArray();

                foreach (var item in all)
                    if (Array.Exists(select, lhs => (object)lhs == item.Tag))
                    {
                        item.Selected = true;
                        break;
                    }
            }
        }

        // xDertmineIfLogicApplies
        private void xDertmineIfLogicApplies()
        {
            // No selected type counts as logic applying, which keeps the radios enabled while the
            // combo is empty.
            RepeaterType rt = cboType.SelectedItem as RepeaterType;

            FireRepeaterChannel channel = null;
            if (tvMain.SelectedNode != null)
                channel = tvMain.SelectedNode.Tag as FireRepeaterChannel;

            // A node that is not a channel, such as the root, gives an empty input type list.
            var inputTypes = channel?.Rules.Select(r => RepeaterType.InputType.sCreateFromTypeIdOnly(r.InputType)).ToArray() ?? new RepeaterType.InputType[0];

            // Example: a type with LogicSupported true and a channel holding one rule whose input
            // type IsMultiOrLogicRules gives false.
            mLogicApplies = rt == null || (rt.LogicSupported && !inputTypes.Any(r => r.IsMultiOrLogicRules));

            if (!mLogicApplies)
            {
                // When logic does not apply the channel is forced to OR (Logic 0) so its stored
                // value matches the radios.
                radAND.Checked = false;
                radOR.Checked = true;

                if (channel != null)
                    channel.Logic = 0;
            }
        }

        // xDoDisables
        private void xDoDisables()
        {
            int totalC;

            // With no repeater type the whole group is disabled and the other buttons are left as
            // they were.
            if (!(cboType.SelectedItem is RepeaterType))
            {
                grpDetail.Enabled = false;
                return;
            }

            FireRepeaterChannel channel = null;
            if (tvMain.SelectedNode != null)
                channel = tvMain.SelectedNode.Tag as FireRepeaterChannel;

            // srcs is non-empty only when some row is selected, which is what enables Edit and
            // Delete.
            var srcs = new System.Collections.Generic.List<FireRepeaterRule>();
            if (lstRules.SelectedItems.Count > 0)
                foreach (ListViewItem lvi in lstRules.Items)
                    srcs.Add((FireRepeaterRule)lvi.Tag);

            // The rule count across every channel decides whether Clear All is offered.
            totalC = 0;
            foreach (var c in RepeaterSettings.Channels)
                totalC += c.Rules.Count;

            // The root node's Tag is RepeaterSettings, not a channel, so selecting the root
            // disables the group and Add.
            grpDetail.Enabled = (channel != null);
            cmdAdd.Enabled = (channel != null);
            cmdAllZones.Enabled = RepeaterSettings.Channels.Count > 0;
            cmdEdit.Enabled = (srcs.Count > 0);
            cmdDelete.Enabled = (srcs.Count > 0);
            cmdClear.Enabled = (channel != null && channel.Rules.Count > 0);
            cmdClearAll.Enabled = totalC > 0;
            radAND.Enabled = mLogicApplies;
            radOR.Enabled = mLogicApplies;
        }

        // xCreateSourcesIfReq
        private void xCreateSourcesIfReq()
        {
            // Reuses the cached sources; they are rebuilt only after xFillTypes clears mSources.
            if (mSources != null)
                return;

            mSources = new RuleSources();
            mSources.FillSources(SiteSettings);
        }

        // xUpdateDeviceImage
        private void xUpdateDeviceImage()
        {
            RepeaterType rt = cboType.SelectedItem as RepeaterType;
            // Only a selected type updates SubType; otherwise the image follows the SubType
            // already set.
            if (rt != null)
                Device.SubType = rt.TypeID;

            pbDevice.Image = Device.DeviceImage64;
        }
        
        // cmdClearAll_Click
        private void cmdClearAll_Click(object sender, EventArgs e)
        {
            // Cancel leaves every rule untouched.
            if (MessageBox.Show(this, Properties.Resources.ClearAllRules, Properties.Resources.PleaseConfirm,
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

            foreach (var c in RepeaterSettings.Channels)
                c.Rules.Clear();

            // Rebuilds the whole tree, which reselects the first channel, rather than only the
            // rule list.
            xFillTree();
            xDoDisables();
        }

        // cmdClear_Click
        private void cmdClear_Click(object sender, EventArgs e)
        {
            FireRepeaterChannel channel = null;
            if (tvMain.SelectedNode != null)
                channel = tvMain.SelectedNode.Tag as FireRepeaterChannel;
            if (channel == null)
                return;
            
            if (MessageBox.Show(this, Properties.Resources.ClearTheseRules, Properties.Resources.PleaseConfirm,
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

            channel.Rules.Clear();
            xFillRules(null);
            xDoDisables();
        }

        // cmdEdit_Click
        private void cmdEdit_Click(object sender, EventArgs e)
        {
            RepeaterType rt = cboType.SelectedItem as RepeaterType;
            if (rt == null)
                return;

            FireRepeaterChannel channel = null;
            if (tvMain.SelectedNode != null)
                channel = tvMain.SelectedNode.Tag as FireRepeaterChannel;
            if (channel == null)
                return;

            var srcs = new System.Collections.Generic.List<FireRepeaterRule>();
            foreach (ListViewItem lvi in lstRules.SelectedItems)
                srcs.Add((FireRepeaterRule)lvi.Tag);
            if (srcs.Count == 0)
                return;

            xCreateSourcesIfReq();
            
            // The rule dialog works on a clone of the first selected rule, so cancelling leaves
            // the stored rule unchanged; other selected rows are not edited.
            using (DlgRepeaterRule dlg = new DlgRepeaterRule(rt, srcs[0].Clone() as FireRepeaterRule, mSources, null, null))
            {
                if (dlg.ShowDialog(this) == DialogResult.Cancel)
                    return;

                // The edited rule takes the original's position; if the original is not found,
                // nothing is replaced but the list is still refreshed.
                int idx = channel.Rules.IndexOf(srcs[0]);
                if (idx > -1)
                    channel.Rules[idx] = dlg.Settings;

                // The replaced row's Tag is now dlg.Settings, so passing it reselects that row.
                xFillRules(new FireRepeaterRule[] { dlg.Settings });
                xDoDisables();
            }
        }

        // cboType_SelectedIndexChanged
        //  note:  called on load
        private void cboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mIgnore)
                return;

            RepeaterType rt = cboType.SelectedItem as RepeaterType;

            // Only a real change of type touches the channels; reselecting the saved type just
            // refreshes image, tree and buttons.
            if (rt != null && rt.TypeID != RepeaterSettings.Type)
            {
                // Confirmation is asked only when channels exist; on Cancel the combo is put back
                // to the saved type under mIgnore so this handler does not run again.
                if (RepeaterSettings.Channels.Count > 0 &&
                    MessageBox.Show(this, Properties.Resources.CheckChangeTypeMsg, Properties.Resources.PleaseConfirm,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    try
                    {
                        mIgnore = true;

                        cboType.SelectedItem = null;

                        foreach (RepeaterType rt_ in cboType.Items)
                            if (rt_.TypeID == RepeaterSettings.Type)
                            {
                                cboType.SelectedItem = rt_;
                                break;
                            }
                    }
                    finally
                    {
                        mIgnore = false;
                    }

                    return;
                }

                // A new type drops all channels with their rules, recreates channels for the new
                // output count, then records the new type.
                RepeaterSettings.Channels.Clear();
                RepeaterSettings.CreateMissingChannels(rt.MaxOutputs);
                RepeaterSettings.Type = rt.TypeID;
            }
            
            xUpdateDeviceImage();
            xFillTree();
            xDoDisables();
        }

        // cmdDelete_Click
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            if (!(cboType.SelectedItem is RepeaterType))
                return;

            FireRepeaterChannel channel = null;
            if (tvMain.SelectedNode != null)
                channel = tvMain.SelectedNode.Tag as FireRepeaterChannel;
            if (channel == null)
                return;

            var srcs = new System.Collections.Generic.List<FireRepeaterRule>();
            foreach (ListViewItem lvi in lstRules.SelectedItems)
                srcs.Add((FireRepeaterRule)lvi.Tag);
            if (srcs.Count == 0)
                return;
            
            // Rules are removed from the channel by object, then rows are rebuilt with nothing
            // selected.
            foreach (FireRepeaterRule rule in srcs)
                channel.Rules.Remove(rule);

            xFillRules(null);
            xDoDisables();
        }

        // cmdAdd_Click
        private void cmdAdd_Click(object sender, EventArgs e)
        {
            RepeaterType rt = cboType.SelectedItem as RepeaterType;
            if (rt == null)
                return;

            FireRepeaterChannel channel = null;
            if (tvMain.SelectedNode != null)
                channel = tvMain.SelectedNode.Tag as FireRepeaterChannel;
            if (channel == null)
                return;
            
            xCreateSourcesIfReq();

            RepeaterType.InputType preset = null;
            string presetName = null;

            // BS7273 repeaters first ask whether to preset the FireFaultDisablement input type:
            // Yes presets it with its rule name, No opens a blank rule, Cancel or closing the box
            // adds nothing.
            if (rt is RepeaterType.BS7273RR)
            {
                switch (MessageBox.Show(this, Properties.Resources.AddBS7273Rule, Properties.Resources.BS7273Rule, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        preset = new RepeaterType.InputType(RepeaterType.InputType.ExtendedInputTypeIds.FireFaultDisablement);
                        presetName = Properties.Resources.BS7273Rule;
                        break;

                    case DialogResult.No:
                        break;

                    default:
                        return;
                }
            }

            using (DlgRepeaterRule dlg = new DlgRepeaterRule(rt, new FireRepeaterRule(), mSources, preset, presetName))
            {
                if (dlg.ShowDialog(this) == DialogResult.Cancel)
                    return;

                // The new rule is appended to the selected channel only.
                channel.Rules.Add(dlg.Settings);

                xFillRules(new FireRepeaterRule[] { dlg.Settings });
                xDoDisables();
            }
        }

        // btAddAll_Click
        private void btAddAll_Click(object sender, EventArgs e)
        {
            RepeaterType rt = cboType.SelectedItem as RepeaterType;
            if (rt == null)
                return;

            FireRepeaterChannel channel = null;
            if (tvMain.SelectedNode != null)
                channel = tvMain.SelectedNode.Tag as FireRepeaterChannel;
            if (channel == null)
                return;
            
            xCreateSourcesIfReq();
            
            using (DlgRepeaterRule dlg = new DlgRepeaterRule(rt, new FireRepeaterRule(), mSources, null, null))
            {
                if (dlg.ShowDialog(this) == DialogResult.Cancel)
                    return;

                // The selected channel gets dlg.Settings itself and every other channel its own
                // clone, so each channel holds a distinct rule object, and the reference kept in
                // the selected channel lets xFillRules highlight it.
                foreach (var c in RepeaterSettings.Channels)
                    if ((object)c == (object)channel)
                        c.Rules.Add(dlg.Settings);
                    else
                        c.Rules.Add(dlg.Settings.Clone() as FireRepeaterRule);

                xFillRules(new FireRepeaterRule[] { dlg.Settings });
                xDoDisables();
            }
        }

        // cmdAllZones_Click
        private void cmdAllZones_Click(object sender, EventArgs e)
        {
            RepeaterType rt = cboType.SelectedItem as RepeaterType;
            if (rt == null)
                return;

            xCreateSourcesIfReq();

            // Highest zone number among the sources; example: zones numbered up to 12 against a
            // type with MaxOutputs 8 gives 12 > 8, so the warning shows and nothing is added.
            int maxZ = 0;
            foreach (var z in mSources.Zones)
                maxZ = Math.Max(z.ZoneNumber, maxZ);

            if (maxZ > rt.MaxOutputs)
            {
                MessageBox.Show(this, Properties.Resources.MoreZonesThanOutputs, Properties.Resources.GeneralError,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            bool added = false;

            // Each channel is matched to the zone of the same number on every panel that has one,
            // giving one rule per such panel.
            foreach (var channel in RepeaterSettings.Channels)
                foreach (var panel in SiteSettings.EnumerateFirePanels(true))
                    if (panel.FindZone(channel.Number) != null)
                    {
                        var rule = new FireRepeaterRule();
                        rule.InputType = 1;
                        rule.Panel = panel.Address;
                        rule.Zone = channel.Number;

                        // A rule equal to one already on the channel is skipped, so running this
                        // twice adds nothing new.
                        bool found = false;
                        foreach (var rule_ in channel.Rules)
                            if (rule_.Equals(rule))
                            {
                                found = true;
                                break;
                            }

                        if (!found)
                        {
                            channel.Rules.Add(rule);
                            added = true;
                        }
                    }

            // Lists and buttons refresh only if at least one rule was added.
            if (added)
            {
                xFillRules(null);
                xDoDisables();
            }
        }

        // tvMain_AfterSelect
        private void tvMain_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (mIgnore)
                return;

            FireRepeaterChannel channel = null;
            if (tvMain.SelectedNode != null)
                channel = tvMain.SelectedNode.Tag as FireRepeaterChannel;

            // Radios follow the stored Logic; a value other than 0 or 1 leaves both unchecked.
            if (channel != null)
            {
                radAND.Checked = (channel.Logic == 1);
                radOR.Checked = (channel.Logic == 0);
            }

            xFillRules(null);
            xDoDisables();
        }

        // radLogic_Changed
        // note:  radOR doesn't do anything
        private void radLogic_Changed(object sender, EventArgs e)
        {
            if (mIgnore)
                return;

            // The current selection is captured first so it can be restored after the list is
            // rebuilt.
            var sel = new System.Collections.Generic.List<FireRepeaterRule>();
            foreach (ListViewItem item in lstRules.SelectedItems)
                sel.Add((FireRepeaterRule)item.Tag);

            FireRepeaterChannel channel = null;
            if (tvMain.SelectedNode != null)
                channel = tvMain.SelectedNode.Tag as FireRepeaterChannel;

            if (channel != null)
            {
                // Whichever radio ends up checked sets Logic: 1 for AND, 0 for OR.
                if (radAND.Checked)
                    channel.Logic = 1;
                if (radOR.Checked)
                    channel.Logic = 0;
            }

            xFillRules(sel.ToArray());
            xDoDisables();
        }

        // lstRules_SelectedIndexChanged
        private void lstRules_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection only changes which buttons are enabled.
            xDoDisables();
        }

        // btnOK_Click
        private void btnOK_Click(object sender, EventArgs e)
        {
            RepeaterType rt = cboType.SelectedItem as RepeaterType;
            if (rt == null)
                return;

            // A channel's load is the sum of raw inputs its rules expand to, not its rule count;
            // example: three rules each expanding to two raw inputs give 6, which fails when
            // MaxRulesPerRelay is 5.
            foreach (var channel in RepeaterSettings.Channels)
            {
                int adj = 0;

                foreach (var rule in channel.Rules)
                {
                    var it = RepeaterType.InputType.sCreateFromTypeIdOnly(rule.InputType);

                    adj += it.GenerateRawInputs().Length;
                }

                // The first channel over the limit shows a warning with its number and load, and
                // the dialog stays open.
                if (adj > rt.MaxRulesPerRelay)
                {
                    MessageBox.Show(this, string.Format(Properties.Resources.TooManyRules, channel.Number, adj), Properties.Resources.GeneralError,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        // lstRules_DoubleClick
        private void lstRules_DoubleClick(object sender, EventArgs e)
        {
            // Double-click edits only when Edit is enabled, so it follows the same rules as the
            // button.
            if (this.cmdEdit.Enabled)
                cmdEdit_Click(sender, e);
        }

        // lstRules_KeyUp
        private void lstRules_KeyUp(object sender, KeyEventArgs e)
        {
            // The Delete key takes the same path as the button and is marked handled.
            if (e.KeyCode == Keys.Delete && cmdDelete.Enabled)
            {
                cmdDelete_Click(sender, e);
                e.Handled = true;
            }
        }

    }
}
