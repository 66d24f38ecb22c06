/*
 * Connects .NET delegates to a COM object's outgoing event interface through the standard
 * connection-point protocol. The constructor stores the wrapped object as an
 * IConnectionPointContainer. The first subscription calls Init, which looks up one connection
 * point by a fixed interface GUID and creates the helper list. Each add_X call then creates a new
 * _NorvaNoEvents_SinkHelper, advises it on that connection point, and keeps the returned cookie,
 * and the matching remove_X call or Dispose unadvises by that cookie. All of this shared state is
 * read and changed only while holding the monitor on the provider instance, and the connection
 * point is released once the last helper is gone.
 */
namespace NorvaNo {
    using System;
    using System.Threading;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;
    using IComConnectionPoint = System.Runtime.InteropServices.ComTypes.IConnectionPoint;


    /// <summary>
    /// Holds one lazily opened connection point and a list of sink helpers, one per subscribed
    /// delegate, for every event type the _NorvaNoEvents_Event contract declares. The same
    /// connection point serves all event kinds; which event a helper serves depends only on which
    /// delegate field was set on it.
    /// </summary>
    internal sealed class _NorvaNoEvents_EventProvider : _NorvaNoEvents_Event, IDisposable {
        
        /// <summary>
        /// The wrapped object, stored as-is by the constructor and never released here. Init
        /// queries it each time the connection point has to be reopened, so it must stay usable for
        /// the provider's whole life.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Every live sink helper, in the order it was added. This is null before the first
        /// subscription and again after the last removal or Dispose, and it changes between null
        /// and non-null together with m_ConnectionPoint. Remove methods rely on that pairing by
        /// testing only this field.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// The connection point shared by every subscription. Null means not yet opened or already
        /// released, and add methods use that as their signal to call Init first.
        /// </summary>
        private IComConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Opens the connection point for the event interface and resets the helper list. It is
        /// only called from add methods, under the lock, when m_ConnectionPoint is null. At that
        /// point the list is also null, so replacing it loses nothing.
        /// </summary>
        private void Init() {
            IComConnectionPoint pComConnectionPoint = null;
            // Interface identifier of the event source interface, built with the Guid(byte[])
            // constructor, which reads these 16 bytes in that type's documented field order. The
            // value must match the interface the COM object's connection point is registered
            // under, or the lookup fails.
            Guid CONNECTION_ID = new Guid(new byte[] {
                        135,
                        251,
                        74,
                        78,
                        13,
                        204,
                        210,
                        17,
                        173,
                        49,
                        0,
                        160,
                        201,
                        37,
                        19,
                        132});
            // A failed lookup surfaces as an exception before either field is assigned. Both
            // fields stay null, so a later add call retries Init from the start.
            m_ConnectionPointContainer.FindConnectionPoint(ref CONNECTION_ID, out pComConnectionPoint);
            m_ConnectionPoint = ((IComConnectionPoint)(pComConnectionPoint));
            // The list is created only after the connection point was found. A failure above
            // therefore cannot leave a non-null list beside a null connection point.
            m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Subscribes prm to SubObjectPicked by advising a fresh sink helper. The delegate is
        /// stored only in that helper's m_SubObjectPickedDelegate field. Adding the same delegate
        /// twice produces two helpers with two cookies, so it needs two matching removals.
        /// </summary>
        public void add_SubObjectPicked(_NorvaNoEvents_SubObjectPickedEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            // lockTaken starts false and is set by Monitor.Enter only once the lock is actually
            // held. The finally block can then exit the monitor without ever releasing a lock this
            // thread does not own.
            bool lockTaken = false;
            try {
                // Takes the monitor on this instance, the same lock every add, remove and Dispose
                // method uses. A subscription and an unsubscription therefore never interleave on
                // the list or the connection point.
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Lazy open. It runs on the very first subscription and again on the first one
                // after the list was emptied or Dispose ran.
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                // Each subscription gets its own helper object, so each has its own advise cookie
                // and can be unadvised alone without touching the others.
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // Advise registers the helper with the COM source and returns a cookie identifying
                // this one connection. If it throws, the helper is never added to the list, and
                // the lock is still released in finally.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                // The cookie is the only handle Unadvise accepts later. Losing it would leave the
                // COM source holding this sink with no way to detach it.
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_SubObjectPickedDelegate = prm;
                // The list is appended only after a successful Advise, so every entry in it
                // corresponds to a live connection that Dispose and remove will unadvise.
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                // Releases the monitor only if Enter actually acquired it. This keeps the exit
                // balanced even if Enter itself failed.
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from SubObjectPicked. It scans the helpers in insertion order, detaches
        /// the first one whose m_SubObjectPickedDelegate equals prm, and does nothing if none
        /// matches or there are no subscriptions at all.
        /// </summary>
        public void remove_SubObjectPicked(_NorvaNoEvents_SubObjectPickedEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Null here means nothing is subscribed, whether never or no longer, so there is
                // nothing to unadvise and the method returns quietly.
                if ((m_aEventSinkHelpers != null)) {
                    // Cnt is the count before any removal. The loop bound and the last-helper test
                    // below both use this starting value.
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        // Helpers created for other events leave this field null, so the null test
                        // skips them. Delegate.Equals compares target and method, so a new
                        // delegate instance for the same method on the same object still matches.
                        if (((SinkHelper.m_SubObjectPickedDelegate != null) 
                                    && SinkHelper.m_SubObjectPickedDelegate.Equals(prm))) {
                            // RemoveAt shifts later entries down by one. That is harmless because
                            // the loop ends right after this match.
                            m_aEventSinkHelpers.RemoveAt(I);
                            // Detaches only this helper's connection. The other helpers keep
                            // receiving events through the same connection point.
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // With Cnt equal to 1, the helper just removed was the only one, and
                            // the list is now empty. Example: one ObjectMove and one
                            // SubObjectPicked subscription give Cnt 2, so removing either keeps
                            // the connection point open. Removing the remaining one then sees Cnt
                            // 1 and releases it.
                            if ((Cnt == 1)) {
                                // Drops the runtime callable wrapper's reference to the connection
                                // point, so the COM side is let go now rather than whenever
                                // garbage collection runs.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // Resetting both fields returns the provider to its
                                // never-subscribed state, so the next add call reopens everything
                                // through Init.
                                m_aEventSinkHelpers = null;
                            }
                            // Stops after the first match, so one remove undoes exactly one add.
                            // Example: the same delegate added twice sits at indexes 0 and 2, and
                            // a single remove detaches only index 0.
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to Click using the same open-advise-record sequence as the other add
        /// methods. The delegate lands in m_ClickDelegate, and remove_Click uses that field to find
        /// this helper again.
        /// </summary>
        public void add_Click(_NorvaNoEvents_ClickEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Any add method may be the one that opens the connection point. A Click
                // subscription made first does the Init that later subscriptions of other kinds
                // reuse.
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // The helper is advised before its delegate field is set. Both steps happen under
                // the lock, so no remove call can see the helper half set up.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_ClickDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from Click by matching m_ClickDelegate. A delegate that was subscribed
        /// to a different event but never to Click is not found here, even if it is equal to one
        /// stored elsewhere.
        /// </summary>
        public void remove_Click(_NorvaNoEvents_ClickEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    // Taking the count once is safe here because nothing else can change the list
                    // while the monitor is held.
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_ClickDelegate != null) 
                                    && SinkHelper.m_ClickDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Releasing only when the last helper goes keeps one COM connection
                            // point shared by all events for as long as any subscription of any
                            // kind exists.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to AnimationDone. The helper carries the delegate in
        /// m_AnimationDoneDelegate and is advised on the shared connection point opened by Init.
        /// </summary>
        public void add_AnimationDone(_NorvaNoEvents_AnimationDoneEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // One connection point serves all events, so this Advise adds another sink to the
                // same source that Click or ObjectLoaded helpers may already be advised on.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_AnimationDoneDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from AnimationDone. If prm was never added, the scan finds no match and
        /// the list and connection point are left untouched.
        /// </summary>
        public void remove_AnimationDone(_NorvaNoEvents_AnimationDoneEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_AnimationDoneDelegate != null) 
                                    && SinkHelper.m_AnimationDoneDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            // The cookie used is the one stored when this particular helper was
                            // advised, not one belonging to another subscription of the same
                            // delegate.
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to AnimationStarted, storing it in m_AnimationStartedDelegate on a newly
        /// advised helper.
        /// </summary>
        public void add_AnimationStarted(_NorvaNoEvents_AnimationStartedEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // The out cookie overwrites the zero placed in dwCookie just before. The stored
                // value is always the one Advise returned.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_AnimationStartedDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from AnimationStarted, detaching the earliest matching helper and
        /// closing the connection point if that helper was the last one in the list.
        /// </summary>
        public void remove_AnimationStarted(_NorvaNoEvents_AnimationStartedEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_AnimationStartedDelegate != null) 
                                    && SinkHelper.m_AnimationStartedDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Example: after AnimationStarted and AnimationDone are each
                            // subscribed once and AnimationDone is removed, Cnt here is 1.
                            // Removing AnimationStarted then releases the connection point and
                            // nulls both fields.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to ObjectLoaded, following the same steps as the other add methods with
        /// m_ObjectLoadedDelegate as the field that is set.
        /// </summary>
        public void add_ObjectLoaded(_NorvaNoEvents_ObjectLoadedEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // The null test and Init run under the lock. Two threads subscribing at once
                // cannot both open the connection point, or one overwrite the other's list.
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_ObjectLoadedDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from ObjectLoaded by comparing it against each helper's
        /// m_ObjectLoadedDelegate in insertion order.
        /// </summary>
        public void remove_ObjectLoaded(_NorvaNoEvents_ObjectLoadedEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_ObjectLoadedDelegate != null) 
                                    && SinkHelper.m_ObjectLoadedDelegate.Equals(prm))) {
                            // The helper leaves the list before Unadvise runs. If Unadvise throws,
                            // the list no longer holds it, and the lock is still released by
                            // finally.
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to ThumbnailDone by advising a new helper whose m_ThumbnailDoneDelegate
        /// is prm.
        /// </summary>
        public void add_ThumbnailDone(_NorvaNoEvents_ThumbnailDoneEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_ThumbnailDoneDelegate = prm;
                // The list keeps the helper reachable from managed code. Remove and Dispose find
                // its cookie through this list.
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from ThumbnailDone. It stops at the first matching helper, so earlier
        /// duplicates are removed before later ones.
        /// </summary>
        public void remove_ThumbnailDone(_NorvaNoEvents_ThumbnailDoneEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_ThumbnailDoneDelegate != null) 
                                    && SinkHelper.m_ThumbnailDoneDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Cnt still holds the count from before RemoveAt, so a value of 1 here
                            // means zero helpers remain.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to TextureChanged, storing it in m_TextureChangedDelegate on a helper
        /// advised on the shared connection point.
        /// </summary>
        public void add_TextureChanged(_NorvaNoEvents_TextureChangedEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // If the connection point was opened by an earlier subscription of another kind,
                // this call reuses it without querying the container again.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_TextureChangedDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from TextureChanged, leaving every helper that serves a different event
        /// in place.
        /// </summary>
        public void remove_TextureChanged(_NorvaNoEvents_TextureChangedEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_TextureChangedDelegate != null) 
                                    && SinkHelper.m_TextureChangedDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Only this test ever closes the connection point outside Dispose. A
                            // list that still holds helpers for other events keeps it open.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to MaterialChanged by creating a helper, advising it, and recording the
        /// cookie and m_MaterialChangedDelegate before adding it to the list.
        /// </summary>
        public void add_MaterialChanged(_NorvaNoEvents_MaterialChangedEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // A failure here leaves the connection point open, even if Init just ran for this
                // call, with an empty list. The next add reuses it because m_ConnectionPoint is
                // not null.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_MaterialChangedDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from MaterialChanged. When no helpers exist, the null list means the
        /// whole body is skipped.
        /// </summary>
        public void remove_MaterialChanged(_NorvaNoEvents_MaterialChangedEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_MaterialChangedDelegate != null) 
                                    && SinkHelper.m_MaterialChangedDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            // Ends the connection for this cookie only. The COM source stops
                            // calling this helper, while the others stay advised.
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to ObjectMove. Like the other add methods it holds the instance monitor
        /// for the whole open-advise-record sequence.
        /// </summary>
        public void add_ObjectMove(_NorvaNoEvents_ObjectMoveEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_ObjectMoveDelegate = prm;
                // Appending keeps insertion order, which decides which duplicate a later
                // remove_ObjectMove detaches first.
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from ObjectMove by matching m_ObjectMoveDelegate, detaching and
        /// possibly closing the connection point as the other remove methods do.
        /// </summary>
        public void remove_ObjectMove(_NorvaNoEvents_ObjectMoveEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_ObjectMoveDelegate != null) 
                                    && SinkHelper.m_ObjectMoveDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Example: a single ObjectMove subscription gives Cnt 1, so removing
                            // it both unadvises that cookie and releases the connection point in
                            // the same call.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to ObjectMoving through a new helper whose m_ObjectMovingDelegate holds
        /// prm.
        /// </summary>
        public void add_ObjectMoving(_NorvaNoEvents_ObjectMovingEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // The sink object passed to Advise is the helper itself, so the COM source
                // delivers event calls to that object.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_ObjectMovingDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from ObjectMoving. A helper for ObjectMove holding an equal delegate is
        /// not matched, because only the ObjectMoving field is compared.
        /// </summary>
        public void remove_ObjectMoving(_NorvaNoEvents_ObjectMovingEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_ObjectMovingDelegate != null) 
                                    && SinkHelper.m_ObjectMovingDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // After this branch, a later remove call of any kind sees a null list
                            // and returns without doing anything.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to MouseReleased by advising a new helper and recording its cookie and
        /// m_MouseReleasedDelegate.
        /// </summary>
        public void add_MouseReleased(_NorvaNoEvents_MouseReleasedEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // Each call to this method advises a separate sink, so the COM source calls one
                // sink per subscription when it raises its events.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_MouseReleasedDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from MouseReleased, removing at most one helper per call.
        /// </summary>
        public void remove_MouseReleased(_NorvaNoEvents_MouseReleasedEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_MouseReleasedDelegate != null) 
                                    && SinkHelper.m_MouseReleasedDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            // The stored cookie identifies which of the advised sinks to detach
                            // from the shared connection point.
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to ClickWithKeys, kept apart from Click subscriptions by using the
        /// m_ClickWithKeysDelegate field.
        /// </summary>
        public void add_ClickWithKeys(_NorvaNoEvents_ClickWithKeysEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // As in every add method, Advise runs while the lock is held, so a concurrent
                // Dispose cannot release the connection point between Init and this call.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_ClickWithKeysDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from ClickWithKeys. Removing a Click handler never affects this list
        /// entry, since matching is by field.
        /// </summary>
        public void remove_ClickWithKeys(_NorvaNoEvents_ClickWithKeysEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_ClickWithKeysDelegate != null) 
                                    && SinkHelper.m_ClickWithKeysDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Example: three ClickWithKeys helpers give Cnt 3 on the first removal
                            // and 2 on the second, so only the third removal, with Cnt 1, releases
                            // the connection point.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to MouseDown by advising a new helper with m_MouseDownDelegate set to
        /// prm.
        /// </summary>
        public void add_MouseDown(_NorvaNoEvents_MouseDownEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // The connection point is reopened here if every earlier subscription has been
                // removed or Dispose has run. The stored container is queried again.
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_MouseDownDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from MouseDown using the same first-match scan as the other remove
        /// methods.
        /// </summary>
        public void remove_MouseDown(_NorvaNoEvents_MouseDownEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_MouseDownDelegate != null) 
                                    && SinkHelper.m_MouseDownDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Releasing the connection point here does not touch
                            // m_ConnectionPointContainer, which Init needs if anything subscribes
                            // again.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to ChunkDataAvailable, storing it in m_ChunkDataAvailableDelegate on a
        /// newly advised helper.
        /// </summary>
        public void add_ChunkDataAvailable(_NorvaNoEvents_ChunkDataAvailableEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_ChunkDataAvailableDelegate = prm;
                // The helper joins the same list as helpers of every other event. Dispose walks
                // them all together regardless of event kind.
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from ChunkDataAvailable. A prm that was never subscribed leaves
        /// everything unchanged.
        /// </summary>
        public void remove_ChunkDataAvailable(_NorvaNoEvents_ChunkDataAvailableEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_ChunkDataAvailableDelegate != null) 
                                    && SinkHelper.m_ChunkDataAvailableDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Because Cnt was read before RemoveAt, this test is true exactly when
                            // the removed helper was the list's only entry.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to FileDropped by advising a new helper whose m_FileDroppedDelegate is
        /// prm.
        /// </summary>
        public void add_FileDropped(_NorvaNoEvents_FileDroppedEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // Any earlier subscription of any event kind means this Advise goes to the already
                // open shared connection point.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_FileDroppedDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from FileDropped, detaching the earliest helper whose FileDropped
        /// delegate equals prm.
        /// </summary>
        public void remove_FileDropped(_NorvaNoEvents_FileDroppedEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_FileDroppedDelegate != null) 
                                    && SinkHelper.m_FileDroppedDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Example: a FileDropped handler added twice gives Cnt 2 on the first
                            // remove, which keeps the connection point. The second remove sees Cnt
                            // 1 and releases it.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to PointPicked through a new helper with m_PointPickedDelegate set.
        /// </summary>
        public void add_PointPicked(_NorvaNoEvents_PointPickedEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                // The delegate is assigned after the cookie. Both assignments finish before the
                // lock is released and before the helper becomes visible in the list.
                SinkHelper.m_PointPickedDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from PointPicked. Only helpers whose PointPicked field is non-null and
        /// equal to prm are candidates.
        /// </summary>
        public void remove_PointPicked(_NorvaNoEvents_PointPickedEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_PointPickedDelegate != null) 
                                    && SinkHelper.m_PointPickedDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Releasing here, rather than keeping an empty connection point, means
                            // an idle provider holds no connection point at all.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to MeasureDone by advising a new helper and storing its cookie and
        /// m_MeasureDoneDelegate.
        /// </summary>
        public void add_MeasureDone(_NorvaNoEvents_MeasureDoneEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                // A second subscription of the same delegate gets a different cookie here, which
                // is what lets each subscription be unadvised on its own.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_MeasureDoneDelegate = prm;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from MeasureDone, detaching one matching helper and closing the
        /// connection point if none remain.
        /// </summary>
        public void remove_MeasureDone(_NorvaNoEvents_MeasureDoneEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_MeasureDoneDelegate != null) 
                                    && SinkHelper.m_MeasureDoneDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Cnt equal to 1 combined with a match means the list now holds zero
                            // helpers, so nothing else still needs the connection point.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Subscribes prm to ObjectSnaps via a new helper with m_ObjectSnapsDelegate set to prm,
        /// advised on the shared connection point.
        /// </summary>
        public void add_ObjectSnaps(_NorvaNoEvents_ObjectSnapsEventHandler prm) {
            _NorvaNoEvents_SinkHelper SinkHelper;
            int dwCookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                SinkHelper = new _NorvaNoEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_ObjectSnapsDelegate = prm;
                // Once listed, this helper stays advised until remove_ObjectSnaps matches it or
                // Dispose unadvises every listed helper.
                m_aEventSinkHelpers.Add(SinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes prm from ObjectSnaps, matching by Delegate.Equals on m_ObjectSnapsDelegate
        /// and stopping at the first hit.
        /// </summary>
        public void remove_ObjectSnaps(_NorvaNoEvents_ObjectSnapsEventHandler prm) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        if (((SinkHelper.m_ObjectSnapsDelegate != null) 
                                    && SinkHelper.m_ObjectSnapsDelegate.Equals(prm))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // This is the last of the remove methods, and each one resets the same
                            // shared pair of fields when it removes the final helper.
                            if ((Cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Stores the object whose events are wanted, cast to IConnectionPointContainer. The cast
        /// throws if the object does not support that interface. A null argument is stored as null,
        /// and the first add call then fails inside Init.
        /// </summary>
        public _NorvaNoEvents_EventProvider(object objToWrap) {
            m_ConnectionPointContainer = ((IConnectionPointContainer)(objToWrap));
        }

        /// <summary>
        /// Ends every subscription at once and releases the connection point. Calling it again, or
        /// before any subscription, finds m_ConnectionPoint null and changes nothing. A later add
        /// call still works, because Init reopens the connection point from the kept container.
        /// </summary>
        public void Dispose() {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Ends every remaining connection and releases the connection point, leaving the
                // provider in its uninitialised state.
                if ((m_ConnectionPoint != null)) {
                    // The list is non-null here because it is set and cleared together with
                    // m_ConnectionPoint, which was just tested.
                    int Cnt = m_aEventSinkHelpers.Count;
                    int I;
                    _NorvaNoEvents_SinkHelper SinkHelper;
                    for (I = 0; (I < Cnt); I = (I + 1)) {
                        SinkHelper = ((_NorvaNoEvents_SinkHelper)m_aEventSinkHelpers[I]);
                        // Every helper is unadvised by its own cookie, whatever event it serves.
                        // The list entries are not removed one by one, because the whole list is
                        // dropped below.
                        m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                    }
                    // The reference is released only after every cookie has been unadvised through
                    // it.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Runs after the lock has been released, and on every call, including when there was
            // nothing to tear down.
            GC.SuppressFinalize(this);
        }
    }
}
