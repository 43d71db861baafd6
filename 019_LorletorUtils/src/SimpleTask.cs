/*
 * Runs either a delegate or a TaskUnit as a ThreadedTask, passing the task control and the
 * parameter given at start. The outcome is recorded on the control: success after the work
 * returns, or failure with the exception, which is not rethrown.
 */
using System;

namespace Lorletor.Utils
{
    public class SimpleTask : ThreadedTask
    {
        public delegate void HandleTask(TaskControl ctrl, Object parameter);

        public SimpleTask(String name, HandleTask handler)
            : base(name)
        {
            this.mHandler = handler;
        }

        public SimpleTask(String name, TaskUnit unit)
            : base(name)
        {
            this.mUnit = unit;
        }

        public override void Start()
        {
            this.Start(null);
        }

        /// <summary>
        /// Stops any run in progress with reason Cancel before storing the new parameter and
        /// starting again.
        /// </summary>
        public virtual void Start(Object parameter)
        {
            this.Stop(TaskControl.STOPREASON.Cancel);

            this.mParameter = parameter;

            base.Start();
        }

        protected override void xProcess()
        {
            this.mCtrl.RecordTry(Properties.Resources.Initializing, true);

            try
            {
                // With neither a delegate nor a unit set, nothing runs but success is still
                // recorded.
                if (this.mHandler != null)
                    this.mHandler(this.mCtrl, this.mParameter);
                else if (this.mUnit != null)
                    this.mUnit.Process(this.mCtrl, this.mParameter);

                this.mCtrl.RecordResultSuccess(true);
            }
            catch (System.Exception ex)
            {
                this.mCtrl.RecordResultFailure(ex);
            }
        }

        private readonly HandleTask mHandler;
        private readonly TaskUnit mUnit;
        private Object mParameter;
    }
}
