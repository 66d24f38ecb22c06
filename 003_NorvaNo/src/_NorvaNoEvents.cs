/*
 * Declares a dispatch-only COM event interface, the int-backed enums whose numbers travel in its
 * arguments and in related settings, and .NET delegate types that repeat several of its callbacks.
 * A sink object implementing _NorvaNoEvents receives each callback through IDispatch, matched by
 * the DispId on the method rather than by its position, so DispIds 1 to 18 are what bind each
 * call. Some callbacks hand values back to the caller through ref parameters. Many enums are bit
 * masks combined with OR, while others are exclusive choices. Warning 1591 (missing XML comment on
 * a public member) is switched off here and restored after the namespace.
 */
#pragma warning disable 1591

namespace NorvaNo
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport marks the interface as defined on the COM side. InterfaceIsIDispatch and
    /// FDispatchable route every call through IDispatch::Invoke by DispId, and the Guid is the
    /// identity COM uses for the interface, so neither the Guid nor any DispId can change without
    /// breaking the binding.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("4E4AFB87-CC0D-11D2-AD31-00A0C9251384")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _NorvaNoEvents
    {
        
        /// <summary>
        /// InternalCall with PreserveSig leaves each method here without a managed body and keeps
        /// its signature exactly as declared, with no HRESULT-to-exception rewrite. DisplayName is
        /// a BSTR marshaled in and out, so a string the handler assigns to it goes back to the
        /// caller when the call returns. Index, LocalName and DatabaseName are input only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void SubObjectPicked(
                    [System.Runtime.InteropServices.InAttribute()] int Index, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]  string LocalName, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]  string DatabaseName, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string DisplayName);
        
        /// <summary>
        /// SubAnimIndex is passed by reference in both directions: the handler sees the caller's
        /// value, may overwrite it, and the caller reads the new value afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void Click(
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int SubAnimIndex);
        
        /// <summary>
        /// Takes no arguments. A handler that needs to know which animation ended can keep the
        /// AnimationNo it last received in AnimationStarted.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void AnimationDone();
        
        /// <summary>
        /// All three arguments are input only. The bool travels over a dispatch call as a
        /// VARIANT_BOOL, where true is -1 rather than 1.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void AnimationStarted(
                    [System.Runtime.InteropServices.InAttribute()] int AnimationNo, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]  string Name, 
                    [System.Runtime.InteropServices.InAttribute()] bool autoRepeat);
        
        /// <summary>
        /// Carries no arguments, so which object finished loading is not part of the call itself.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void ObjectLoaded();
        
        /// <summary>
        /// Like ObjectLoaded, this arrives with no arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void ThumbnailDone();
        
        /// <summary>
        /// Identifies the change by SubObjectIndex and TextureIndex and passes the new name as a
        /// BSTR. All three are input only, so the handler cannot alter the name the caller keeps.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void TextureChanged(
                    [System.Runtime.InteropServices.InAttribute()] int SubObjectIndex, 
                    [System.Runtime.InteropServices.InAttribute()] int TextureIndex, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]  string NewTextureName);
        
        /// <summary>
        /// Has the same shape as TextureChanged, with a MaterialIndex in place of the texture
        /// index. Its string is LoadingFileName, input only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void MaterialChanged(
                    [System.Runtime.InteropServices.InAttribute()] int SubObjectIndex, 
                    [System.Runtime.InteropServices.InAttribute()] int MaterialIndex, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]  string LoadingFileName);
        
        /// <summary>
        /// whichEvnt takes an belvidexMvEvTypes value; x, y and z come with that move stage, for example
        /// belvidexMvEvObjStart at the start of a drag.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void ObjectMove(
                    [System.Runtime.InteropServices.InAttribute()] int objOrGrpID, 
                    [System.Runtime.InteropServices.InAttribute()] global::NorvaNo.belvidexMvEvTypes whichEvnt, 
                    [System.Runtime.InteropServices.InAttribute()] float x, 
                    [System.Runtime.InteropServices.InAttribute()] float y, 
                    [System.Runtime.InteropServices.InAttribute()] float z);
        
        /// <summary>
        /// Each call passes two points as six floats, the mouse position first and then the centre
        /// position, each in x, y, z order. Unlike ObjectMove, it has no belvidexMvEvTypes stage
        /// argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void ObjectMoving(
                    [System.Runtime.InteropServices.InAttribute()] int objOrGrpID, 
                    [System.Runtime.InteropServices.InAttribute()] float xMousePos, 
                    [System.Runtime.InteropServices.InAttribute()] float yMousePos, 
                    [System.Runtime.InteropServices.InAttribute()] float zMousePos, 
                    [System.Runtime.InteropServices.InAttribute()] float xCenterPos, 
                    [System.Runtime.InteropServices.InAttribute()] float yCenterPos, 
                    [System.Runtime.InteropServices.InAttribute()] float zCenterPos);
        
        /// <summary>
        /// The parameter uses the verbatim prefix @ because event is a C# keyword. Its int value is
        /// not typed by any enum here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void MouseReleased(
                    [System.Runtime.InteropServices.InAttribute()] int @event);
        
        /// <summary>
        /// flags is a raw int; belvidexKeyState gives bit values (Shift 1, Control 2, Menu 4), so Shift
        /// plus Control arrives as 3. SubAnimIndex is in/out as in Click.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void ClickWithKeys(
                    [System.Runtime.InteropServices.InAttribute()] int flags, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int SubAnimIndex);
        
        /// <summary>
        /// objID, whichMouseButton and flags are plain ints with no enum type, so any int can
        /// arrive and the handler interprets the numbers itself.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void MouseDown(
                    [System.Runtime.InteropServices.InAttribute()] int objID, 
                    [System.Runtime.InteropServices.InAttribute()] int whichMouseButton, 
                    [System.Runtime.InteropServices.InAttribute()] int flags);
        
        /// <summary>
        /// MarshalAs(UnmanagedType.Struct) on an object parameter marshals it as a VARIANT, so
        /// chunkData arrives as whatever managed object that VARIANT converts to. Length comes as a
        /// separate int alongside it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void ChunkDataAvailable(
                    [System.Runtime.InteropServices.InAttribute()] int objID, 
                    [System.Runtime.InteropServices.InAttribute()] int chunkID, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]  object chunkData, 
                    [System.Runtime.InteropServices.InAttribute()] int Length);
        
        /// <summary>
        /// x and y are ints here, while the other position callbacks use floats. FileName is an
        /// input BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void FileDropped(
                    [System.Runtime.InteropServices.InAttribute()] int x, 
                    [System.Runtime.InteropServices.InAttribute()] int y, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]  string FileName);
        
        /// <summary>
        /// Reports one point as three floats together with the objID it was picked on.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void PointPicked(
                    [System.Runtime.InteropServices.InAttribute()] int objID, 
                    [System.Runtime.InteropServices.InAttribute()] float x, 
                    [System.Runtime.InteropServices.InAttribute()] float y, 
                    [System.Runtime.InteropServices.InAttribute()] float z);
        
        /// <summary>
        /// ok comes first, followed by two points: (x1, y1, z1) and then (x2, y2, z2). All seven
        /// values are input only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void MeasureDone(
                    [System.Runtime.InteropServices.InAttribute()] bool ok, 
                    [System.Runtime.InteropServices.InAttribute()] float x1, 
                    [System.Runtime.InteropServices.InAttribute()] float y1, 
                    [System.Runtime.InteropServices.InAttribute()] float z1, 
                    [System.Runtime.InteropServices.InAttribute()] float x2, 
                    [System.Runtime.InteropServices.InAttribute()] float y2, 
                    [System.Runtime.InteropServices.InAttribute()] float z2);
        
        /// <summary>
        /// A single input bool. Its matching bit in belvidexEventTypes, 262144, is the highest
        /// there.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions) ((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))))]
        void ObjectSnaps(
                    [System.Runtime.InteropServices.InAttribute()] bool doesSnap);
    }
    
    
    
    /// <summary>
    /// Each enum below carries its own Guid and an int base, and every value is written out
    /// explicitly. The numbers themselves are what cross the COM boundary, so renumbering a member
    /// changes what both sides exchange even if its name stays.
    /// </summary>
    [System.Runtime.InteropServices.Guid("48AC1A09-CD84-11D2-AD39-00A0C9251384")]
    public enum belvidexAppearance : int
    {
        belvidexAppearanceFlat = 0,
        
        belvidexAppearance3D = 1,
    }
    
    /// <summary>
    /// These are three sequential choices, 0 to 2, not bits. ORing them yields nothing meaningful:
    /// Once|Repeated is 3, which no member has.
    /// </summary>
    [System.Runtime.InteropServices.Guid("EA3336C1-2892-11D3-AE62-00A0C9251384")]
    public enum belvidexBackPicModes : int
    {
        belvidexBackPicModeConstant = 0,
        
        belvidexBackPicModeOnce = 1,
        
        belvidexBackPicModeRepeated = 2,
    }
    
    /// <summary>
    /// default(belvidexBackStyle) is Transparent, because an enum defaults to 0.
    /// </summary>
    [System.Runtime.InteropServices.Guid("48AC1A06-CD84-11D2-AD39-00A0C9251384")]
    public enum belvidexBackStyle : int
    {
        belvidexBackStyleTransparent = 0,
        
        belvidexBackStyleOpaque = 1,
    }
    
    /// <summary>
    /// Ordered Low 0, Medium 1, High 2. A numeric comparison such as quality &gt;=
    /// belvidexBmpQualityMedium therefore selects Medium and High.
    /// </summary>
    [System.Runtime.InteropServices.Guid("C4E6FF0B-D6CB-11D2-AD58-00A0C9251384")]
    public enum belvidexBitmapQuality : int
    {
        belvidexBmpQualityLow = 0,
        
        belvidexBmpQualityMedium = 1,
        
        belvidexBmpQualityHigh = 2,
    }
    
    /// <summary>
    /// Two values, None 0 and Single 1. A default-initialised field of this type is None.
    /// </summary>
    [System.Runtime.InteropServices.Guid("48AC1A07-CD84-11D2-AD39-00A0C9251384")]
    public enum belvidexBorderStyle : int
    {
        belvidexBorderStyleNone = 0,
        
        belvidexBorderStyleSingle = 1,
    }
    
    /// <summary>
    /// The member name belvidexCoordsModell has to keep its spelling, since code that names it would
    /// fail to build if it changed.
    /// </summary>
    [System.Runtime.InteropServices.Guid("9034421C-ADFD-4178-8214-D60D96AF1DFF")]
    public enum belvidexCoordinateTypes : int
    {
        /// <summary>
        /// Values run Modell 0, Group 1, World 2, and 0 makes Modell the default.
        /// </summary>
        belvidexCoordsModell = 0,
        
        belvidexCoordsGroup = 1,
        
        belvidexCoordsWorld = 2,
    }
    
    /// <summary>
    /// Values run without gaps from 0 to 37. An int in that range cast to this enum always names a
    /// member, while any other int gives an unnamed value. belvidexCursorNone is 0 and so is also
    /// the default.
    /// </summary>
    [System.Runtime.InteropServices.Guid("7FD42830-1605-4CE0-80D0-0E0918A0F8FB")]
    public enum belvidexCursorTypes : int
    {
        belvidexCursorNone = 0,
        
        belvidexCursorContext = 1,
        
        belvidexCursorAPPSTARTING = 2,
        
        belvidexCursorARROW = 3,
        
        belvidexCursorCROSS = 4,
        
        belvidexCursorHAND = 5,
        
        belvidexCursorHELP = 6,
        
        belvidexCursorIBEAM = 7,
        
        belvidexCursorNO = 8,
        
        belvidexCursorSIZEALL = 9,
        
        belvidexCursorSIZENESW = 10,
        
        belvidexCursorSIZENS = 11,
        
        belvidexCursorSIZENWSE = 12,
        
        belvidexCursorSIZEWE = 13,
        
        belvidexCursorUPARROW = 14,
        
        belvidexCursorWAIT = 15,
        
        belvidexCursorLink = 16,
        
        belvidexCursorROT = 17,
        
        belvidexCursorZOOM = 18,
        
        belvidexCursorPAN = 19,
        
        belvidexCursorAUTOANIM = 20,
        
        belvidexCursorFlyDOWN = 21,
        
        belvidexCursorFlyLEFT = 22,
        
        belvidexCursorFlyLEFTUP = 23,
        
        belvidexCursorFlyNOMOVE = 24,
        
        belvidexCursorFlyRIGHT = 25,
        
        belvidexCursorFlyRIGHTUP = 26,
        
        belvidexCursorFlyTURNLEFT = 27,
        
        belvidexCursorFlyTURNRIGHT = 28,
        
        belvidexCursorFlyUP = 29,
        
        belvidexCursorFlyLIFTUP = 30,
        
        belvidexCursorFlyLIFTDOWN = 31,
        
        belvidexCursorAim = 32,
        
        belvidexCursorGrab = 33,
        
        belvidexCursorGrabed = 34,
        
        belvidexCursorColorize = 35,
        
        belvidexCursorErase = 36,
        
        belvidexCursorPick = 37,
    }
    
    /// <summary>
    /// Its only member is the single bit 32, tested with (value &amp; 32) != 0.
    /// </summary>
    [System.Runtime.InteropServices.Guid("13627C9F-7BD4-4EE8-814D-162DCEEC4D9E")]
    public enum belvidexDisplayFlags : int
    {
        belvidexDispFlagAlltrans = 32,
    }
    
    /// <summary>
    /// The numbers follow a bit pattern. Adding 16 turns a base mode into its _ALL form (WIRE 0 to
    /// 16, HIDDENWIRE 4 to 20). Within the hidden-wire group, bit 1 adds WITHBACKFACE (4 to 6) and
    /// bit 0 adds NOTRANS (4 to 5), so 7 is both and 23 is all three. Values 8 to 15 and 17 to 19
    /// name no member.
    /// </summary>
    [System.Runtime.InteropServices.Guid("48AC1A08-CD84-11D2-AD39-00A0C9251384")]
    public enum belvidexDisplayMode : int
    {
        belvidexDispWIRE = 0,
        
        belvidexDispFLAT = 1,
        
        belvidexDispFTEX = 2,
        
        belvidexDispGTEX = 3,
        
        belvidexDispHIDDENWIRE = 4,
        
        belvidexDispHIDDENWIRE_NOTRANS = 5,
        
        belvidexDispHIDDENWIRE_WITHBACKFACE = 6,
        
        belvidexDispHIDDENWIRE_WITHBACKFACE_NOTRANS = 7,
        
        belvidexDispWIRE_ALL = 16,
        
        belvidexDispHIDDENWIRE_ALL = 20,
        
        belvidexDispHIDDENWIRE_ALL_NOTRANS = 21,
        
        belvidexDispHIDDENWIRE_ALL_WITHBACKFACE = 22,
        
        belvidexDispHIDDENWIRE_ALL_WITHBACKFACE_NOTRANS = 23,
    }
    
    /// <summary>
    /// Disabled is 0 and the others are single bits, so Objects|Textures|Materials is 7 and (flags
    /// &amp; belvidexDragDropTextures) != 0 tests one kind. Because Disabled is 0, it can only be
    /// checked by equality, never by masking.
    /// </summary>
    [System.Runtime.InteropServices.Guid("20CCA4BB-CFE1-11D3-B03F-00A0C9251384")]
    public enum belvidexDragDropFlags : int
    {
        belvidexDragDropDisabled = 0,
        
        belvidexDragDropObjects = 1,
        
        belvidexDragDropTextures = 2,
        
        belvidexDragDropMaterials = 4,
    }
    
    /// <summary>
    /// There is one bit per event method, in the same order as DispIds 1 to 18. The value 512 is
    /// skipped, so ObjectMove is 256 and ObjectMoving is 1024, and all eighteen bits together sum
    /// to 523775. Without a Flags attribute, ToString on a combination such as 3 prints the number
    /// rather than member names.
    /// </summary>
    [System.Runtime.InteropServices.Guid("C682F5F4-0140-4415-88BF-90638D0DCBE1")]
    public enum belvidexEventTypes : int
    {
        belvidexEvtSubObjectPicked = 1,
        
        belvidexEvtClick = 2,
        
        belvidexEvtAnimationDone = 4,
        
        belvidexEvtAnimationStarted = 8,
        
        belvidexEvtObjectLoaded = 16,
        
        belvidexEvtThumbnailDone = 32,
        
        belvidexEvtTextureChanged = 64,
        
        belvidexEvtMaterialChanged = 128,
        
        belvidexEvtObjectMove = 256,
        
        belvidexEvtObjectMoving = 1024,
        
        belvidexEvtMouseReleased = 2048,
        
        belvidexEvtClickWithKeys = 4096,
        
        belvidexEvtMouseDown = 8192,
        
        belvidexEvtChunkDataAvailable = 16384,
        
        belvidexEvtFileDropped = 32768,
        
        belvidexEvtPointPicked = 65536,
        
        belvidexEvtMeasureDone = 131072,
        
        belvidexEvtObjectSnaps = 262144,
    }
    
    /// <summary>
    /// Two exclusive choices numbered 0 and 1, not bits. 0 is also the default.
    /// </summary>
    [System.Runtime.InteropServices.Guid("20CCA4B1-CFE1-11D3-B03F-00A0C9251384")]
    public enum belvidexHtmlType : int
    {
        belvidexHtmlPlain = 0,
        
        belvidexHtmlOutlook = 1,
    }
    
    /// <summary>
    /// Bits 1, 2 and 4 are the general Shift, Control and Menu keys, and bits 8 to 64 name left and
    /// right Shift and Control. For example, LShift|LControl is 8+32 = 40, and a test for either
    /// Shift key alone checks (flags &amp; 24) != 0.
    /// </summary>
    [System.Runtime.InteropServices.Guid("9F70AB0F-F79A-4272-AFCB-1B90E1566958")]
    public enum belvidexKeyState : int
    {
        belvidexKeyShift = 1,
        
        belvidexKeyControl = 2,
        
        belvidexKeyMenu = 4,
        
        belvidexKeyLShift = 8,
        
        belvidexKeyRShift = 16,
        
        belvidexKeyLControl = 32,
        
        belvidexKeyRControl = 64,
    }
    
    /// <summary>
    /// Seven single bits from 1 to 64, so any combination fits in 0 to 127. For example,
    /// IsTextured|TwoSided is 1+16 = 17, and (flags &amp; belvidexMatFlagIsSpec) != 0 tests for 64.
    /// </summary>
    [System.Runtime.InteropServices.Guid("317681BB-D025-11D3-B03F-00A0C9251384")]
    public enum belvidexMaterialFlags : int
    {
        belvidexMatFlagIsTextured = 1,
        
        belvidexMatFlagIsTexMask = 2,
        
        belvidexMatFlagIsLight = 4,
        
        belvidexMatFlagMixTexCol = 8,
        
        belvidexMatFlagTwoSided = 16,
        
        belvidexMatFlagIsTexRefl = 32,
        
        belvidexMatFlagIsSpec = 64,
    }
    
    /// <summary>
    /// Twenty single bits, from 1 up to 524288 (2^19), so the full set is 1048575. A mask such as
    /// ShowAll|LoadObject|SaveBitmap is 1+2+4 = 7.
    /// </summary>
    [System.Runtime.InteropServices.Guid("E03CD991-2597-11D3-AE56-00A0C9251384")]
    public enum belvidexMenuItems : int
    {
        belvidexMenuItemShowAll = 1,
        
        belvidexMenuItemLoadObject = 2,
        
        belvidexMenuItemSaveBitmap = 4,
        
        belvidexMenuItemSaveObject = 8,
        
        belvidexMenuItemRaytrace = 16,
        
        belvidexMenuItemAnimations = 32,
        
        belvidexMenuItemBackground = 64,
        
        belvidexMenuItemDisplayMode = 128,
        
        belvidexMenuItemFilter = 256,
        
        belvidexMenuItemHideControls = 512,
        
        belvidexMenuItemKeepSpin = 1024,
        
        belvidexMenuItemSettings = 2048,
        
        belvidexMenuItemTogglePreview = 4096,
        
        belvidexMenuItemToggleWalkthrough = 8192,
        
        belvidexMenuItemUse3DHardware = 16384,
        
        belvidexMenuItemPointOfView = 32768,
        
        belvidexMenuItemMeasure = 65536,
        
        belvidexMenuItemChainMeasure = 131072,
        
        belvidexMenuItemMeasureVisible = 262144,
        
        belvidexMenuItemMeasureClear = 524288,
    }
    
    /// <summary>
    /// Eleven single bits from 1 to 1024. For example, MayMove|KeepZ is 1+8 = 9, and all eleven
    /// together make 2047.
    /// </summary>
    [System.Runtime.InteropServices.Guid("B25698D3-A743-462A-ABD9-E921849274B2")]
    public enum belvidexMoveFlags : int
    {
        belvidexMvMayMove = 1,
        
        belvidexMvKeepX = 2,
        
        belvidexMvKeepY = 4,
        
        belvidexMvKeepZ = 8,
        
        belvidexMvInhibit3D = 16,
        
        belvidexMvEventStartStop = 32,
        
        belvidexMvEventMove = 64,
        
        belvidexMvCheckCollisions = 128,
        
        belvidexMvNoCursor = 256,
        
        belvidexMvSnapTarget = 512,
        
        belvidexMvMaySnap = 1024,
    }
    
    /// <summary>
    /// Sequential stages 0 to 4, passed as whichEvnt in ObjectMove. They are exclusive values, not
    /// bits, so compare them with == rather than masking: ObjStart is 0, and End|Dropped (1|2)
    /// would read as DragCanceled (3).
    /// </summary>
    [System.Runtime.InteropServices.Guid("8F9F18B5-B88A-42D3-B522-A298649120AD")]
    public enum belvidexMvEvTypes : int
    {
        belvidexMvEvObjStart = 0,
        
        belvidexMvEvObjEnd = 1,
        
        belvidexMvEvObjDropped = 2,
        
        belvidexMvEvDragCanceled = 3,
        
        belvidexMvEvObjChanged = 4,
    }
    
    /// <summary>
    /// Points, Edges and Areas are bits 1, 2 and 4, so all three together are 7.
    /// </summary>
    [System.Runtime.InteropServices.Guid("91F60257-8420-47BD-AEE1-7EC3DD7116BB")]
    public enum belvidexSnapFlags : int
    {
        belvidexSnapPoints = 1,
        
        belvidexSnapEdges = 2,
        
        belvidexSnapAreas = 4,
    }
    
    /// <summary>
    /// Four single bits, so Rotate|Zoom is 5 and all four together are 15.
    /// </summary>
    [System.Runtime.InteropServices.Guid("62B9A140-F8BE-4375-9C6C-DC601CEAAA0B")]
    public enum belvidexUserMovementTypes : int
    {
        belvidexUmvRotate = 1,
        
        belvidexUmvPan = 2,
        
        belvidexUmvZoom = 4,
        
        belvidexUmvWalk = 8,
    }
    
    /// <summary>
    /// The first eight values step around in order, so neighbouring numbers are neighbouring
    /// directions, and (n + 4) % 8 gives the opposite one: Left 0 and Right 4, Forward 2 and Back
    /// 6, LeftForward 1 and RightBack 5. LiftUp 8 and LiftDown 9 sit outside that cycle.
    /// </summary>
    [System.Runtime.InteropServices.Guid("CB719909-969D-4C83-B315-ECD61313A8FD")]
    public enum belvidexWalkThroughDirection : int
    {
        belvidexWalkLeft = 0,
        
        belvidexWalkLeftForward = 1,
        
        belvidexWalkForward = 2,
        
        belvidexWalkRightForward = 3,
        
        belvidexWalkRight = 4,
        
        belvidexWalkRightBack = 5,
        
        belvidexWalkBack = 6,
        
        belvidexWalkLeftBack = 7,
        
        belvidexWalkLiftUp = 8,
        
        belvidexWalkLiftDown = 9,
    }
    
    /// <summary>
    /// ComVisible(false) keeps these delegate types hidden from COM. Each repeats the parameter
    /// list of the interface method with the matching name. Here the ref int lets a Click handler
    /// write SubAnimIndex back.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_ClickEventHandler(ref int SubAnimIndex);
    
    /// <summary>
    /// No arguments, matching AnimationDone.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_AnimationDoneEventHandler();
    
    /// <summary>
    /// No arguments, matching ObjectLoaded.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_ObjectLoadedEventHandler();
    
    /// <summary>
    /// No arguments, matching ThumbnailDone.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_ThumbnailDoneEventHandler();
    
    /// <summary>
    /// whichEvnt keeps its belvidexMvEvTypes type, so handlers switch on the named stages 0 to 4
    /// instead of raw ints.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_ObjectMoveEventHandler(int objOrGrpID, global::NorvaNo.belvidexMvEvTypes whichEvnt, float x, float y, float z);
    
    /// <summary>
    /// Seven floats in the same order as ObjectMoving: mouse x, y, z, then centre x, y, z. Since
    /// every parameter is a float, a handler with the two groups swapped still compiles but mixes
    /// the points.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_ObjectMovingEventHandler(int objOrGrpID, float xMousePos, float yMousePos, float zMousePos, float xCenterPos, float yCenterPos, float zCenterPos);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_MouseReleasedEventHandler(int @event);
    
    /// <summary>
    /// flags stays a raw int, so a handler tests bits against belvidexKeyState values, for example
    /// (flags &amp; (int)belvidexKeyState.belvidexKeyControl) != 0. SubAnimIndex is writable, as in
    /// Click.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_ClickWithKeysEventHandler(int flags, ref int SubAnimIndex);
    
    /// <summary>
    /// Three plain ints in the order objID, whichMouseButton, flags. They share one type, so
    /// reordering them at a call site still compiles.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_MouseDownEventHandler(int objID, int whichMouseButton, int flags);
    
    /// <summary>
    /// The picked object's id comes first, then the point's x, y and z floats.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_PointPickedEventHandler(int objID, float x, float y, float z);
    
    /// <summary>
    /// ok comes first, then the two points as (x1, y1, z1) and (x2, y2, z2).
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_MeasureDoneEventHandler(bool ok, float x1, float y1, float z1, float x2, float y2, float z2);
    
    /// <summary>
    /// A single bool, as in ObjectSnaps.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_ObjectSnapsEventHandler(bool doesSnap);
}
#pragma warning restore 1591
