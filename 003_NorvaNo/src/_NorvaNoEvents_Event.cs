/*
 * Declares an add and remove pair for each of the player's eighteen events; the NorvaNo coclass
 * interface inherits this interface, so these calls are made on the player object itself. They are
 * plain interface methods, not C# events, so callers cannot use += or -= and must call add_X and
 * remove_X directly. A sink set up by add_X lasts until the matching remove_X, so a handler stays
 * subscribed until it is removed explicitly.
 */
namespace NorvaNo
{
    
    /// <summary>
    /// Subscription interface for the player's events, in the method form the event provider
    /// implements: each add_X advises a sink for handler prm, each remove_X ends that connection.
    /// ComEventInterface names the provider the runtime builds on the object for these calls.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_NorvaNoEvents), typeof(_NorvaNoEvents_EventProvider))]
    public interface _NorvaNoEvents_Event
    {
        /// <summary>
        /// The handler gets DisplayName by ref, so whoever invokes the handler sees any value the
        /// handler assigns to it; LocalName and DatabaseName arrive by value.
        /// </summary>
        void add_SubObjectPicked(_NorvaNoEvents_SubObjectPickedEventHandler prm);
        
        void remove_SubObjectPicked(_NorvaNoEvents_SubObjectPickedEventHandler prm);
        
        void add_Click(_NorvaNoEvents_ClickEventHandler prm);
        
        void remove_Click(_NorvaNoEvents_ClickEventHandler prm);
        
        void add_AnimationDone(_NorvaNoEvents_AnimationDoneEventHandler prm);
        
        void remove_AnimationDone(_NorvaNoEvents_AnimationDoneEventHandler prm);
        
        void add_AnimationStarted(_NorvaNoEvents_AnimationStartedEventHandler prm);
        
        void remove_AnimationStarted(_NorvaNoEvents_AnimationStartedEventHandler prm);
        
        void add_ObjectLoaded(_NorvaNoEvents_ObjectLoadedEventHandler prm);
        
        void remove_ObjectLoaded(_NorvaNoEvents_ObjectLoadedEventHandler prm);
        
        void add_ThumbnailDone(_NorvaNoEvents_ThumbnailDoneEventHandler prm);
        
        void remove_ThumbnailDone(_NorvaNoEvents_ThumbnailDoneEventHandler prm);
        
        /// <summary>
        /// TextureChanged and MaterialChanged handlers both get the sub-object index first and the
        /// texture or material index second, followed by a name string.
        /// </summary>
        void add_TextureChanged(_NorvaNoEvents_TextureChangedEventHandler prm);
        
        void remove_TextureChanged(_NorvaNoEvents_TextureChangedEventHandler prm);
        
        void add_MaterialChanged(_NorvaNoEvents_MaterialChangedEventHandler prm);
        
        void remove_MaterialChanged(_NorvaNoEvents_MaterialChangedEventHandler prm);
        
        void add_ObjectMove(_NorvaNoEvents_ObjectMoveEventHandler prm);
        
        void remove_ObjectMove(_NorvaNoEvents_ObjectMoveEventHandler prm);
        
        void add_ObjectMoving(_NorvaNoEvents_ObjectMovingEventHandler prm);
        
        void remove_ObjectMoving(_NorvaNoEvents_ObjectMovingEventHandler prm);
        
        void add_MouseReleased(_NorvaNoEvents_MouseReleasedEventHandler prm);
        
        void remove_MouseReleased(_NorvaNoEvents_MouseReleasedEventHandler prm);
        
        void add_ClickWithKeys(_NorvaNoEvents_ClickWithKeysEventHandler prm);
        
        void remove_ClickWithKeys(_NorvaNoEvents_ClickWithKeysEventHandler prm);
        
        void add_MouseDown(_NorvaNoEvents_MouseDownEventHandler prm);
        
        void remove_MouseDown(_NorvaNoEvents_MouseDownEventHandler prm);
        
        /// <summary>
        /// The handler gets chunkData typed as object because the sink carries a VARIANT, so it
        /// must cast chunkData to whatever type arrives; Length comes as a separate int.
        /// </summary>
        void add_ChunkDataAvailable(_NorvaNoEvents_ChunkDataAvailableEventHandler prm);
        
        void remove_ChunkDataAvailable(_NorvaNoEvents_ChunkDataAvailableEventHandler prm);
        
        void add_FileDropped(_NorvaNoEvents_FileDroppedEventHandler prm);
        
        void remove_FileDropped(_NorvaNoEvents_FileDroppedEventHandler prm);
        
        void add_PointPicked(_NorvaNoEvents_PointPickedEventHandler prm);
        
        void remove_PointPicked(_NorvaNoEvents_PointPickedEventHandler prm);
        
        void add_MeasureDone(_NorvaNoEvents_MeasureDoneEventHandler prm);
        
        void remove_MeasureDone(_NorvaNoEvents_MeasureDoneEventHandler prm);
        
        void add_ObjectSnaps(_NorvaNoEvents_ObjectSnapsEventHandler prm);
        
        void remove_ObjectSnaps(_NorvaNoEvents_ObjectSnapsEventHandler prm);
    }
}
