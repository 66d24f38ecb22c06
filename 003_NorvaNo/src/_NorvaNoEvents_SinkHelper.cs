namespace NorvaNo {
    using System.Runtime.InteropServices;

    /// <summary>
    ///  This class is used to sink events for the dispatch interface called _NorvaNoEvents.
    ///  It will delegate the calls to delegate objects.
    ///  The delegate objects themselves are public so they can be set directly.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _NorvaNoEvents_SinkHelper : _NorvaNoEvents {
        
        /// <summary>
        ///  Callback delegate for SubObjectPicked
        ///  </summary>
        public _NorvaNoEvents_SubObjectPickedEventHandler m_SubObjectPickedDelegate;
        
        /// <summary>
        ///  Callback delegate for Click
        ///  </summary>
        public _NorvaNoEvents_ClickEventHandler m_ClickDelegate;
        
        /// <summary>
        ///  Callback delegate for AnimationDone
        ///  </summary>
        public _NorvaNoEvents_AnimationDoneEventHandler m_AnimationDoneDelegate;
        
        /// <summary>
        ///  Callback delegate for AnimationStarted
        ///  </summary>
        public _NorvaNoEvents_AnimationStartedEventHandler m_AnimationStartedDelegate;
        
        /// <summary>
        ///  Callback delegate for ObjectLoaded
        ///  </summary>
        public _NorvaNoEvents_ObjectLoadedEventHandler m_ObjectLoadedDelegate;
        
        /// <summary>
        ///  Callback delegate for ThumbnailDone
        ///  </summary>
        public _NorvaNoEvents_ThumbnailDoneEventHandler m_ThumbnailDoneDelegate;
        
        /// <summary>
        ///  Callback delegate for TextureChanged
        ///  </summary>
        public _NorvaNoEvents_TextureChangedEventHandler m_TextureChangedDelegate;
        
        /// <summary>
        ///  Callback delegate for MaterialChanged
        ///  </summary>
        public _NorvaNoEvents_MaterialChangedEventHandler m_MaterialChangedDelegate;
        
        /// <summary>
        ///  Callback delegate for ObjectMove
        ///  </summary>
        public _NorvaNoEvents_ObjectMoveEventHandler m_ObjectMoveDelegate;
        
        /// <summary>
        ///  Callback delegate for ObjectMoving
        ///  </summary>
        public _NorvaNoEvents_ObjectMovingEventHandler m_ObjectMovingDelegate;
        
        /// <summary>
        ///  Callback delegate for MouseReleased
        ///  </summary>
        public _NorvaNoEvents_MouseReleasedEventHandler m_MouseReleasedDelegate;
        
        /// <summary>
        ///  Callback delegate for ClickWithKeys
        ///  </summary>
        public _NorvaNoEvents_ClickWithKeysEventHandler m_ClickWithKeysDelegate;
        
        /// <summary>
        ///  Callback delegate for MouseDown
        ///  </summary>
        public _NorvaNoEvents_MouseDownEventHandler m_MouseDownDelegate;
        
        /// <summary>
        ///  Callback delegate for ChunkDataAvailable
        ///  </summary>
        public _NorvaNoEvents_ChunkDataAvailableEventHandler m_ChunkDataAvailableDelegate;
        
        /// <summary>
        ///  Callback delegate for FileDropped
        ///  </summary>
        public _NorvaNoEvents_FileDroppedEventHandler m_FileDroppedDelegate;
        
        /// <summary>
        ///  Callback delegate for PointPicked
        ///  </summary>
        public _NorvaNoEvents_PointPickedEventHandler m_PointPickedDelegate;
        
        /// <summary>
        ///  Callback delegate for MeasureDone
        ///  </summary>
        public _NorvaNoEvents_MeasureDoneEventHandler m_MeasureDoneDelegate;
        
        /// <summary>
        ///  Callback delegate for ObjectSnaps
        ///  </summary>
        public _NorvaNoEvents_ObjectSnapsEventHandler m_ObjectSnapsDelegate;
        
        /// <summary>
        ///  The cookie value obtained from UnsafeNativeMethods.IConnectionPoint.Advise
        ///  </summary>
        public int m_dwCookie;

        /// <summary>
        ///  Creates a sink with no delegates attached.
        ///  </summary>
        internal _NorvaNoEvents_SinkHelper() {
            // Zero means no live connection. The value is stored here so the same sink can later
            // be unadvised from the connection point; it stays 0 until the caller records the
            // cookie returned by Advise.
            this.m_dwCookie = 0;
            // Every delegate starts null, so each event from the component is a no-op until the
            // host assigns a handler. The fields are public and can be replaced at any time
            // without re-advising.
            this.m_SubObjectPickedDelegate = null;
            this.m_ClickDelegate = null;
            this.m_AnimationDoneDelegate = null;
            this.m_AnimationStartedDelegate = null;
            this.m_ObjectLoadedDelegate = null;
            this.m_ThumbnailDoneDelegate = null;
            this.m_TextureChangedDelegate = null;
            this.m_MaterialChangedDelegate = null;
            this.m_ObjectMoveDelegate = null;
            this.m_ObjectMovingDelegate = null;
            this.m_MouseReleasedDelegate = null;
            this.m_ClickWithKeysDelegate = null;
            this.m_MouseDownDelegate = null;
            this.m_ChunkDataAvailableDelegate = null;
            this.m_FileDroppedDelegate = null;
            this.m_PointPickedDelegate = null;
            this.m_MeasureDoneDelegate = null;
            this.m_ObjectSnapsDelegate = null;
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.SubObjectPicked
        ///  </summary>
        public void SubObjectPicked(int cmp, string id, string hitpoint, ref string normal) {
            // Each handler reads the field twice, once in the null test and once in the call. If
            // another thread clears the field in between, the call can throw
            // NullReferenceException back into the component.
            if ((this.m_SubObjectPickedDelegate != null)) {
                // normal is passed by reference, so whatever the handler writes into it flows back
                // to the component. With no handler attached the component's own value is returned
                // unchanged.
                this.m_SubObjectPickedDelegate(cmp, id, hitpoint, ref normal);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.Click
        ///  </summary>
        public void Click(ref int result) {
            if ((this.m_ClickDelegate != null)) {
                // result is by reference and goes back to the component. If no handler is set it
                // keeps the value the component passed in, so the caller's default applies.
                this.m_ClickDelegate(ref result);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.AnimationDone
        ///  </summary>
        public void AnimationDone() {
            if ((this.m_AnimationDoneDelegate != null)) {
                // An exception thrown by any handler is not caught here, so it propagates into the
                // COM call made by the component.
                this.m_AnimationDoneDelegate();
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.AnimationStarted
        ///  </summary>
        public void AnimationStarted(int frameIndex, string timeString, bool selected) {
            if ((this.m_AnimationStartedDelegate != null)) {
                this.m_AnimationStartedDelegate(frameIndex, timeString, selected);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.ObjectLoaded
        ///  </summary>
        public void ObjectLoaded() {
            if ((this.m_ObjectLoadedDelegate != null)) {
                this.m_ObjectLoadedDelegate();
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.ThumbnailDone
        ///  </summary>
        public void ThumbnailDone() {
            if ((this.m_ThumbnailDoneDelegate != null)) {
                this.m_ThumbnailDoneDelegate();
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.TextureChanged
        ///  </summary>
        public void TextureChanged(int cmp, int index, string id) {
            if ((this.m_TextureChangedDelegate != null)) {
                this.m_TextureChangedDelegate(cmp, index, id);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.MaterialChanged
        ///  </summary>
        public void MaterialChanged(int cmp, int index, string id) {
            if ((this.m_MaterialChangedDelegate != null)) {
                this.m_MaterialChangedDelegate(cmp, index, id);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.ObjectMove
        ///  </summary>
        public void ObjectMove(int o2cid, belvidexMvEvTypes mEvType, float deltaX, float deltaY, float deltaZ) {
            if ((this.m_ObjectMoveDelegate != null)) {
                // mEvType is forwarded without checks. Any value the component sends, including
                // one outside the enum's named members, reaches the handler.
                this.m_ObjectMoveDelegate(o2cid, mEvType, deltaX, deltaY, deltaZ);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.ObjectMoving
        ///  </summary>
        public void ObjectMoving(int o2cid, float dX, float dY, float dZ, float RHx, float RHy, float RHz) {
            if ((this.m_ObjectMovingDelegate != null)) {
                // Both the three delta values and the three RH values go to the handler in the
                // same order the component supplies them.
                this.m_ObjectMovingDelegate(o2cid, dX, dY, dZ, RHx, RHy, RHz);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.MouseReleased
        ///  </summary>
        public void MouseReleased(int iRes) {
            if ((this.m_MouseReleasedDelegate != null)) {
                this.m_MouseReleasedDelegate(iRes);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.ClickWithKeys
        ///  </summary>
        public void ClickWithKeys(int shiftCtrlKey, ref int clickResult) {
            if ((this.m_ClickWithKeysDelegate != null)) {
                // clickResult is returned to the component through the ref parameter. When no
                // handler is attached it is left untouched.
                this.m_ClickWithKeysDelegate(shiftCtrlKey, ref clickResult);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.MouseDown
        ///  </summary>
        public void MouseDown(int MButton, int x, int y) {
            if ((this.m_MouseDownDelegate != null)) {
                this.m_MouseDownDelegate(MButton, x, y);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.ChunkDataAvailable
        ///  </summary>
        public void ChunkDataAvailable(int totalSize, int chunkSize, object bufptr, int id) {
            if ((this.m_ChunkDataAvailableDelegate != null)) {
                // bufptr arrives as a plain object and is handed on as is. Interpreting it,
                // together with chunkSize against totalSize, is left entirely to the handler.
                this.m_ChunkDataAvailableDelegate(totalSize, chunkSize, bufptr, id);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.FileDropped
        ///  </summary>
        public void FileDropped(int left, int top, string filePath) {
            if ((this.m_FileDroppedDelegate != null)) {
                // filePath is passed through as received and may be null or empty; no validation
                // happens at this layer.
                this.m_FileDroppedDelegate(left, top, filePath);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.PointPicked
        ///  </summary>
        public void PointPicked(int belvidexId, float X, float Y, float Z) {
            if ((this.m_PointPickedDelegate != null)) {
                this.m_PointPickedDelegate(belvidexId, X, Y, Z);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.MeasureDone
        ///  </summary>
        public void MeasureDone(bool success, float sX, float sY, float sZ, float rL, float rA, float rD) {
            if ((this.m_MeasureDoneDelegate != null)) {
                // All seven values are forwarded even when success is false. It is up to the
                // handler to decide whether the measurement numbers mean anything in that case.
                this.m_MeasureDoneDelegate(success, sX, sY, sZ, rL, rA, rD);
            }
        }

        /// <summary>
        ///  Handler for NorvaNoEvents_Event.ObjectSnaps
        ///  </summary>
        public void ObjectSnaps(bool Snaps) {
            if ((this.m_ObjectSnapsDelegate != null)) {
                this.m_ObjectSnapsDelegate(Snaps);
            }
        }
    }
}
