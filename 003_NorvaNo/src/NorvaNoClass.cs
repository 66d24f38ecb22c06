namespace NorvaNo
{
    #pragma warning disable 1591

    /// <summary>
    /// ComImport with the GUID makes new NorvaNoClass() create the COM object from that class ID,
    /// FCanCreate marks the coclass as creatable, and ClassInterfaceType.None means no extra class
    /// interface is exposed, so callers see only the listed interfaces. ComSourceInterfaces takes a
    /// null-separated list that ends in a double null; here it names one event interface, which the
    /// add_/remove_ methods serve. DispIds rise by one from 100 for GetAnimationParameters to 258
    /// for LockPsi; late-bound callers invoke by those numbers, so changing one breaks them.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("813A45F9-744F-435F-A815-19E2DF35A9D8")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("NorvaNo._NorvaNoEvents\0\0")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class NorvaNoClass : INorvaNo2, NorvaNo, _NorvaNoEvents_Event, INorvaNo
    {
        
        /// <summary>
        /// Takes no arguments and returns nothing, so a failing HRESULT from the native call
        /// reaches managed code only as a COM exception. DispId -550 is the stock OLE refresh ID
        /// rather than one of the control's own numbers from 100 upward, so a container that calls
        /// the standard refresh entry reaches this method without knowing the rest of the
        /// interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-550)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Refresh();
        
        /// <summary>
        /// Fills Length, FramesPerSecond and SubAnimCount in one native call; interop copies the
        /// three values into the caller's variables when it returns. Test the bool result before
        /// using them, since that and an exception are the only failure signals. The int
        /// SubAnimCount sits beside the Index-taking GetSubAnimationInfo and StartSubAnimation, and
        /// GetAnimationParametersAsString, DispId 173, is the string-returning counterpart.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(100)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetAnimationParameters(out float Length, out float FramesPerSecond, out int SubAnimCount);
        
        /// <summary>
        /// No arguments and no result; any failure reaches managed code only as an exception from
        /// the interop layer. Related by name are StopAnimation, the INorvaNo AnimPlaying property
        /// and the AnimationStarted and AnimationDone registrations at the end.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(101)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void StartAnimation();
        
        /// <summary>
        /// Counterpart of StartAnimation with the same void, argument-free shape, so neither call
        /// tells the caller whether anything was playing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(102)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void StopAnimation();
        
        /// <summary>
        /// Index goes in by value; Name comes back as a BSTR that interop turns into a managed
        /// string and frees, and StartTime and EndTime come back as floats. When the bool result is
        /// false, do not rely on the out values. StartSubAnimation takes the same kind of Index,
        /// and GetSubAnimationInfoAsString, DispId 174, returns one string for one Index.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(103)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetSubAnimationInfo([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string Name, out float StartTime, out float EndTime);
        
        /// <summary>
        /// Index picks the sub-animation and repeat is passed as a plain bool that the COM side
        /// interprets. The bool result is the in-band sign that the Index was accepted; an Index
        /// outside what the COM side knows is not checked before the call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(104)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool StartSubAnimation([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.InAttribute()] bool repeat);
        
        /// <summary>
        /// Takes nothing and returns nothing, so whatever the call produces stays inside the COM
        /// object; only an exception tells the caller that something failed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(105)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void BrowseForTexturePath();
        
        /// <summary>
        /// FileName is marshaled as a BSTR allocated for the call and freed after it; a null string
        /// arrives as a null BSTR and the COM side decides what that means. The bool result is
        /// reported when the call returns, while the ObjectLoaded notification is registered
        /// separately through add_ObjectLoaded.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(106)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool LoadObject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// Same BSTR handling of FileName as LoadObject. Unlike SaveBitmap, DispId 110, it takes no
        /// quality, raytrace or pixel-size arguments, so those choices are made on the COM side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(107)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SaveMiniBitmap([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// Argument-free and void, like Refresh, but dispatched under the control's own DispId 108
        /// rather than a standard one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(108)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ShowAll();
        
        /// <summary>
        /// PassCode is a plain int passed by value. Being void, the call gives no answer on whether
        /// the code was accepted; only an exception from a failing HRESULT would surface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(109)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void DisableBackgroundLogo([System.Runtime.InteropServices.InAttribute()] int PassCode);
        
        /// <summary>
        /// quality crosses as the underlying value of belvidexBitmapQuality, raytrace as a bool,
        /// PixelWidth and PixelHeight as ints and FileName as a BSTR. The first four parameters
        /// match SaveBitmapAsString and SaveBitmapToClipboard in type and order, so one set of
        /// settings can drive all three and only the destination differs. No range is set here on
        /// the pixel sizes; 0 or a negative value goes straight to the COM side, which answers
        /// through the bool.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(110)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SaveBitmap([System.Runtime.InteropServices.InAttribute()] belvidexBitmapQuality quality, [System.Runtime.InteropServices.InAttribute()] bool raytrace, [System.Runtime.InteropServices.InAttribute()] int PixelWidth, [System.Runtime.InteropServices.InAttribute()] int PixelHeight, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// FileName crosses as a BSTR and the result is a bool. Related by name are the read-only
        /// INorvaNo.HasThumbnail property and the ThumbnailDone registration pair.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(111)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool DisplayThumbnail([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// One bool both enters and leaves the mode through the same entry point; there is no
        /// separate call for either direction and no result to confirm the switch.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(112)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Show2DView([System.Runtime.InteropServices.InAttribute()] bool view2D);
        
        /// <summary>
        /// No parameters and no result. The raytrace flag of SaveBitmap and the
        /// INorvaNo.ButtonRayTraceEnabled property are separate settings from this call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(113)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OneTimeRaytrace();
        
        /// <summary>
        /// TextureBasePath is a second BSTR, independent of FileName. useBelvidexFormat switches the
        /// output format of this one save only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(114)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SaveObject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ObjectFileName, [System.Runtime.InteropServices.InAttribute()] bool useBelvidexFormat, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string TextureBasePath);
        
        /// <summary>
        /// Takes three int counts: objects, textures and background pictures. ConfigureCache2
        /// inserts cachedMaterials between textures and background pictures, so moving from one to
        /// the other pushes the last count to fourth place: ConfigureCache(10, 20, 5) carries the
        /// same three counts as ConfigureCache2(10, 20, m, 5) for some material count m. Nothing
        /// here limits the values; zero or negative counts pass through unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(115)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ConfigureCache([System.Runtime.InteropServices.InAttribute()] int cachedObjects, [System.Runtime.InteropServices.InAttribute()] int cachedTextures, [System.Runtime.InteropServices.InAttribute()] int cachedBackgroundPictures);
        
        /// <summary>
        /// htmlStyle crosses as a belvidexHtmlType value and realObjectUrl as a BSTR. The method is
        /// void, so whatever it produces is not handed back to the managed caller through this
        /// signature.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(116)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyHtmlCode([System.Runtime.InteropServices.InAttribute()] belvidexHtmlType htmlStyle, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string realObjectUrl);
        
        /// <summary>
        /// Returns the count directly rather than through an out parameter. GetMaterial,
        /// ReplaceMaterial, ReplaceMaterialEx, LoadMaterial and GetMaterialAsString all take an
        /// Index, so read this count before looping over them and again after any call that may
        /// replace the loaded object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(117)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetMaterialCount();
        
        /// <summary>
        /// Seven out values come back in one call: two int colors, alpha and three coefficients as
        /// floats, and an int flags word. ReplaceMaterial takes the same seven after Index in the
        /// same order, so a read-modify-write is GetMaterial, change one value, then
        /// ReplaceMaterial with all seven. These colors are int while the snap-point colors are
        /// uint; a value such as 0x80000000 is 2147483648 as uint and needs an unchecked cast to
        /// fit an int.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(118)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetMaterial([System.Runtime.InteropServices.InAttribute()] int Index, out int colDifuse, out int colSpecular, out float alpha, out float coDifuse, out float coAmbient, out float coSpecular, out int flags);
        
        /// <summary>
        /// Takes the seven values in GetMaterial's out order, all by value. ReplaceMaterialEx,
        /// DispId 179, appends refractionCoef as a ninth argument; this shorter form leaves that
        /// value to the COM side. MaterialChanged has its own add_/remove_ pair at the end.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(119)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReplaceMaterial([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.InAttribute()] int colDifuse, [System.Runtime.InteropServices.InAttribute()] int colSpecular, [System.Runtime.InteropServices.InAttribute()] float alpha, [System.Runtime.InteropServices.InAttribute()] float coDifuse, [System.Runtime.InteropServices.InAttribute()] float coAmbient, [System.Runtime.InteropServices.InAttribute()] float coSpecular, [System.Runtime.InteropServices.InAttribute()] int flags);
        
        /// <summary>
        /// Index plus a BSTR MaterialFile; where ReplaceMaterial passes every value as an argument,
        /// this passes only a string, so what ends up in the slot is decided by the COM side
        /// reading it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(120)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool LoadMaterial([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string MaterialFile);
        
        /// <summary>
        /// Int count that sits beside the Index of GetTexture and ReplaceTexture; read it before
        /// looping over either.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(121)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetTextureCount();
        
        /// <summary>
        /// The return MarshalAs BStr makes interop turn the returned BSTR into a managed string and
        /// free the native copy. Index is the same kind of value ReplaceTexture takes, so a caller
        /// can read a name, decide, and replace at the same Index.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(122)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetTexture([System.Runtime.InteropServices.InAttribute()] int Index);
        
        /// <summary>
        /// TextureName crosses as a BSTR and the bool result reports whether the COM side accepted
        /// it. TextureChanged has its own add_/remove_ pair at the end.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(123)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReplaceTexture([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string TextureName);
        
        /// <summary>
        /// Int count that sits beside GetSubObjectName's Index and ObjectSetHighlightedSubObject's
        /// SubObjectIndex. Unlike the other counts its name has no Get prefix, which matters when
        /// searching for it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(124)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int SubObjectCount();
        
        /// <summary>
        /// Takes an Index and a BSTR Language and returns a BSTR, so the same sub-object can yield
        /// different strings for different Language values. NameOfPredefinedViewing has the same
        /// id-plus-Language shape. The accepted Language values are decided on the COM side; the
        /// INorvaNo.Language property is a separate string setting.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(125)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetSubObjectName([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Language);
        
        /// <summary>
        /// Seven float outs: the VRP triple, the Eye triple and tanViewAngleHalf, copied back after
        /// the call. SetViewing3D takes the same seven in the same order, so a read can be saved
        /// and written back unchanged. GetViewing3DEx adds a parallel flag that this pair can
        /// neither report nor set.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(126)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetViewing3D(out float VRPx, out float VRPy, out float VRPz, out float EyeX, out float EyeY, out float EyeZ, out float tanViewAngleHalf);
        
        /// <summary>
        /// Writes the seven values GetViewing3D reads, all by value. No check happens here: an Eye
        /// triple equal to the VRP triple, or a tanViewAngleHalf of 0, is passed through and judged
        /// only by the COM side's bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(127)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetViewing3D([System.Runtime.InteropServices.InAttribute()] float VRPx, [System.Runtime.InteropServices.InAttribute()] float VRPy, [System.Runtime.InteropServices.InAttribute()] float VRPz, [System.Runtime.InteropServices.InAttribute()] float EyeX, [System.Runtime.InteropServices.InAttribute()] float EyeY, [System.Runtime.InteropServices.InAttribute()] float EyeZ, [System.Runtime.InteropServices.InAttribute()] float tanViewAngleHalf);
        
        /// <summary>
        /// urlOrFile crosses as a BSTR and the result is an int rather than a bool, so success has
        /// to be judged from that int by the COM side's convention; LoadObject, DispId 106, returns
        /// bool instead.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(128)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int AddObject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string urlOrFile);
        
        /// <summary>
        /// Takes an axis as three floats and an angle but no object ID, so it acts on whatever
        /// object state the COM side holds. ObjectTurn, DispId 192, has the identical signature
        /// under a separate DispId; the two are distinct entry points and should not be swapped on
        /// signature alone.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(129)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectRotate([System.Runtime.InteropServices.InAttribute()] float axisVectorX, [System.Runtime.InteropServices.InAttribute()] float axisVectorY, [System.Runtime.InteropServices.InAttribute()] float axisVectorZ, [System.Runtime.InteropServices.InAttribute()] float angle);
        
        /// <summary>
        /// Three floats and no object ID. ObjectTranslate2, DispId 193, has exactly the same
        /// signature under its own DispId, so the compiler will not catch a mix-up between them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(130)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectTranslate([System.Runtime.InteropServices.InAttribute()] float x, [System.Runtime.InteropServices.InAttribute()] float y, [System.Runtime.InteropServices.InAttribute()] float z);
        
        /// <summary>
        /// One factor per axis, passed straight through; there is no ID parameter and no check here
        /// against zero or negative factors.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(131)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectScale([System.Runtime.InteropServices.InAttribute()] float scaleX, [System.Runtime.InteropServices.InAttribute()] float scaleY, [System.Runtime.InteropServices.InAttribute()] float scaleZ);
        
        /// <summary>
        /// One bool shows or hides through the same entry point, again with no ID parameter.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(132)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectShow([System.Runtime.InteropServices.InAttribute()] bool displayObject);
        
        /// <summary>
        /// No arguments and a bool result; like the translate, rotate and scale calls above it
        /// names no object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(133)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectResetPosition();
        
        /// <summary>
        /// Three BSTRs: the output file, a logical object name and a texture base path.
        /// SaveACOObject2, DispId 182, appends combineTextures as a fourth argument; this form
        /// leaves that choice to the COM side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(134)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SaveACOObject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ObjectFileName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string logicalObjectName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string TextureBasePath);
        
        /// <summary>
        /// Four int counts: objects, textures, materials, background pictures, with materials in
        /// third place, unlike ConfigureCache. FlushCaches takes four bools in this same order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(135)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ConfigureCache2([System.Runtime.InteropServices.InAttribute()] int cachedObjects, [System.Runtime.InteropServices.InAttribute()] int cachedTextures, [System.Runtime.InteropServices.InAttribute()] int cachedMaterials, [System.Runtime.InteropServices.InAttribute()] int cachedBackgroundPictures);
        
        /// <summary>
        /// One bool switches updating on and off through the same call. When a batch of calls is
        /// bracketed by EnableUpdate(false) and EnableUpdate(true), make sure the true call still
        /// runs when an exception interrupts the batch, for example from a finally block.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(136)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableUpdate([System.Runtime.InteropServices.InAttribute()] bool updateEnabled);
        
        /// <summary>
        /// Four independent bools in ConfigureCache2's order, so FlushCaches(false, true, false,
        /// false) names only the texture cache. Void return, so the caller gets no count of what
        /// was flushed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(137)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void FlushCaches([System.Runtime.InteropServices.InAttribute()] bool flushObjectCache, [System.Runtime.InteropServices.InAttribute()] bool flushTextureCache, [System.Runtime.InteropServices.InAttribute()] bool flushMaterialCache, [System.Runtime.InteropServices.InAttribute()] bool flushBackPicCache);
        
        /// <summary>
        /// No ID parameter, so it acts on the COM side's current object, unlike ObjectRemoveChild,
        /// which names a group and a child Index. IDs a caller still holds can be checked
        /// afterwards with ObjectIsLoaded.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(138)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectDelete();
        
        /// <summary>
        /// One bool turns the setting on or off through the same call; the bool result reports
        /// whether the COM side accepted it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(139)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectSwitchLight([System.Runtime.InteropServices.InAttribute()] bool lightsOn);
        
        /// <summary>
        /// SubObjectIndex is an int checked against nothing before the call; SubObjectCount is the
        /// count kept beside it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(140)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectSetHighlightedSubObject([System.Runtime.InteropServices.InAttribute()] int SubObjectIndex);
        
        /// <summary>
        /// Returns three sizes at once through outs; scaled is forwarded as given, so one object
        /// can report two sets of numbers. ObjectGetExtendX, Y and Z return one value each, so
        /// reading all three that way costs three native calls where this costs one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(141)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectGetExtend([System.Runtime.InteropServices.InAttribute()] bool scaled, out float dx, out float dy, out float dz);
        
        /// <summary>
        /// Single-axis form of ObjectGetExtend that returns its float directly; with no bool
        /// result, a failure shows only as an exception or as whatever value the COM side returns.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(142)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float ObjectGetExtendX([System.Runtime.InteropServices.InAttribute()] bool scaled);
        
        /// <summary>
        /// Y counterpart; pass the same scaled value as for X and Z or the three numbers describe
        /// different sizes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(143)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float ObjectGetExtendY([System.Runtime.InteropServices.InAttribute()] bool scaled);
        
        /// <summary>
        /// Z counterpart with the same scaled rule as X and Y.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(144)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float ObjectGetExtendZ([System.Runtime.InteropServices.InAttribute()] bool scaled);
        
        /// <summary>
        /// newCursorMode crosses as its belvidexCursorTypes value; GetCursorMode, DispId 243,
        /// returns the same enum type.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(145)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetCursorMode([System.Runtime.InteropServices.InAttribute()] belvidexCursorTypes newCursorMode);
        
        /// <summary>
        /// Same seven outs as GetViewing3D plus parallel as a bool out. GetPredefinedViewing
        /// returns the same eight after its viewingID and SetViewing3DEx takes them in this order,
        /// so a predefined viewing can be copied into the live one value for value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(146)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetViewing3DEx(out float VRPx, out float VRPy, out float VRPz, out float EyeX, out float EyeY, out float EyeZ, out float tanViewAngleHalf, out bool parallel);
        
        /// <summary>
        /// Eight values by value in GetViewing3DEx order; parallel is the one argument added over
        /// SetViewing3D.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(147)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetViewing3DEx([System.Runtime.InteropServices.InAttribute()] float VRPx, [System.Runtime.InteropServices.InAttribute()] float VRPy, [System.Runtime.InteropServices.InAttribute()] float VRPz, [System.Runtime.InteropServices.InAttribute()] float EyeX, [System.Runtime.InteropServices.InAttribute()] float EyeY, [System.Runtime.InteropServices.InAttribute()] float EyeZ, [System.Runtime.InteropServices.InAttribute()] float tanViewAngleHalf, [System.Runtime.InteropServices.InAttribute()] bool parallel);
        
        /// <summary>
        /// Takes objID rather than objOrGrpID, while ObjectForceLoad takes objOrGrpID; pass an
        /// object ID here, not a group ID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(148)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectIsLoaded([System.Runtime.InteropServices.InAttribute()] int objID);
        
        /// <summary>
        /// Lets a caller tell a group ID from an object ID before calling ObjectGetChildCount,
        /// whose parameter is named grpID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(149)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectIsGroup([System.Runtime.InteropServices.InAttribute()] int grpID);
        
        /// <summary>
        /// Returns the parent as an int; what comes back for an entry with no parent is set by the
        /// COM side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(150)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int ObjectGetParent([System.Runtime.InteropServices.InAttribute()] int objOrGrpID);
        
        /// <summary>
        /// Count that sits beside the Index given to ObjectGetChild, ObjectRemoveChild and
        /// ObjectRemoveChildKeepPos.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(151)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int ObjectGetChildCount([System.Runtime.InteropServices.InAttribute()] int grpID);
        
        /// <summary>
        /// Maps a position under objOrGrpID to the child's ID. Because the remove calls take an
        /// Index rather than an ID, a caller holding only an ID finds its Index by looping over
        /// ObjectGetChildCount and comparing each result of this call with that ID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(152)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int ObjectGetChild([System.Runtime.InteropServices.InAttribute()] int objOrGrpID, [System.Runtime.InteropServices.InAttribute()] int Index);
        
        /// <summary>
        /// Adds by ID (idOfChild) while removal goes by Index, an asymmetry to keep in mind.
        /// Returns an int, not a bool. ObjectAddChildKeepPos, DispId 194, has the same signature.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(153)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int ObjectAddChild([System.Runtime.InteropServices.InAttribute()] int objOrGrpID, [System.Runtime.InteropServices.InAttribute()] int idOfChild);
        
        /// <summary>
        /// Index is a position among objOrGrpID's children. If positions close up after a removal,
        /// removing several children from the highest Index downwards keeps the lower Index values
        /// valid.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(154)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectRemoveChild([System.Runtime.InteropServices.InAttribute()] int objOrGrpID, [System.Runtime.InteropServices.InAttribute()] int Index);
        
        /// <summary>
        /// No arguments; returns an int, the form the grpID and objOrGrpID parameters take.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(155)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int NewGroup();
        
        /// <summary>
        /// Takes objOrGrpID, so it accepts the same kind of ID as the group methods; bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(156)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectForceLoad([System.Runtime.InteropServices.InAttribute()] int objOrGrpID);
        
        /// <summary>
        /// animated and dropsDown are bools and minDropHeight a float; like the other ID-less
        /// Object* calls it acts on the COM side's current object. GetObjectInfo reports
        /// gravity-named bools per objID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(157)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectDrop([System.Runtime.InteropServices.InAttribute()] bool animated, [System.Runtime.InteropServices.InAttribute()] float minDropHeight, [System.Runtime.InteropServices.InAttribute()] bool dropsDown);
        
        /// <summary>
        /// flags is a raw int, not an enum, like DragAndDropObject's moveFlags; its bit meanings
        /// are set on the COM side and nothing here checks them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(158)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectMayMove([System.Runtime.InteropServices.InAttribute()] int objOrGrpID, [System.Runtime.InteropServices.InAttribute()] int flags);
        
        /// <summary>
        /// Three float outs for objOrGrpID. ObjectGetRealPos, DispId 196, has the identical
        /// signature but is a separate entry point, so the two triples cannot be assumed equal.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(159)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectGetCurPos([System.Runtime.InteropServices.InAttribute()] int objOrGrpID, out float x, out float y, out float z);
        
        /// <summary>
        /// X part of ObjectGetCurPos, returned directly with no bool to mark failure.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(160)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float ObjectGetCurPosX([System.Runtime.InteropServices.InAttribute()] int objOrGrpID);
        
        /// <summary>
        /// Y part of ObjectGetCurPos; one call per axis, so three calls read what ObjectGetCurPos
        /// reads in one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(161)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float ObjectGetCurPosY([System.Runtime.InteropServices.InAttribute()] int objOrGrpID);
        
        /// <summary>
        /// Z part of ObjectGetCurPos.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(162)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float ObjectGetCurPosZ([System.Runtime.InteropServices.InAttribute()] int objOrGrpID);
        
        /// <summary>
        /// Takes a mask int and returns an int in one call; compare DisableEvents, which is void
        /// and needs GetDisabledEvents to read its mask back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(163)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int DisableUserMovements([System.Runtime.InteropServices.InAttribute()] int newMask);
        
        /// <summary>
        /// Attaches a BSTR string to an object or group ID; void, so acceptance is not reported.
        /// ObjectGetUserData reads by the same ID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(164)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ObjectSetUserData([System.Runtime.InteropServices.InAttribute()] int objOrGroupID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string userData);
        
        /// <summary>
        /// Returns the stored value as a BSTR converted to a managed string; parameter spelling
        /// objOrGroupID matches ObjectSetUserData.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(165)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string ObjectGetUserData([System.Runtime.InteropServices.InAttribute()] int objOrGroupID);
        
        /// <summary>
        /// url crosses as a BSTR and moveFlags as an int; returns an int.
        /// DragAndDropObjectWithDefault, DispId 201, adds a DefaultObjectID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(166)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int DragAndDropObject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string url, [System.Runtime.InteropServices.InAttribute()] int moveFlags);
        
        /// <summary>
        /// Two BSTRs, textureURL then localFile; swapping them compiles because both are strings,
        /// so keep the order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(167)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SaveTextureToLocalFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string textureURL, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string localFile);
        
        /// <summary>
        /// The coordinate system is chosen per call. The same pick can give different numbers for
        /// different belvidexCoordinateTypes values.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(168)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetLastPickedPosition([System.Runtime.InteropServices.InAttribute()] belvidexCoordinateTypes whichCoordinateSystem, out float x, out float y, out float z);
        
        /// <summary>
        /// X part of GetLastPickedPosition; pass the same belvidexCoordinateTypes value to the X, Y
        /// and Z calls or the three numbers come from different coordinate systems.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(169)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float GetLastPickedPositionX([System.Runtime.InteropServices.InAttribute()] belvidexCoordinateTypes whichCoordinateSystem);
        
        /// <summary>
        /// Y part, same coordinate-system rule as X.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(170)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float GetLastPickedPositionY([System.Runtime.InteropServices.InAttribute()] belvidexCoordinateTypes whichCoordinateSystem);
        
        /// <summary>
        /// Z part, same coordinate-system rule as X.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(171)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float GetLastPickedPositionZ([System.Runtime.InteropServices.InAttribute()] belvidexCoordinateTypes whichCoordinateSystem);
        
        /// <summary>
        /// One BSTR for one material Index, the string counterpart named after GetMaterial. Its
        /// text format is set by the COM side, so parse it only against that format.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(172)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetMaterialAsString([System.Runtime.InteropServices.InAttribute()] int Index);
        
        /// <summary>
        /// String counterpart named after GetAnimationParameters, taking no arguments; the text
        /// layout is decided on the COM side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(173)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetAnimationParametersAsString();
        
        /// <summary>
        /// String counterpart named after GetSubAnimationInfo for one Index.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(174)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetSubAnimationInfoAsString([System.Runtime.InteropServices.InAttribute()] int Index);
        
        /// <summary>
        /// String counterpart named after GetViewing3DEx; there is no string counterpart for the
        /// shorter GetViewing3D.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(175)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetViewing3DExAsString();
        
        /// <summary>
        /// url crosses as a BSTR; void, so the caller learns nothing about the outcome except
        /// through an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(176)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void DragAndDropTexture([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string url);
        
        /// <summary>
        /// Same shape as DragAndDropTexture: one BSTR and no result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(177)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void DragAndDropMaterialFromURL([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string url);
        
        /// <summary>
        /// Eight values: the seven material values in GetMaterial order followed by refractionCoef,
        /// which matches ReplaceMaterialEx without its Index.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(178)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void DragAndDropMaterial([System.Runtime.InteropServices.InAttribute()] int colDifuse, [System.Runtime.InteropServices.InAttribute()] int colSpecular, [System.Runtime.InteropServices.InAttribute()] float alpha, [System.Runtime.InteropServices.InAttribute()] float coDifuse, [System.Runtime.InteropServices.InAttribute()] float coAmbient, [System.Runtime.InteropServices.InAttribute()] float coSpecular, [System.Runtime.InteropServices.InAttribute()] int flags, [System.Runtime.InteropServices.InAttribute()] float refractionCoef);
        
        /// <summary>
        /// Nine values: Index, the seven GetMaterial values and refractionCoef last. Moving a call
        /// from ReplaceMaterial to this form means adding only that last argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(179)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReplaceMaterialEx([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.InAttribute()] int colDifuse, [System.Runtime.InteropServices.InAttribute()] int colSpecular, [System.Runtime.InteropServices.InAttribute()] float alpha, [System.Runtime.InteropServices.InAttribute()] float coDifuse, [System.Runtime.InteropServices.InAttribute()] float coAmbient, [System.Runtime.InteropServices.InAttribute()] float coSpecular, [System.Runtime.InteropServices.InAttribute()] int flags, [System.Runtime.InteropServices.InAttribute()] float refractionCoef);
        
        /// <summary>
        /// The object return marshaled as Struct means a VARIANT: interop converts it to whatever
        /// managed type fits, for instance an array for a SAFEARRAY or null for an empty VARIANT,
        /// so test the runtime type before casting.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(180)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object GetCollidingObjects([System.Runtime.InteropServices.InAttribute()] int objOrGroupID);
        
        /// <summary>
        /// String counterpart of GetCollidingObjects for one objOrGroupID; its layout is set on the
        /// COM side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(181)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetCollidingObjectsAsString([System.Runtime.InteropServices.InAttribute()] int objOrGroupID);
        
        /// <summary>
        /// Adds combineTextures as a fourth argument after the three BSTRs of SaveACOObject, in the
        /// same order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(182)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SaveACOObject2([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ObjectFileName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string logicalObjectName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string TextureBasePath, [System.Runtime.InteropServices.InAttribute()] bool combineTextures);
        
        /// <summary>
        /// Two min/max pairs named after the INorvaNo Phi and Psi properties. Nothing here checks
        /// min against max, so SetPhiPsiRanges(10, 5, 0, 0) reaches the COM side with the Phi pair
        /// reversed. LockPsi takes a bool for Psi alone.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(183)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetPhiPsiRanges([System.Runtime.InteropServices.InAttribute()] float minPhi, [System.Runtime.InteropServices.InAttribute()] float maxPhi, [System.Runtime.InteropServices.InAttribute()] float minPsi, [System.Runtime.InteropServices.InAttribute()] float maxPsi);
        
        /// <summary>
        /// dir is an belvidexWalkThroughDirection value and howFar is a float distance for a single
        /// step.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(184)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool WalkThroughStep([System.Runtime.InteropServices.InAttribute()] belvidexWalkThroughDirection dir, [System.Runtime.InteropServices.InAttribute()] float howFar);
        
        /// <summary>
        /// Count that sits beside the viewingID of the four predefined-viewing methods below.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(185)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int NumberOfPredefinedViewings();
        
        /// <summary>
        /// viewingID plus a BSTR Language gives a BSTR name, the same id-plus-Language shape as
        /// GetSubObjectName.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(186)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string NameOfPredefinedViewing([System.Runtime.InteropServices.InAttribute()] int viewingID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Language);
        
        /// <summary>
        /// Applies one viewingID; the bool result reports acceptance. GetPredefinedViewing reads
        /// the same entry's values without applying them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(187)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetPredefinedViewing([System.Runtime.InteropServices.InAttribute()] int viewingID);
        
        /// <summary>
        /// viewingID in, then the eight outs in GetViewing3DEx order, so the results can be passed
        /// straight to SetViewing3DEx.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(188)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetPredefinedViewing([System.Runtime.InteropServices.InAttribute()] int viewingID, out float VRPx, out float VRPy, out float VRPz, out float EyeX, out float EyeY, out float EyeZ, out float tanViewAngleHalf, out bool parallel);
        
        /// <summary>
        /// String counterpart named after GetPredefinedViewing for one viewingID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(189)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetPredefinedViewingAsString([System.Runtime.InteropServices.InAttribute()] int viewingID);
        
        /// <summary>
        /// Returns a BSTR for one objOrGroupID; ObjectSetPositionFromString takes a string for the
        /// same kind of ID. Treat the text as opaque and pass it back as received.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(190)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string ObjectGetPositionAsString([System.Runtime.InteropServices.InAttribute()] int objOrGroupID);
        
        /// <summary>
        /// Takes the ID and a BSTR position; the bool result is the only sign the string was
        /// accepted.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(191)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectSetPositionFromString([System.Runtime.InteropServices.InAttribute()] int objOrGroupID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string position);
        
        /// <summary>
        /// Same signature as ObjectRotate under DispId 192; see there before choosing between them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(192)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectTurn([System.Runtime.InteropServices.InAttribute()] float axisVectorX, [System.Runtime.InteropServices.InAttribute()] float axisVectorY, [System.Runtime.InteropServices.InAttribute()] float axisVectorZ, [System.Runtime.InteropServices.InAttribute()] float angle);
        
        /// <summary>
        /// Same signature as ObjectTranslate under DispId 193; the compiler cannot tell a swapped
        /// call apart.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(193)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectTranslate2([System.Runtime.InteropServices.InAttribute()] float x, [System.Runtime.InteropServices.InAttribute()] float y, [System.Runtime.InteropServices.InAttribute()] float z);
        
        /// <summary>
        /// Same parameters and int result as ObjectAddChild under its own DispId 194.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(194)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int ObjectAddChildKeepPos([System.Runtime.InteropServices.InAttribute()] int objOrGrpID, [System.Runtime.InteropServices.InAttribute()] int idOfChild);
        
        /// <summary>
        /// Same parameters and bool result as ObjectRemoveChild; the Index rule there applies here
        /// too.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(195)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectRemoveChildKeepPos([System.Runtime.InteropServices.InAttribute()] int objOrGrpID, [System.Runtime.InteropServices.InAttribute()] int Index);
        
        /// <summary>
        /// Same signature as ObjectGetCurPos but a separate entry point; see there.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(196)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ObjectGetRealPos([System.Runtime.InteropServices.InAttribute()] int objOrGrpID, out float x, out float y, out float z);
        
        /// <summary>
        /// X part of ObjectGetRealPos, returned directly with no bool.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(197)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float ObjectGetRealPosX([System.Runtime.InteropServices.InAttribute()] int objOrGrpID);
        
        /// <summary>
        /// Y part of ObjectGetRealPos.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(198)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float ObjectGetRealPosY([System.Runtime.InteropServices.InAttribute()] int objOrGrpID);
        
        /// <summary>
        /// Z part of ObjectGetRealPos.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(199)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float ObjectGetRealPosZ([System.Runtime.InteropServices.InAttribute()] int objOrGrpID);
        
        /// <summary>
        /// String counterpart named after ObjectGetRealPos; ObjectGetPositionAsString is the one
        /// named after the current position.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(200)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string ObjectGetRealPositionAsString([System.Runtime.InteropServices.InAttribute()] int objOrGroupID);
        
        /// <summary>
        /// Adds DefaultObjectID after the url and moveFlags of DragAndDropObject; returns an int.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int DragAndDropObjectWithDefault([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string url, [System.Runtime.InteropServices.InAttribute()] int moveFlags, [System.Runtime.InteropServices.InAttribute()] int DefaultObjectID);
        
        /// <summary>
        /// chunkID plus a bool, so the same call turns the setting on and off for each chunkID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool RegisterChunkNotify([System.Runtime.InteropServices.InAttribute()] int chunkID, [System.Runtime.InteropServices.InAttribute()] bool wantNotification);
        
        /// <summary>
        /// Same four leading arguments as SaveBitmap but no FileName; the result comes back as a
        /// BSTR whose content is set by the COM side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string SaveBitmapAsString([System.Runtime.InteropServices.InAttribute()] belvidexBitmapQuality quality, [System.Runtime.InteropServices.InAttribute()] bool raytrace, [System.Runtime.InteropServices.InAttribute()] int PixelWidth, [System.Runtime.InteropServices.InAttribute()] int PixelHeight);
        
        /// <summary>
        /// Same four arguments as SaveBitmapAsString; the bool result is the only report of the
        /// outcome.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SaveBitmapToClipboard([System.Runtime.InteropServices.InAttribute()] belvidexBitmapQuality quality, [System.Runtime.InteropServices.InAttribute()] bool raytrace, [System.Runtime.InteropServices.InAttribute()] int PixelWidth, [System.Runtime.InteropServices.InAttribute()] int PixelHeight);
        
        /// <summary>
        /// Returns the distance as an int; SetSnapDistance takes an int too, while the snap angle
        /// is a float.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(205)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetSnapDistance();
        
        /// <summary>
        /// dist goes by value with no range check here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(206)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetSnapDistance([System.Runtime.InteropServices.InAttribute()] int dist);
        
        /// <summary>
        /// One bool enables or disables through the same call; void, so no confirmation comes back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(207)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableSnap([System.Runtime.InteropServices.InAttribute()] bool snapEnabled);
        
        /// <summary>
        /// Returns the angle as a float, in units set by the COM side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(208)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float GetSnapAngle();
        
        /// <summary>
        /// angle goes by value; bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(209)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetSnapAngle([System.Runtime.InteropServices.InAttribute()] float angle);
        
        /// <summary>
        /// eventMask is a plain int and the call is void; GetDisabledEvents returns the mask as an
        /// int. Delegates attached through the add_ methods are not removed by this call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(210)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void DisableEvents([System.Runtime.InteropServices.InAttribute()] int eventMask);
        
        /// <summary>
        /// Returns the int mask set through DisableEvents.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(211)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetDisabledEvents();
        
        /// <summary>
        /// Takes x and y as floats and fills objOrGrpID, SubObjIdx and Cookie as ints; check the
        /// bool before using them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(212)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetPickInfo([System.Runtime.InteropServices.InAttribute()] float x, [System.Runtime.InteropServices.InAttribute()] float y, out int objOrGrpID, out int SubObjIdx, out int Cookie);
        
        /// <summary>
        /// texPath crosses as a BSTR; bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(213)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool AddTexturePath([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string texPath);
        
        /// <summary>
        /// One bool shows or hides; AreSnapPointsVisible reads the state.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(214)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ShowSnapPoints([System.Runtime.InteropServices.InAttribute()] bool bShow);
        
        /// <summary>
        /// Reads the visibility set through ShowSnapPoints.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(215)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool AreSnapPointsVisible();
        
        /// <summary>
        /// Count that sits beside the idx of ModifySnapPoint, RemoveSnapPoint, GetSnapPoint and
        /// HiliteSnapPoint.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(216)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetSnapPointCount();
        
        /// <summary>
        /// Three floats in; returns an int rather than a bool, so success is read from that int by
        /// the COM side's convention.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(217)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int AddSnapPoint([System.Runtime.InteropServices.InAttribute()] float x, [System.Runtime.InteropServices.InAttribute()] float y, [System.Runtime.InteropServices.InAttribute()] float z);
        
        /// <summary>
        /// idx plus three floats; GetSnapPoint reads the same three back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(218)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ModifySnapPoint([System.Runtime.InteropServices.InAttribute()] int idx, [System.Runtime.InteropServices.InAttribute()] float x, [System.Runtime.InteropServices.InAttribute()] float y, [System.Runtime.InteropServices.InAttribute()] float z);
        
        /// <summary>
        /// Removes one idx; re-read GetSnapPointCount afterwards before looping again.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(219)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool RemoveSnapPoint([System.Runtime.InteropServices.InAttribute()] int idx);
        
        /// <summary>
        /// idx in, three float outs back; check the bool first.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(220)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetSnapPoint([System.Runtime.InteropServices.InAttribute()] int idx, out float x, out float y, out float z);
        
        /// <summary>
        /// No arguments; bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(221)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ClearAllSnapPoints();
        
        /// <summary>
        /// No arguments and no result; the picking it starts reports back, if at all, through
        /// registered events.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(222)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void PickSnapPoint();
        
        /// <summary>
        /// radius is a float passed by value; GetSnapPointSize is the getter.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(223)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetSnapPointSize([System.Runtime.InteropServices.InAttribute()] float radius);
        
        /// <summary>
        /// Returns the float set through SetSnapPointSize.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(224)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float GetSnapPointSize();
        
        /// <summary>
        /// uint with the OLE_COLOR alias; the alias only names the type library type and the value
        /// crosses as a plain 32-bit number.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(225)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetSnapPointColor([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")] uint col);
        
        /// <summary>
        /// Return value carries the same OLE_COLOR alias as SetSnapPointColor.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(226)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        public virtual extern uint GetSnapPointColor();
        
        /// <summary>
        /// Same uint OLE_COLOR form as SetSnapPointColor but for the hilite color.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(227)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetSnapPointHiliteColor([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")] uint col);
        
        /// <summary>
        /// Getter for the hilite color, same uint form.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(228)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        public virtual extern uint GetSnapPointHiliteColor();
        
        /// <summary>
        /// idx names one snap point; bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(229)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool HiliteSnapPoint([System.Runtime.InteropServices.InAttribute()] int idx);
        
        /// <summary>
        /// trans is a float passed by value; its range is decided on the COM side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(230)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetSnapPointTransparency([System.Runtime.InteropServices.InAttribute()] float trans);
        
        /// <summary>
        /// Returns the float set through SetSnapPointTransparency.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(231)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float GetSnapPointTransparency();
        
        /// <summary>
        /// One bool shows or hides; the matching getter is AreSnapMeasurementsVisible, whose name
        /// differs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(232)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ShowMeasurements([System.Runtime.InteropServices.InAttribute()] bool bShow);
        
        /// <summary>
        /// Reads what ShowMeasurements set.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(233)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool AreSnapMeasurementsVisible();
        
        /// <summary>
        /// Count that sits beside the idx of the measurement methods below.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(234)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetMeasurementCount();
        
        /// <summary>
        /// Two object IDs, each followed by three floats; returns an int, not a bool.
        /// GetMeasurement returns the same eight values in the same order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(235)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int AddMeasurement([System.Runtime.InteropServices.InAttribute()] int objID1, [System.Runtime.InteropServices.InAttribute()] float x1, [System.Runtime.InteropServices.InAttribute()] float y1, [System.Runtime.InteropServices.InAttribute()] float z1, [System.Runtime.InteropServices.InAttribute()] int objID2, [System.Runtime.InteropServices.InAttribute()] float x2, [System.Runtime.InteropServices.InAttribute()] float y2, [System.Runtime.InteropServices.InAttribute()] float z2);
        
        /// <summary>
        /// idx plus the six coordinates but no object IDs, so the IDs given to AddMeasurement
        /// cannot be changed here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(236)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ModifyMeasurement([System.Runtime.InteropServices.InAttribute()] int idx, [System.Runtime.InteropServices.InAttribute()] float x1, [System.Runtime.InteropServices.InAttribute()] float y1, [System.Runtime.InteropServices.InAttribute()] float z1, [System.Runtime.InteropServices.InAttribute()] float x2, [System.Runtime.InteropServices.InAttribute()] float y2, [System.Runtime.InteropServices.InAttribute()] float z2);
        
        /// <summary>
        /// Removes one idx; re-read GetMeasurementCount before looping again.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(237)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool RemoveMeasurement([System.Runtime.InteropServices.InAttribute()] int idx);
        
        /// <summary>
        /// idx in, then eight outs in AddMeasurement's order; check the bool first.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(238)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetMeasurement([System.Runtime.InteropServices.InAttribute()] int idx, out int objID1, out float x1, out float y1, out float z1, out int objID2, out float x2, out float y2, out float z2);
        
        /// <summary>
        /// No arguments; bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(239)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ClearAllMeasurements();
        
        /// <summary>
        /// No arguments and no result, like PickSnapPoint; StopMeasurePicking has a bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(240)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void PickMeasurement();
        
        /// <summary>
        /// idx names one measurement; bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(241)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool HiliteMeasurement([System.Runtime.InteropServices.InAttribute()] int idx);
        
        /// <summary>
        /// Returns the belvidexKeyState enum value directly.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(242)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern belvidexKeyState GetKeyState();
        
        /// <summary>
        /// Returns the belvidexCursorTypes value that SetCursorMode takes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(243)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern belvidexCursorTypes GetCursorMode();
        
        /// <summary>
        /// No arguments and no result, like PickMeasurement.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(244)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void PickChainMeasurement();
        
        /// <summary>
        /// One bool shows or hides; IsMeasureScaleVisible reads it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(245)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ShowMeasureScale([System.Runtime.InteropServices.InAttribute()] bool bShow);
        
        /// <summary>
        /// Reads what ShowMeasureScale set.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(246)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool IsMeasureScaleVisible();
        
        /// <summary>
        /// bMetric is one bool; IsMeasureMetric reads it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(247)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetMeasureScale([System.Runtime.InteropServices.InAttribute()] bool bMetric);
        
        /// <summary>
        /// Reads the setting written by SetMeasureScale.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(248)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool IsMeasureMetric();
        
        /// <summary>
        /// Returns the belvidexSnapFlags value that SetSnapFlags takes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(249)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern belvidexSnapFlags GetSnapFlags();
        
        /// <summary>
        /// eSnap is an belvidexSnapFlags value. Combining flags depends on that enum's definition.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(250)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetSnapFlags([System.Runtime.InteropServices.InAttribute()] belvidexSnapFlags eSnap);
        
        /// <summary>
        /// Four outs for objID: a float pDefaultZ and three bools; the p prefix on the names is
        /// kept as declared. Check the bool result before using them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(251)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetObjectInfo([System.Runtime.InteropServices.InAttribute()] int objID, out float pDefaultZ, out bool pHasGravity, out bool pHasGravityUp, out bool pHasGravityDefaultOn);
        
        /// <summary>
        /// Returns the float written by SetMeasureFactor.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(252)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float GetMeasureFactor();
        
        /// <summary>
        /// fScale goes by value; nothing here rejects 0 or a negative factor.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(253)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetMeasureFactor([System.Runtime.InteropServices.InAttribute()] float fScale);
        
        /// <summary>
        /// Takes one idx; SelectAllMeasurements works on every measurement at once.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(254)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool DeselectMeasurement([System.Runtime.InteropServices.InAttribute()] int idx);
        
        /// <summary>
        /// One bool selects or deselects all through the same call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(255)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SelectAllMeasurements([System.Runtime.InteropServices.InAttribute()] bool bSelect);
        
        /// <summary>
        /// No arguments; bool result, unlike the void Pick calls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(256)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool StopMeasurePicking();
        
        /// <summary>
        /// Six floats without the object IDs GetMeasurement returns; the two are separate reads of
        /// one idx.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(257)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetMeasurementWC([System.Runtime.InteropServices.InAttribute()] int idx, out float x1, out float y1, out float z1, out float x2, out float y2, out float z2);
        
        /// <summary>
        /// bLock is one bool for Psi alone; SetPhiPsiRanges sets ranges for both names.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(258)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool LockPsi([System.Runtime.InteropServices.InAttribute()] bool bLock);
        
        /// <summary>
        /// The properties below are explicit implementations of INorvaNo. They are reachable only
        /// through an INorvaNo reference, not through an NorvaNoClass variable.
        /// </summary>
        extern belvidexAppearance INorvaNo.Appearance
        {
            // FBindable marks Appearance as bindable in the type library, on both accessors.
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter takes belvidexAppearance by value; reading it back goes through the
            // getter above.
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// BackColor is a uint with the OLE_COLOR alias on the property, the getter's return and
        /// the setter's value; the alias only names the type library type.
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        extern uint INorvaNo.BackColor
        {
            // Getter returns the uint unchanged from the COM side.
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Setter passes the uint straight through; no conversion from int happens here.
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
            set;
        }
        
        /// <summary>
        /// BackStyle crosses as its belvidexBackStyle value in both directions.
        /// </summary>
        extern belvidexBackStyle INorvaNo.BackStyle
        {
            // Bindable getter.
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Bindable setter.
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// BorderStyle crosses as its belvidexBorderStyle value in both directions.
        /// </summary>
        extern belvidexBorderStyle INorvaNo.BorderStyle
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Enabled is a bool with bindable accessors.
        /// </summary>
        extern bool INorvaNo.Enabled
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// TexturePath crosses as a BSTR in both directions: the getter's return and the setter's
        /// value.
        /// </summary>
        extern string INorvaNo.TexturePath
        {
            // The returned BSTR is converted to a managed string and freed.
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // A null string reaches the COM side as a null BSTR.
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// VisuDLL is a BSTR string in both directions, like TexturePath.
        /// </summary>
        extern string INorvaNo.VisuDLL
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// DisplayMode crosses as its belvidexDisplayMode value.
        /// </summary>
        extern belvidexDisplayMode INorvaNo.DisplayMode
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Get-only, so assigning it through INorvaNo does not compile; it also lacks FBindable.
        /// </summary>
        extern bool INorvaNo.VRDeviceAvailable
        {
            // The only accessor; no bindable flag.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// ButtonRayTraceEnabled is a bool with bindable accessors.
        /// </summary>
        extern bool INorvaNo.ButtonRayTraceEnabled
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// ButtonVREnabled is a bool; VRDeviceAvailable is the read-only bool beside it.
        /// </summary>
        extern bool INorvaNo.ButtonVREnabled
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Get-only bool; it can be read but not assigned.
        /// </summary>
        extern bool INorvaNo.ObjectHasAnimation
        {
            // Bindable getter with no setter to match.
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// CurrentTime is a float with neither accessor marked bindable.
        /// </summary>
        extern float INorvaNo.CurrentTime
        {
            // Plain getter.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Plain setter taking the float by value.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// ObjectURL is a BSTR in both directions with bindable accessors.
        /// </summary>
        extern string INorvaNo.ObjectURL
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// TextureBaseURL is a BSTR in both directions, but unlike ObjectURL neither accessor is
        /// bindable.
        /// </summary>
        extern string INorvaNo.TextureBaseURL
        {
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// AnimPlaying is a bool with bindable accessors, readable and writable.
        /// </summary>
        extern bool INorvaNo.AnimPlaying
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// ObjectUID is a BSTR in both directions.
        /// </summary>
        extern string INorvaNo.ObjectUID
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Phi is a float; SetPhiPsiRanges takes min and max values named after it.
        /// </summary>
        extern float INorvaNo.Phi
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Psi is a float; LockPsi and SetPhiPsiRanges use the same name.
        /// </summary>
        extern float INorvaNo.Psi
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Bool with no bindable flag on either accessor.
        /// </summary>
        extern bool INorvaNo.LoadObjectMenuEnabled
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Bool with no bindable flag, like LoadObjectMenuEnabled.
        /// </summary>
        extern bool INorvaNo.PopupMenuEnabled
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// HideControls is a bindable bool.
        /// </summary>
        extern bool INorvaNo.HideControls
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// HideScrollBars is a bindable bool.
        /// </summary>
        extern bool INorvaNo.HideScrollBars
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// BackPictureURL is a BSTR in both directions; BackPicMode, BackPicOffsetX and
        /// BackPicOffsetY are separate properties.
        /// </summary>
        extern string INorvaNo.BackPictureURL
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Zoom is a float; no range is enforced on this side.
        /// </summary>
        extern float INorvaNo.Zoom
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// PanX is a float, set independently of PanY.
        /// </summary>
        extern float INorvaNo.PanX
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// PanY is a float, set independently of PanX.
        /// </summary>
        extern float INorvaNo.PanY
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// SaveFilesWithDocument is a bindable bool.
        /// </summary>
        extern bool INorvaNo.SaveFilesWithDocument
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Language is a BSTR in both directions; GetSubObjectName and NameOfPredefinedViewing take
        /// their own Language argument per call.
        /// </summary>
        extern string INorvaNo.Language
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// TooltipTimeout is an int whose unit is decided on the COM side.
        /// </summary>
        extern int INorvaNo.TooltipTimeout
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// LocalSaveAllowed is a bindable bool.
        /// </summary>
        extern bool INorvaNo.LocalSaveAllowed
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Filter is a bindable bool.
        /// </summary>
        extern bool INorvaNo.Filter
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// FlatTexturePath is a bindable bool, not a string like TexturePath.
        /// </summary>
        extern bool INorvaNo.FlatTexturePath
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// AnimateOnClick is a bindable bool.
        /// </summary>
        extern bool INorvaNo.AnimateOnClick
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Get-only bool with no bindable flag, so it can only be read.
        /// </summary>
        extern bool INorvaNo.HasThumbnail
        {
            // Only accessor.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// KeepSpinning is a bindable bool; SpinPhi and SpinPsi are floats beside it.
        /// </summary>
        extern bool INorvaNo.KeepSpinning
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// SpinPhi is a float.
        /// </summary>
        extern float INorvaNo.SpinPhi
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// SpinPsi is a float.
        /// </summary>
        extern float INorvaNo.SpinPsi
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// EnabledMenus is a raw int, not an enum, so its bits are set on the COM side.
        /// </summary>
        extern int INorvaNo.EnabledMenus
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// BackPicMode crosses as its belvidexBackPicModes value.
        /// </summary>
        extern belvidexBackPicModes INorvaNo.BackPicMode
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// DelayBeforeLoad is an int in units set on the COM side.
        /// </summary>
        extern int INorvaNo.DelayBeforeLoad
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// DelayAfterPreview is an int in units set on the COM side.
        /// </summary>
        extern int INorvaNo.DelayAfterPreview
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// MenuNameForPreview is a BSTR in both directions.
        /// </summary>
        extern string INorvaNo.MenuNameForPreview
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// MenuNameFor3D is a BSTR in both directions.
        /// </summary>
        extern string INorvaNo.MenuNameFor3D
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// AnimSpeed is a float; no range is enforced here.
        /// </summary>
        extern float INorvaNo.AnimSpeed
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Walkthrough is a bindable bool; WalkThroughStep is the method with the similar name.
        /// </summary>
        extern bool INorvaNo.Walkthrough
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// IncrementalDisplay is a bindable bool.
        /// </summary>
        extern bool INorvaNo.IncrementalDisplay
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// PreviewMode is a raw int rather than an enum.
        /// </summary>
        extern int INorvaNo.PreviewMode
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// BackPicOffsetX is an int, set independently of BackPicOffsetY.
        /// </summary>
        extern int INorvaNo.BackPicOffsetX
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// BackPicOffsetY is an int, set independently of BackPicOffsetX.
        /// </summary>
        extern int INorvaNo.BackPicOffsetY
        {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Explicit INorvaNo versions of methods that are also public above. Calls made through
        /// an INorvaNo reference bind here rather than to the public virtual members.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern bool INorvaNo.GetAnimationParameters(out float Length, out float FramesPerSecond, out int SubAnimCount);
        
        /// <summary>
        /// Explicit INorvaNo copy of StartAnimation with no DispId attribute of its own.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void INorvaNo.StartAnimation();
        
        /// <summary>
        /// Explicit INorvaNo copy of StopAnimation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void INorvaNo.StopAnimation();
        
        /// <summary>
        /// Explicit copy of GetSubAnimationInfo with the same BSTR out for Name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern bool INorvaNo.GetSubAnimationInfo([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string Name, out float StartTime, out float EndTime);
        
        /// <summary>
        /// Explicit copy of StartSubAnimation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern bool INorvaNo.StartSubAnimation([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.InAttribute()] bool repeat);
        
        /// <summary>
        /// Explicit copy of BrowseForTexturePath.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void INorvaNo.BrowseForTexturePath();
        
        /// <summary>
        /// Explicit copy of LoadObject; FileName is marshaled as a BSTR here too.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern bool INorvaNo.LoadObject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// Explicit copy of SaveMiniBitmap.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern bool INorvaNo.SaveMiniBitmap([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// Explicit copy of ShowAll.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void INorvaNo.ShowAll();
        
        /// <summary>
        /// Explicit copy of DisableBackgroundLogo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void INorvaNo.DisableBackgroundLogo([System.Runtime.InteropServices.InAttribute()] int PassCode);
        
        /// <summary>
        /// Explicit copy of SaveBitmap with the same five parameters in the same order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern bool INorvaNo.SaveBitmap([System.Runtime.InteropServices.InAttribute()] belvidexBitmapQuality quality, [System.Runtime.InteropServices.InAttribute()] bool raytrace, [System.Runtime.InteropServices.InAttribute()] int PixelWidth, [System.Runtime.InteropServices.InAttribute()] int PixelHeight, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// Explicit copy of DisplayThumbnail.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern bool INorvaNo.DisplayThumbnail([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// Explicit copy of Show2DView.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void INorvaNo.Show2DView([System.Runtime.InteropServices.InAttribute()] bool view2D);
        
        /// <summary>
        /// Explicit copy of OneTimeRaytrace.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void INorvaNo.OneTimeRaytrace();
        
        /// <summary>
        /// Explicit copy of SaveObject with the same two BSTRs around the bool.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern bool INorvaNo.SaveObject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ObjectFileName, [System.Runtime.InteropServices.InAttribute()] bool useBelvidexFormat, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string TextureBasePath);
        
        /// <summary>
        /// Three-count cache setup kept on INorvaNo. The four-count ConfigureCache2 exists only
        /// on the class's public surface in this file.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern bool INorvaNo.ConfigureCache([System.Runtime.InteropServices.InAttribute()] int cachedObjects, [System.Runtime.InteropServices.InAttribute()] int cachedTextures, [System.Runtime.InteropServices.InAttribute()] int cachedBackgroundPictures);
        
        /// <summary>
        /// Registers prm for SubObjectPicked notifications from the event interface named in
        /// ComSourceInterfaces; remove_SubObjectPicked with the same delegate instance detaches it.
        /// Each event has its own delegate type, so a handler for one event cannot be passed to
        /// another event's add_ method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_SubObjectPicked(_NorvaNoEvents_SubObjectPickedEventHandler prm);
        
        /// <summary>
        /// Pass the delegate given to add_SubObjectPicked; a different delegate instance does not
        /// match it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_SubObjectPicked(_NorvaNoEvents_SubObjectPickedEventHandler prm);
        
        /// <summary>
        /// Registers a Click handler; detach it through remove_Click.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_Click(_NorvaNoEvents_ClickEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_Click.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_Click(_NorvaNoEvents_ClickEventHandler prm);
        
        /// <summary>
        /// Registers an AnimationDone handler, the notification named alongside StartAnimation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_AnimationDone(_NorvaNoEvents_AnimationDoneEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_AnimationDone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_AnimationDone(_NorvaNoEvents_AnimationDoneEventHandler prm);
        
        /// <summary>
        /// Registers an AnimationStarted handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_AnimationStarted(_NorvaNoEvents_AnimationStartedEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_AnimationStarted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_AnimationStarted(_NorvaNoEvents_AnimationStartedEventHandler prm);
        
        /// <summary>
        /// Registers an ObjectLoaded handler; register it before calling LoadObject or AddObject if
        /// the notification for that call is wanted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_ObjectLoaded(_NorvaNoEvents_ObjectLoadedEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_ObjectLoaded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_ObjectLoaded(_NorvaNoEvents_ObjectLoadedEventHandler prm);
        
        /// <summary>
        /// Registers a ThumbnailDone handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_ThumbnailDone(_NorvaNoEvents_ThumbnailDoneEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_ThumbnailDone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_ThumbnailDone(_NorvaNoEvents_ThumbnailDoneEventHandler prm);
        
        /// <summary>
        /// Registers a TextureChanged handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_TextureChanged(_NorvaNoEvents_TextureChangedEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_TextureChanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_TextureChanged(_NorvaNoEvents_TextureChangedEventHandler prm);
        
        /// <summary>
        /// Registers a MaterialChanged handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_MaterialChanged(_NorvaNoEvents_MaterialChangedEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_MaterialChanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_MaterialChanged(_NorvaNoEvents_MaterialChangedEventHandler prm);
        
        /// <summary>
        /// Registers an ObjectMove handler; ObjectMoving has its own separate pair.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_ObjectMove(_NorvaNoEvents_ObjectMoveEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_ObjectMove.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_ObjectMove(_NorvaNoEvents_ObjectMoveEventHandler prm);
        
        /// <summary>
        /// Registers an ObjectMoving handler, distinct from ObjectMove.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_ObjectMoving(_NorvaNoEvents_ObjectMovingEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_ObjectMoving.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_ObjectMoving(_NorvaNoEvents_ObjectMovingEventHandler prm);
        
        /// <summary>
        /// Registers a MouseReleased handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_MouseReleased(_NorvaNoEvents_MouseReleasedEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_MouseReleased.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_MouseReleased(_NorvaNoEvents_MouseReleasedEventHandler prm);
        
        /// <summary>
        /// Registers a ClickWithKeys handler, separate from Click.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_ClickWithKeys(_NorvaNoEvents_ClickWithKeysEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_ClickWithKeys.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_ClickWithKeys(_NorvaNoEvents_ClickWithKeysEventHandler prm);
        
        /// <summary>
        /// Registers a MouseDown handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_MouseDown(_NorvaNoEvents_MouseDownEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_MouseDown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_MouseDown(_NorvaNoEvents_MouseDownEventHandler prm);
        
        /// <summary>
        /// Registers a ChunkDataAvailable handler; RegisterChunkNotify is the per-chunkID switch
        /// named alongside it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_ChunkDataAvailable(_NorvaNoEvents_ChunkDataAvailableEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_ChunkDataAvailable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_ChunkDataAvailable(_NorvaNoEvents_ChunkDataAvailableEventHandler prm);
        
        /// <summary>
        /// Registers a FileDropped handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_FileDropped(_NorvaNoEvents_FileDroppedEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_FileDropped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_FileDropped(_NorvaNoEvents_FileDroppedEventHandler prm);
        
        /// <summary>
        /// Registers a PointPicked handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_PointPicked(_NorvaNoEvents_PointPickedEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_PointPicked.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_PointPicked(_NorvaNoEvents_PointPickedEventHandler prm);
        
        /// <summary>
        /// Registers a MeasureDone handler, named alongside PickMeasurement and
        /// PickChainMeasurement.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_MeasureDone(_NorvaNoEvents_MeasureDoneEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_MeasureDone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_MeasureDone(_NorvaNoEvents_MeasureDoneEventHandler prm);
        
        /// <summary>
        /// Registers an ObjectSnaps handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void add_ObjectSnaps(_NorvaNoEvents_ObjectSnapsEventHandler prm);
        
        /// <summary>
        /// Detaches a handler registered through add_ObjectSnaps; this is the last add_/remove_
        /// pair of the event interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void remove_ObjectSnaps(_NorvaNoEvents_ObjectSnapsEventHandler prm);
    }
    
    #pragma warning restore 1591
}
