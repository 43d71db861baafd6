/*
 * Passes work requests from one thread to another and lets the requester collect the response,
 * alongside a shared cancel code. RequestStart adds a RequestedTask to a list under a lock and
 * returns its ID. A worker claims the oldest pending task with RequestProcessNext and finishes it
 * with RequestProcessComplete, which stores the response, runs any OnComplete callback and then
 * drops the task. The requester polls IsRequestComplete or waits in TakeCompleteResponse, which
 * removes the task once it is taken. Tasks flagged IgnoreResponse remove themselves from the list
 * when they are marked complete.
 */
using Lorletor.Utils.Properties;
using Lorletor.Utils.Threads;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Lorletor.Utils
{
    // Fore thread communication
    public class ThreadCom : IThreadSafe
    {
        /// <summary>
        /// Identifies a queued task by its number alone; Equals and GetHashCode both use ID, so two
        /// instances with the same number match.
        /// </summary>
        public class RequestedTaskID : IThreadSafe
        {
            public int ID { get; private set; }

            public RequestedTaskID(int id)
            {
                ID = id;
            }

            /// <summary>
            /// A null argument returns false, so Equals also returns false for null or for a non-ID
            /// object.
            /// </summary>
            public bool IsSameID(RequestedTaskID rhs)
            {
                if (rhs == null)
                {
                    return false;
                }
                return ID == rhs.ID;
            }

            public override bool Equals(object obj)
            {
                return IsSameID(obj as RequestedTaskID);
            }

            public override int GetHashCode()
            {
                return ID.GetHashCode();
            }
        }

        public class RequestedTask : IThreadSafe
        {
            /// <summary>
            /// Written through Interlocked.Exchange so the reference is swapped atomically between
            /// threads.
            /// </summary>
            private Response mResponse;

            public ThreadCom Parent { get; private set; }
            public RequestedTaskID ID { get; private set; }

            public Request RequestData { get; private set; }

            private readonly ThreadBool mIsProcessing = new ThreadBool();
            private readonly ThreadBool mIsComplete = new ThreadBool();

            public Response ResponseData
            {
                get { return mResponse; }
                set { Interlocked.Exchange(ref mResponse, value); }
            }

            public bool IsProcessing
            {
                get { return mIsProcessing.Value; }
                private set { mIsProcessing.Value = value; }
            }

            public bool IsComplete
            {
                get { return mIsComplete.Value; }
                // Setting true while IgnoreResponse is set removes the task from its parent's
                // list; SetIgnoreResponse re-sets true on an already complete task to cause this.
                set
                {
                    mIsComplete.Value = value;
                    if (value && RequestData.IgnoreResponse)
                    {
                        Parent?.DiscardCompleted(this);
                    }
                }
            }

            public RequestedTask(ThreadCom parent, RequestedTaskID reqID, Request request)
            {
                Parent = parent;
                ID = reqID;
                RequestData = request;
            }

            public void StartProcessing()
            {
                IsProcessing = true;
                IsComplete = false;
            }

            /// <summary>
            /// Throws unless StartProcessing ran first. The response is stored before IsComplete
            /// turns true, so a waiter that sees the task complete reads the response rather than
            /// null.
            /// </summary>
            public void EndProcessing(Response response)
            {
                if (!IsProcessing)
                {
                    throw new InvalidOperationException("Not processing.");
                }

                ResponseData = response;
                IsComplete = true;
                IsProcessing = false;
            }
        }

        public class Request
        {
            private ThreadBool mIgnoreResponse = new ThreadBool();
            private ThreadValue<RequestComplete> mOnComplete = new ThreadValue<RequestComplete>();

            public bool IgnoreResponse
            {
                get { return mIgnoreResponse.Value; }
                set { mIgnoreResponse.Value = value; }
            }

            public RequestComplete OnComplete
            {
                get { return mOnComplete.Value; }
                set { mOnComplete.Value = value; }
            }
        }

        /// <summary>
        /// Result holds either the payload or, for Failed, the exception. The base constructors set
        /// IsSuccess to false, and the nested subclasses set it to true (NoResponse and Success) or
        /// false (Failed).
        /// </summary>
        public class Response
        {
            public class NoResponse : Response
            {
                public NoResponse() : base()
                {
                    IsSuccess = true;
                }
            }

            public class Failed : Response
            {
                public Failed(Exception ex) : base(ex)
                {
                    IsSuccess = false;
                }
            }

            public class Success : Response
            {
                public Success() : base()
                {
                    IsSuccess = true;
                }
                public Success(object resp) : base(resp)
                {
                    IsSuccess = true;
                }
            }

            public virtual bool IsSuccess { get; set; }

            public object Result { get; private set; }

            public Response()
            {
                Result = null;
                IsSuccess = false;
            }
            public Response(object response)
            {
                Result = response;
                IsSuccess = false;
            }

            /// <summary>
            /// On failure it rethrows a stored exception; otherwise it wraps Result's text in a new
            /// Exception, or throws InvalidOperationException when Result is null. Failed(new
            /// TimeoutException()) rethrows that TimeoutException.
            /// </summary>
            public void EnsureSuccess()
            {
                if (!IsSuccess)
                {
                    var except = Result as Exception;
                    if (except != null)
                        throw except;
                    else if (Result != null)
                        throw new Exception(Result.ToString());
                    throw new InvalidOperationException(Resources.FailedNoResponse);
                }
            }
        }

        public delegate void RequestComplete(RequestedTaskID id, Response resp);

        /// <summary>
        /// Holds the cancel reason; any nonzero value means cancelled, and Cancel(0) through Reset
        /// clears it.
        /// </summary>
        private readonly ThreadBool mIsRunning = new ThreadBool(false);
        private readonly ThreadInt mVal = new ThreadInt(0);

        private readonly ThreadInt mNextReqId = new ThreadInt();
        private readonly List<RequestedTask> mRequests = new List<RequestedTask>();

        /// <summary>
        /// Incremented by RequestStart and decremented when RequestProcessNext claims a task;
        /// removing or discarding a task leaves it unchanged.
        /// </summary>
        private readonly ThreadInt mUnprocessedRequestCount = new ThreadInt();
        public bool IsRunning { get { return mIsRunning.Value; } set { mIsRunning.Value = value; } }

        public bool IsCancelled
        {
            get { return mVal.Value != 0; }
        }

        public int CancelReason
        {
            get { return mVal.Value; }
        }

        public int UnprocessedRequestCount
        {
            get { return mUnprocessedRequestCount.Value; }
        }

        public void Cancel(int reason)
        {
            mVal.Value = reason;
        }

        public void Reset()
        {
            Cancel(0);
        }

        public RequestedTaskID RequestStart(Request request)
        {
            var id = new RequestedTaskID(mNextReqId.Increment());
            // The add and the count increment share the lock that RequestProcessNext takes, so a
            // worker never sees the task without the count.
            lock (mRequests)
            {
                mRequests.Add(new RequestedTask(this,
                    id,
                    request));
                mUnprocessedRequestCount.Increment();
            }
            return id;
        }

        /// <summary>
        /// Unknown IDs return false, including those already taken or discarded.
        /// </summary>
        public bool IsRequestProcessing(RequestedTaskID id)
        {
            lock (mRequests)
            {
                var task = mRequests.FirstOrDefault(r => r.ID.IsSameID(id));
                if (task != null)
                {
                    if (task.IsProcessing)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsRequestComplete(RequestedTaskID id)
        {
            lock (mRequests)
            {
                var task = mRequests.FirstOrDefault(r => r.ID.IsSameID(id));
                if (task != null)
                {
                    if (task.IsComplete)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A zero wait means it returns true only if the task is already complete.
        /// </summary>
        public bool TryTakeCompleteResponse(RequestedTaskID id, out Response response)
        {
            return TakeCompleteResponse(id, 0, null, out response);
        }

        /// <summary>
        /// int.MaxValue turns into a DateTime.MaxValue deadline, so this waits without a time
        /// limit.
        /// </summary>
        public Response TakeCompleteResponse(RequestedTaskID id)
        {
            return TakeCompleteResponse(id, int.MaxValue);
        }
        public Response TakeCompleteResponse(RequestedTaskID id, int blockMs)
        {
            return TakeCompleteResponse(id, blockMs, null);
        }
        /// <summary>
        /// Throws when the wait fails or the stored response is null.
        /// </summary>
        public Response TakeCompleteResponse(RequestedTaskID id, int blockMs, TaskControl blockingMode)
        {
            Response ret;
            if (!TakeCompleteResponse(id, blockMs, blockingMode, out ret) ||
                ret == null)
            {
                throw new Exception(Resources.UnableToCompleteRequest);
            }

            return ret;
        }

        /// <summary>
        /// An unknown ID returns false at once. A complete task is removed and returned under the
        /// lock; otherwise it polls every 5 ms outside the lock so the worker can finish.
        /// </summary>
        public bool TakeCompleteResponse(RequestedTaskID id, int blockMs, TaskControl blockingMode, out Response response)
        {
            RequestedTask matchingReq = null;

            lock (mRequests)
            {
                matchingReq = mRequests.FirstOrDefault(r => r.ID.IsSameID(id));
                if (matchingReq == null)
                {
                    response = null;
                    return false;
                }
                if (matchingReq.IsComplete)
                {
                    mRequests.Remove(matchingReq);
                    response = matchingReq.ResponseData;
                    return true;
                }
            }

            if (blockMs == 0)
            {
                response = null;
                return false;
            }

            // With blockMs 100, the deadline is now plus 100 ms, about twenty polls.
            var failTime = blockMs < int.MaxValue ? DateTime.UtcNow.AddMilliseconds(blockMs) : DateTime.MaxValue;

            if (blockingMode != null)
            {
                while (!matchingReq.IsComplete)
                {
                    // ShouldEnd ends the wait early. On failure the task stays in the list and can
                    // still be taken later.
                    if (blockingMode.ShouldEnd || DateTime.UtcNow > failTime)
                    {
                        response = null;
                        return false;
                    }

                    blockingMode.Sleep(5);
                }
            }
            else
            {
                while (!matchingReq.IsComplete)
                {
                    var t = DateTime.UtcNow;
                    if (t > failTime)
                    {
                        response = null;
                        return false;
                    }

                    ThreadWatchdog.sSleep(5, t);
                }
            }

            // The task is found again by reference; if an OnComplete or IgnoreResponse discard
            // removed it first, Remove does nothing and the response is still returned.
            lock (mRequests)
            {
                mRequests.Remove(matchingReq);
            }
            response = matchingReq.ResponseData;
            return true;
        }

        public void DiscardCompleted()
        {
            lock (mRequests)
            {
                // ToArray takes a snapshot, because removing items while enumerating the Where
                // query over the list would throw.
                foreach (var task in mRequests.Where(r => r.IsComplete).ToArray())
                {
                    mRequests.Remove(task);
                }
            }
        }

        public void DiscardCompleted(RequestedTask task)
        {
            lock (mRequests)
            {
                mRequests.Remove(task);
            }
        }

        /// <summary>
        /// The lookup is locked, but the flag is set outside the lock. A task that is already
        /// complete is dropped at once by re-setting IsComplete; otherwise it is dropped when
        /// EndProcessing completes it.
        /// </summary>
        public void SetIgnoreResponse(RequestedTaskID id)
        {
            RequestedTask task = null;
            lock (mRequests)
            {
                task = mRequests.FirstOrDefault(r => r.ID.IsSameID(id));
            }
            if (task != null)
            {
                if (task.RequestData != null)
                {
                    task.RequestData.IgnoreResponse = true;
                    if (task.IsComplete)
                    {
                        task.IsComplete = true; // Trigger discarding.
                    }
                }
            }
        }

        /// <summary>
        /// Add appends, so this claims the oldest task that is neither processing nor complete.
        /// Claiming it under the lock keeps two workers from taking the same task. Returns null
        /// when none is pending.
        /// </summary>
        public RequestedTask RequestProcessNext()
        {
            lock (mRequests)
            {
                var task = mRequests.FirstOrDefault(r => (!r.IsProcessing && !r.IsComplete));
                if (task != null)
                {
                    task.StartProcessing();
                    mUnprocessedRequestCount.Decrement();
                    return task;
                }
            }

            return null;
        }

        /// <summary>
        /// When OnComplete is set, the task is removed before the callback runs, so a later
        /// TakeCompleteResponse on that ID returns false; only a caller already waiting still gets
        /// the response. Exceptions from the callback are caught and go no further.
        /// </summary>
        public void RequestProcessComplete(RequestedTask req, Response response)
        {
            req.EndProcessing(response);

            var oC = req.RequestData.OnComplete;
            if (oC != null)
            {
                try
                {
                    this.DiscardCompleted(req);
                    oC(req.ID, response);
                }
                catch
                {

                }
            }
        }
    }
}
