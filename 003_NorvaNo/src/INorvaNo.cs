/*
 * Declares the managed form of a COM interface so .NET code can drive a native control through its
 * runtime-callable wrapper. It has 45 properties with DISPIDs 1 to 45, five stock properties with
 * negative DISPIDs, and 16 methods with DISPIDs 50 to 65. There is no InterfaceType attribute, so
 * the runtime treats it as dual: early-bound calls go through vtable slots in declaration order,
 * after the IUnknown and IDispatch methods, and late-bound callers use the DISPIDs. Strings cross
 * as BSTRs. A failing HRESULT from any member is thrown as a COMException.
 */
namespace NorvaNo {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport marks the interface as implemented by native code. The runtime uses the GUID below
    /// as the interface ID when it asks the COM object for this interface, so a mismatch makes
    /// every cast to INorvaNo fail with InvalidCastException. Members must not be reordered,
    /// inserted or removed. Each read-write property takes two vtable slots, get then set, so
    /// changing one member shifts every later slot and sends calls to the wrong native functions.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("BF3CD10E-6278-11D2-9EA3-00A0C9251384")]
    public interface INorvaNo {
        
        /// <summary>
        /// Negative DISPIDs are the reserved OLE stock-property IDs, so containers that look up
        /// standard properties by ID reach these members. Each ID is repeated on the property and
        /// on both accessors, and every property here keeps the three equal. In() on a setter
        /// parameter marks the value as passed only from caller to control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-520)]
        belvidexAppearance Appearance { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(-520)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(-520)]
        set; }
        
        /// <summary>
        /// BackColor crosses as OLE_COLOR, a 32-bit value laid out as 0x00BBGGRR, unless the high
        /// byte is 0x80, in which case the low bits name a system color. For example, pure red is
        /// 0x000000FF (255) and pure blue is 0x00FF0000. System.Drawing.ColorTranslator.ToOle and
        /// FromOle convert between this uint and a Color.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-501)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        uint BackColor { [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(-501)]
        get; [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(-501)]
        set; }
        
        /// <summary>
        /// The enum-typed properties marshal as the enum's underlying integer. A value cast from an
        /// int that matches no declared member is passed to the native setter without any check by
        /// the wrapper.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-502)]
        belvidexBackStyle BackStyle { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(-502)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(-502)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(-504)]
        belvidexBorderStyle BorderStyle { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(-504)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(-504)]
        set; }
        
        /// <summary>
        /// This is the stock enabled property, reached by its negative DISPID like Appearance,
        /// BackColor, BackStyle and BorderStyle above.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-514)]
        bool Enabled { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(-514)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(-514)]
        set; }
        
        /// <summary>
        /// Every string member is marshaled as a BSTR. For a setter, the marshaler allocates a BSTR
        /// from the managed string and frees it after the call. For a getter, it converts the
        /// returned BSTR to a managed string and frees the native copy. A null string is passed as
        /// a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string TexturePath { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        get; [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        string VisuDLL { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        get; [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        set; }
        
        /// <summary>
        /// DisplayMode is enum-typed like Appearance, so the same rule applies: the integer value
        /// is passed through unvalidated.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        belvidexDisplayMode DisplayMode { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        set; }
        
        /// <summary>
        /// This property has a getter only, so assigning it does not compile, and it takes a single
        /// vtable slot. Adding a setter here would shift the slots of every member below. This
        /// getter, like those of CurrentTime, TextureBaseURL and the two menu flags, carries no
        /// TypeLibFunc flag.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        bool VRDeviceAvailable { [System.Runtime.InteropServices.DispIdAttribute(4)]
        get; }
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        bool ButtonRayTraceEnabled { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        bool ButtonVREnabled { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        set; }
        
        /// <summary>
        /// This property is read-only, yet its getter keeps the TypeLibFunc flag, unlike the
        /// getters of VRDeviceAvailable and HasThumbnail.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        bool ObjectHasAnimation { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        get; }
        
        /// <summary>
        /// A float here is a 4-byte IEEE single on both sides of the call. No unit or range is
        /// declared, so any float, including negative values, NaN or infinity, reaches the native
        /// setter unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        float CurrentTime { [System.Runtime.InteropServices.DispIdAttribute(8)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        string ObjectURL { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        get; [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        set; }
        
        /// <summary>
        /// Neither accessor of this property carries the TypeLibFunc flag. That flag does not
        /// affect how the call is dispatched.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        string TextureBaseURL { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        get; [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        set; }
        
        /// <summary>
        /// In this property and several below, the attributes on each accessor appear in a
        /// different order. Attribute order has no effect on marshaling or on the DISPID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        bool AnimPlaying { [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        string ObjectUID { [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        get; [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        /// <summary>
        /// Phi and Psi, like Zoom, PanX and PanY further down, are plain floats with no range or
        /// unit in this declaration. The wrapper forwards whatever value is assigned.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        float Phi { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        float Psi { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        set; }
        
        /// <summary>
        /// This property and PopupMenuEnabled are read-write booleans without the TypeLibFunc flag
        /// on either accessor. In COM interfaces, bool is marshaled by default as VARIANT_BOOL,
        /// where true is -1 and false is 0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        bool LoadObjectMenuEnabled { [System.Runtime.InteropServices.DispIdAttribute(15)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        bool PopupMenuEnabled { [System.Runtime.InteropServices.DispIdAttribute(16)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        bool HideControls { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        bool HideScrollBars { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        set; }
        
        /// <summary>
        /// BackPictureURL is a BSTR string. BackPicMode, BackPicOffsetX and BackPicOffsetY,
        /// declared further down, are set separately through their own DISPIDs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        string BackPictureURL { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        get; [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        float Zoom { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        float PanX { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        float PanY { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        bool SaveFilesWithDocument { [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        string Language { [System.Runtime.InteropServices.DispIdAttribute(24)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        get; [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        /// <summary>
        /// TooltipTimeout is a plain int whose unit is not stated here. Zero or negative values are
        /// passed through as given.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        int TooltipTimeout { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        bool LocalSaveAllowed { [System.Runtime.InteropServices.DispIdAttribute(26)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        bool Filter { [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        bool FlatTexturePath { [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        bool AnimateOnClick { [System.Runtime.InteropServices.DispIdAttribute(29)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        /// <summary>
        /// HasThumbnail is read-only with a single vtable slot, like VRDeviceAvailable.
        /// DisplayThumbnail, near the end, is the only method here that mentions a thumbnail.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        bool HasThumbnail { [System.Runtime.InteropServices.DispIdAttribute(30)]
        get; }
        
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        bool KeepSpinning { [System.Runtime.InteropServices.DispIdAttribute(31)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        /// <summary>
        /// SpinPhi and SpinPsi are floats, like Phi and Psi above, and each has its own DISPID, 32
        /// and 33.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        float SpinPhi { [System.Runtime.InteropServices.DispIdAttribute(32)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        float SpinPsi { [System.Runtime.InteropServices.DispIdAttribute(33)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        /// <summary>
        /// EnabledMenus is a plain int, not an enum, so the wrapper does not restrict which bit
        /// patterns or values are sent.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        int EnabledMenus { [System.Runtime.InteropServices.DispIdAttribute(34)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        belvidexBackPicModes BackPicMode { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        set; }
        
        /// <summary>
        /// DelayBeforeLoad and DelayAfterPreview are ints with no unit declared in the code. The
        /// wrapper does not reject negative values.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        int DelayBeforeLoad { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(37)]
        int DelayAfterPreview { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(37)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(37)]
        set; }
        
        /// <summary>
        /// MenuNameForPreview and MenuNameFor3D are BSTR strings marshaled like TexturePath.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        string MenuNameForPreview { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        get; [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        string MenuNameFor3D { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        get; [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        set; }
        
        /// <summary>
        /// AnimSpeed is a float, with the same passthrough of any value, including zero and
        /// negative numbers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        float AnimSpeed { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        bool Walkthrough { [System.Runtime.InteropServices.DispIdAttribute(41)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        bool IncrementalDisplay { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        set; }
        
        /// <summary>
        /// PreviewMode is a plain int, not an enum like DisplayMode, so no type restricts the
        /// values a caller can pass.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        int PreviewMode { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        set; }
        
        /// <summary>
        /// BackPicOffsetX and BackPicOffsetY are ints with DISPIDs 44 and 45, the last of the
        /// properties.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        int BackPicOffsetX { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        int BackPicOffsetY { [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        get; [param: System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(4)))]
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        set; }
        
        /// <summary>
        /// DISPIDs 46 to 49 are unused, and the methods run from 50 to 65. The bool is the retval
        /// of the native call, and the three out values are filled by it. C# treats out variables
        /// as assigned after the call, so check the bool before relying on Length, FramesPerSecond
        /// or SubAnimCount. SubAnimCount is the only sub-animation count this interface exposes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(50)]
        bool GetAnimationParameters(out float Length, out float FramesPerSecond, out int SubAnimCount);
        
        /// <summary>
        /// StartAnimation and StopAnimation take no arguments and return nothing, so a COMException
        /// from a failing HRESULT is their only failure signal.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(51)]
        void StartAnimation();
        
        [System.Runtime.InteropServices.DispIdAttribute(52)]
        void StopAnimation();
        
        /// <summary>
        /// Name comes back as a BSTR allocated by the native side; the marshaler turns it into a
        /// managed string and frees the BSTR. The declaration sets no range on Index, and an
        /// out-of-range value is passed unchanged. Check the bool before using Name, StartTime or
        /// EndTime.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(53)]
        bool GetSubAnimationInfo([System.Runtime.InteropServices.In()] int Index, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string Name, out float StartTime, out float EndTime);
        
        /// <summary>
        /// StartSubAnimation passes the same kind of Index as GetSubAnimationInfo, along with a
        /// repeat flag marshaled as VARIANT_BOOL. It returns a bool result separately from any
        /// exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(54)]
        bool StartSubAnimation([System.Runtime.InteropServices.In()] int Index, [System.Runtime.InteropServices.In()] bool repeat);
        
        [System.Runtime.InteropServices.DispIdAttribute(55)]
        void BrowseForTexturePath();
        
        /// <summary>
        /// LoadObject has two separate failure paths: a false return, and a COMException when the
        /// native method returns a failing HRESULT. Callers need to handle both. FileName is
        /// marshaled as a BSTR, and null is passed as a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(56)]
        bool LoadObject([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// SaveMiniBitmap follows the same pattern as LoadObject: a bool result, a BSTR file name,
        /// and exceptions for failing HRESULTs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(57)]
        bool SaveMiniBitmap([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        [System.Runtime.InteropServices.DispIdAttribute(58)]
        void ShowAll();
        
        /// <summary>
        /// DisableBackgroundLogo returns nothing, so the caller receives no result from it apart
        /// from an exception on a failing HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(59)]
        void DisableBackgroundLogo([System.Runtime.InteropServices.In()] int PassCode);
        
        /// <summary>
        /// Arguments reach the native method in declaration order: quality, raytrace, width,
        /// height, file name. Swapping width and height compiles without error because both are
        /// ints. No size range is declared, so zero or negative dimensions are passed through
        /// unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(60)]
        bool SaveBitmap([System.Runtime.InteropServices.In()] belvidexBitmapQuality quality, [System.Runtime.InteropServices.In()] bool raytrace, [System.Runtime.InteropServices.In()] int PixelWidth, [System.Runtime.InteropServices.In()] int PixelHeight, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// DisplayThumbnail takes a BSTR file name and returns a bool, with exceptions as a second
        /// failure path.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(61)]
        bool DisplayThumbnail([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// Show2DView takes a single VARIANT_BOOL argument and returns nothing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(62)]
        void Show2DView([System.Runtime.InteropServices.In()] bool view2D);
        
        /// <summary>
        /// OneTimeRaytrace takes no arguments and returns nothing, so, like StartAnimation, it
        /// reports failure only through a COMException.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(63)]
        void OneTimeRaytrace();
        
        /// <summary>
        /// If useBelvidexFormat is false, another output format is written. TextureBasePath is passed as
        /// a separate BSTR that tells the save where texture files go.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(64)]
        bool SaveObject([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ObjectFileName, [System.Runtime.InteropServices.In()] bool useBelvidexFormat, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string TextureBasePath);
        
        /// <summary>
        /// ConfigureCache takes three ints in the order objects, textures, background pictures. No
        /// range is declared for any of them, so zero or negative counts reach the native method
        /// unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(65)]
        bool ConfigureCache([System.Runtime.InteropServices.In()] int cachedObjects, [System.Runtime.InteropServices.In()] int cachedTextures, [System.Runtime.InteropServices.In()] int cachedBackgroundPictures);
    }
}
