/*
 * Drives a wizard as a linear list of nodes, where each node pairs a wizard model with a skipped
 * flag, and tracks the current node and the node behind it. Subclasses supply the pages through
 * the abstract hooks: xNext makes the model for the next step, xNextToExistingIsOK decides whether
 * a node already ahead may be reused, and xGetView builds the view for the current node. Start, or
 * CreateView, which calls it, must run before navigation. Until then CurrentNode is null and
 * MoveNext, Skip, MoveBack, Finish and Cancel return without effect. The node list can be saved
 * with SavePack and restored by LoadPack followed by Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorletor.Utils.Wizards
{
    public abstract partial class LinearScript : XML.ViewModel, IWizardScript
    {
        #region Private Fields

        private IWizardView            mCurrentView;
        private IWizardModel           mCurrentSettings;
        private bool                   mIsFinished;
        private bool                   mCanMoveBack;
        private bool                   mIsCancelled;
        private Node                   mCurrentNode;
        private Node                   mBackNode;
        /// <summary>
        /// Visit history in order, with index 0 as the first page; CurrentNode and BackNode refer
        /// to entries of this list.
        /// </summary>
        private readonly List<Node>    mNodes                  = new List<Node>();
        /// <summary>
        /// Saved state set by LoadPack; it is never cleared, so every call to Start rebuilds the
        /// list from it.
        /// </summary>
        private XML.PackedSettingCollection mPacked;

        #endregion Private Fields

        #region Protected Methods

        protected LinearScript() { }

        /// <summary>
        /// Hooks for subclasses: xGetView builds the view for the current node and xNext returns
        /// the model for a new step, with null meaning there is no further step.
        /// xNextToExistingIsOK says whether the node already ahead can be kept, xRemoving is told
        /// of each model before its node is dropped, and xNodesLoaded receives the nodes restored
        /// by Start.
        /// </summary>
        protected abstract IWizardView  xGetView();
        protected abstract IWizardModel xNext();
        protected abstract bool         xNextToExistingIsOK(IWizardModel next);
        protected abstract void         xRemoving(IWizardModel item);
        protected abstract void         xNodesLoaded(Node[] nodes);

        #endregion Protected Methods

        #region Public Properties

        public bool                   CanMoveBack
        {
            get
            {
                return mCanMoveBack;
            }

            // Only the BackNode setter assigns this, so it is true exactly when a back node
            // exists.
            private set
            {
                if (value == mCanMoveBack)
                {
                    return;
                }

                mCanMoveBack = value;
                xPropertyChanged("CanMoveBack");
            }
        }

        public bool                   IsCancelled
        {
            get
            {
                return mIsCancelled;
            }

            // Unlike IsFinished this setter is public; Cancel sets both flags.
            set
            {
                if (value == mIsCancelled)
                {
                    return;
                }

                mIsCancelled = value;
                xPropertyChanged("IsCancelled");
            }
        }

        public bool                   IsFinished
        {
            get
            {
                return mIsFinished;
            }

            private set
            {
                if (value == mIsFinished)
                {
                    return;
                }

                mIsFinished = value;
                xPropertyChanged("IsFinished");
            }
        }

        public Node                   CurrentNode
        {
            get
            {
                return mCurrentNode;
            }

            private set
            {
                if (ReferenceEquals(value, mCurrentNode))
                {
                    return;
                }

                mCurrentNode = value;
                xPropertyChanged("CurrentNode");

                // Changing the node drops the view, and the CurrentView setter disposes the old
                // one, so CreateView builds a fresh view for the new node. CurrentSettings follows
                // the node's model and becomes null when there is no node.
                CurrentView     = null;
                CurrentSettings = mCurrentNode?.Model;
            }
        }
        public Node                   BackNode
        {
            get
            {
                return mBackNode;
            }

            private set
            {
                if (ReferenceEquals(value, mBackNode))
                {
                    return;
                }

                mBackNode = value;
                xPropertyChanged("BackNode");

                CanMoveBack = mBackNode != null;
            }
        }

        public IWizardView            CurrentView
        {
            get { return mCurrentView; }
            private set
            {
                if (ReferenceEquals(value, mCurrentView))
                {
                    return;
                }

                // The script owns its views: the previous one is disposed before it is replaced,
                // even when the replacement is null, so a caller must not keep using a view after
                // navigation.
                mCurrentView?.Dispose();

                mCurrentView = value;
                xPropertyChanged("CurrentView");
            }
        }
        public IWizardModel           CurrentSettings
        {
            get { return mCurrentSettings; }
            private set
            {
                if (ReferenceEquals(value, mCurrentSettings))
                {
                    return;
                }

                mCurrentSettings = value;
                xPropertyChanged("CurrentSettings");
            }
        }

        public IEnumerable<Node>      CompletedNodes
        {
            // Evaluated lazily over the live list, so each enumeration reflects the nodes at that
            // moment.
            get { return mNodes.Where(r => !r.Skipped); }
        }

        public IEnumerable<Node>      AllNodes
        {
            get { return mNodes; }
        }

        public bool                   IsStarted
        {
            get { return CurrentNode != null; }
        }

        public virtual bool           EnableSaving
        {
            get { return false; }
        }

        #endregion Public Properties

        #region Public Methods

        public virtual void              Start()
        {
            // Clearing the current node first also disposes any open view.
            CurrentNode = null;
            BackNode    = null;
            mNodes.Clear();

            if (mPacked != null)
            {
                try
                {
                    // If xUnpack throws, the exception is swallowed before anything is added, and
                    // the fallback below creates a single fresh first node.
                    mNodes.AddRange(xUnpack(mPacked));
                    if (mNodes.Count > 0) { xNodesLoaded(mNodes.ToArray()); }
                }
                catch { }
            }

            if (mNodes.Count == 0)
            {
                mNodes.Add(new Node(xNext()));
            }

            // The wizard always resumes at the first node, even when a saved list was restored,
            // and BackNode stays null.
            CurrentNode = mNodes[0];
        }
        public virtual void              MoveBack()
        {
            if (CurrentNode == null) { return; }

            int idx = mNodes.IndexOf(CurrentNode);
            if (idx == 0) { return; }
            
            // Example: from index 3 the wizard moves to node 2 and node 1 becomes the back node;
            // from index 1 it moves to node 0 with no back node. Nodes ahead are kept, so a later
            // MoveNext can reuse them.
            CurrentNode = mNodes[idx - 1];
            BackNode    = idx == 0 ? null : (idx == 1 ? null : mNodes[idx - 2]);
        }
        public virtual void              MoveNext()
        {
            if (CurrentNode == null) { return; }

            // A node that was skipped and is now completed invalidates the path after it, so the
            // nodes ahead are dropped. If the node was already completed they are kept and
            // xMoveForward may reuse them.
            var prevSkip         = CurrentNode.Skipped;
                CurrentNode.Skipped = false;

            int idx = mNodes.IndexOf(CurrentNode);
            if (idx < (mNodes.Count - 1) && prevSkip)
            {
                xRemoveNodes(idx + 1);
            }

            xMoveForward();
        }
        public virtual void              Skip()
        {
            if (CurrentNode == null) { return; }

            // Mirror of MoveNext: turning a completed node into a skipped one drops the nodes
            // ahead, while skipping a node that is already skipped keeps them.
            var prevSkip        = CurrentNode.Skipped;
                CurrentNode.Skipped = true;

            int idx = mNodes.IndexOf(CurrentNode);
            if (idx < (mNodes.Count - 1) && !prevSkip)
            {
                xRemoveNodes(idx + 1);
            }

            xMoveForward();
        }
        public virtual void              Finish()
        {
            if (CurrentNode == null) { return; }

            // Only raises the flag; the node list and the view are left as they are.
            IsFinished = true;
        }
        public virtual void              Cancel()
        {
            if (CurrentNode == null) { return; }

            IsFinished  = true;
            IsCancelled = true;
        }

        public virtual void              Reset()
        {
            CurrentNode?.Model.Reset();
        }
        public virtual void              ResetAll()
        {
            foreach (var r in mNodes)
            {
                r.Model.Reset();
            }

            // After every model is reset, the history collapses to one new first node taken from
            // xNext. With an empty list nothing is rebuilt.
            if (mNodes.Count > 0)
            {
                CurrentNode = null;
                BackNode    = null;
                mNodes.Clear();
                mNodes.Add(new Node(xNext()));
                CurrentNode = mNodes[0];
            }
        }

        public virtual IWizardView       CreateView()
        {
            if (!IsStarted) { Start(); }
            // The view is cached until the current node changes, which sets CurrentView back to
            // null.
            return CurrentView ?? (CurrentView = xGetView());
        }

        public virtual IEnumerable<T> FindModel<T>() where T : IWizardModel
        {
            // Models of skipped nodes are left out.
            return AllNodes.Where(r => r.Model is T && !r.Skipped).Select(r => (T)r.Model);
        }

        #endregion Public Methods

        #region Protected Methods

        protected void xMoveForward()
        {
            // Example: with nodes 0 to 3 and the current node at 1, node 2 is offered to
            // xNextToExistingIsOK. If it is accepted the wizard moves to it; otherwise nodes 2 and
            // 3 are removed and xNext builds a replacement.
            int id = mNodes.IndexOf(CurrentNode);

            if (id < (mNodes.Count - 1))
            {
                var cur = mNodes[id + 1];
                if (xNextToExistingIsOK(cur.Model))
                {
                    BackNode    = CurrentNode;
                    CurrentNode = cur;
                    return;
                }
                else
                {
                    xRemoveNodes(id + 1);
                }
            }

            var script = xNext();
            // When xNext has no further step, the wizard stays on the current node and BackNode is
            // unchanged.
            if (script == null) { return; }

            var newnode = new Node(script);
            mNodes.Add(newnode);

            BackNode    = CurrentNode;
            CurrentNode = newnode;
        }

        protected void xRemoveNodes(int startIndex)
        {
            // Every model being removed is announced to xRemoving before the range is cut; a
            // startIndex equal to Count removes nothing.
            for (int i = startIndex; i < mNodes.Count; ++i)
            {
                xRemoving(mNodes[i].Model);
            }

            mNodes.RemoveRange(startIndex, mNodes.Count - startIndex);
        }

        public virtual void ClearForwardNodes()
        {
            var curidx = mNodes.IndexOf(CurrentNode);
            if (curidx < (mNodes.Count - 1))
            {
                xRemoveNodes(curidx + 1);
            }
        }

        public virtual void LoadPack(XML.PackedSettingCollection settings)
        {
            // Only stores the pack and empties the wizard; nothing is unpacked until Start runs.
            mPacked = settings;
            CurrentNode = null;
            BackNode    = null;
            mNodes.Clear();
        }
        public virtual XML.PackedSettingCollection SavePack()
        {
            XML.PackedSettingCollection packed = new XML.PackedSettingCollection();

            try
            {
                // Each node writes two entries with consecutive ids, first its skipped flag as a
                // BoolSetting and then its model, and extras follow. For two nodes the ids are 0
                // to 3 and extras start at 4. xUnpack relies on this pairing.
                int id = 0;

                foreach (var r in mNodes)
                {
                    packed.Children.Add(new XML.PackedSettings(id++, new XML.BoolSetting(r.Skipped)));
                    packed.Children.Add(new XML.PackedSettings(id++, r.Model));
                }

                foreach (var r in xExtraForPacking())
                {
                    packed.Children.Add(new XML.PackedSettings(id++, r));
                }
            }
            catch
            {
                // On any failure the partial pack is discarded and an empty collection is
                // returned.
                packed.Children.Clear();
            }

            return packed;
        }

        protected Node[] xUnpack(XML.PackedSettingCollection settings)
        {
            var nodes = new List<Node>();
            var exts  = new List<IPackedExtra>();

            Node pending = null;

            // Entries are read in index order. A BoolSetting sets the flag of the pending node and
            // the next wizard model completes that node, so a flag with no model after it is
            // dropped. Types are tested in this order, so an item that is an IPackedExtra never
            // becomes a node, and any other item is ignored.
            foreach (var r in settings.GetChildrenOrdered())
            {
                var item = r.UnpackSettings();

                if (pending == null)
                {
                    pending = new Node();
                }

                var ext = item as IPackedExtra;
                if (ext != null)
                {
                    exts.Add(ext);
                    continue;
                }

                var skip = item as XML.BoolSetting;
                if (skip != null)
                {
                    pending.Skipped = skip.Value;
                    continue;
                }

                var wizard = item as IWizardModel;
                if (wizard != null)
                {
                    // Restored models are reattached to this script.
                    wizard.Script = this;
                    pending.Model = wizard;

                    nodes.Add(pending);
                    pending = null;
                }
            }

            // Extras are handed over only after all nodes have been read.
            xExtraForUnpacking(exts.ToArray());

            return nodes.ToArray();
        }

        /// <summary>
        /// By default no extras are packed; subclasses yield IPackedExtra items, which
        /// xExtraForUnpacking receives back.
        /// </summary>
        protected virtual IEnumerable<IPackedExtra> xExtraForPacking()
        {
            yield break;
        }
        protected virtual void xExtraForUnpacking(IPackedExtra[] settings)
        {
        }

        #endregion Protected Methods

        #region Public Classes

        /// <summary>
        /// One step of the wizard: its model, and whether the step was passed with Skip.
        /// </summary>
        public class Node
        {
            #region Public Properties

            public IWizardModel Model   { get; set; }
            public bool         Skipped { get; set; }

            #endregion Public Properties

            #region Public Constructors

            public Node() { }
            public Node(IWizardModel model)
            {
                Model   = model;
            }

            #endregion Public Constructors
        }

        #endregion Public Classes
    }
}
