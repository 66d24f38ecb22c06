/*
 * Declares the COM interop view of an unmanaged component. Its members cover animation, object
 * loading and saving, materials and textures, camera viewing, grouping and placement of objects,
 * snap points and measurements. No managed code implements it: a caller casts a COM object to the
 * interface, the runtime queries that object for the interface ID, and each call is marshalled to
 * native code. Strings cross as BSTRs, and out parameters are filled through native pointers. The
 * interface holds no managed state between calls, so every index and ID argument refers to
 * whatever the component itself holds.
 */
#pragma warning disable CS1591

namespace NorvaNo
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeLibType carries the type-library flags, and Guid is the interface ID the runtime asks
    /// for during QueryInterface. A cast fails with InvalidCastException if the COM object does not
    /// answer to that ID. With no InterfaceType attribute the runtime treats the interface as dual,
    /// so early-bound calls use vtable slots in declaration order. After the three IUnknown and
    /// four IDispatch slots, Refresh is slot 7 and GetAnimationParameters is slot 8. Inserting,
    /// removing or reordering members shifts every later slot, and calls then reach the wrong
    /// native method.
    /// </summary>
    [TypeLibType(4160)]
    [Guid("B1953AD8-C50E-11d3-B020-00A0C9251384")]
    [ComImport]
    public interface INorvaNo2
    {
        /// <summary>
        /// The negative dispatch ID lies in the range reserved for standard members, unlike the
        /// sequential IDs from 100 that follow. Late-bound callers invoke by these IDs, so they
        /// have to match the component's type library.
        /// </summary>
        [DispId(-550)]
        void Refresh();

        /// <summary>
        /// The native methods return HRESULTs. The runtime turns the native [out, retval] into this
        /// bool result and throws COMException on a failing HRESULT, so a false result and an
        /// exception are separate outcomes. The bool marshals as VARIANT_BOOL, where true is -1 and
        /// false is 0. The out floats are written through native pointers and need no initial
        /// value.
        /// </summary>
        [DispId(100)]
        bool GetAnimationParameters(out float Length, out float FramesPerSecond, out int SubAnimCount);

        [DispId(101)]
        void StartAnimation();

        [DispId(102)]
        void StopAnimation();

        /// <summary>
        /// Name comes back as a BSTR, which the marshaller converts to a managed string and then
        /// releases, so the caller owns nothing native. Index is passed through as it is, with no
        /// managed range check.
        /// </summary>
        [DispId(103)]
        bool GetSubAnimationInfo([In] int Index, [MarshalAs(UnmanagedType.BStr)] out string Name, out float StartTime, out float EndTime);

        [DispId(104)]
        bool StartSubAnimation([In] int Index, [In] bool repeat);

        [DispId(105)]
        void BrowseForTexturePath();

        [DispId(106)]
        bool LoadObject([In, MarshalAs(UnmanagedType.BStr)] string FileName);

        [DispId(107)]
        bool SaveMiniBitmap([In, MarshalAs(UnmanagedType.BStr)] string FileName);

        [DispId(108)]
        void ShowAll();

        [DispId(109)]
        void DisableBackgroundLogo([In] int PassCode);

        /// <summary>
        /// The enum argument crosses as its underlying integer, so values outside its declared
        /// members are passed through unchecked. SaveBitmapAsString and SaveBitmapToClipboard take
        /// the same four leading arguments in the same order; only this method adds FileName.
        /// </summary>
        [DispId(110)]
        bool SaveBitmap([In] belvidexBitmapQuality quality, [In] bool raytrace, [In] int PixelWidth, [In] int PixelHeight, [In, MarshalAs(UnmanagedType.BStr)] string FileName);

        [DispId(111)]
        bool DisplayThumbnail([In, MarshalAs(UnmanagedType.BStr)] string FileName);

        [DispId(112)]
        void Show2DView([In] bool view2D);

        [DispId(113)]
        void OneTimeRaytrace();

        [DispId(114)]
        bool SaveObject([In, MarshalAs(UnmanagedType.BStr)] string ObjectFileName, [In] bool useBelvidexFormat, [In, MarshalAs(UnmanagedType.BStr)] string TextureBasePath);

        [DispId(115)]
        bool ConfigureCache([In] int cachedObjects, [In] int cachedTextures, [In] int cachedBackgroundPictures);

        [DispId(116)]
        void CopyHtmlCode([In] belvidexHtmlType htmlStyle, [In, MarshalAs(UnmanagedType.BStr)] string realObjectUrl);

        [DispId(117)]
        int GetMaterialCount();

        /// <summary>
        /// GetMaterial and ReplaceMaterial list the same seven values in the same order after
        /// Index, so values read with one can be passed back to the other unchanged.
        /// ReplaceMaterialEx and DragAndDropMaterial append refractionCoef after flags.
        /// </summary>
        [DispId(118)]
        bool GetMaterial([In] int Index, out int colDifuse, out int colSpecular, out float alpha, out float coDifuse, out float coAmbient, out float coSpecular, out int flags);

        [DispId(119)]
        bool ReplaceMaterial([In] int Index, [In] int colDifuse, [In] int colSpecular, [In] float alpha, [In] float coDifuse, [In] float coAmbient, [In] float coSpecular, [In] int flags);

        [DispId(120)]
        bool LoadMaterial([In] int Index, [In, MarshalAs(UnmanagedType.BStr)] string MaterialFile);

        [DispId(121)]
        int GetTextureCount();

        /// <summary>
        /// The return MarshalAs makes the native retval a BSTR. A null BSTR arrives as a null
        /// string, so callers of this getter and the other string getters need to allow for null.
        /// </summary>
        [DispId(122)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTexture([In] int Index);

        [DispId(123)]
        bool ReplaceTexture([In] int Index, [In, MarshalAs(UnmanagedType.BStr)] string TextureName);

        [DispId(124)]
        int SubObjectCount();

        [DispId(125)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSubObjectName([In] int Index, [In, MarshalAs(UnmanagedType.BStr)] string Language);

        /// <summary>
        /// GetViewing3D and SetViewing3D take the same seven floats in the same order, which allows
        /// a read-modify-write round trip. The Ex pair below adds parallel as the last parameter.
        /// </summary>
        [DispId(126)]
        bool GetViewing3D(out float VRPx, out float VRPy, out float VRPz, out float EyeX, out float EyeY, out float EyeZ, out float tanViewAngleHalf);

        [DispId(127)]
        bool SetViewing3D([In] float VRPx, [In] float VRPy, [In] float VRPz, [In] float EyeX, [In] float EyeY, [In] float EyeZ, [In] float tanViewAngleHalf);

        /// <summary>
        /// The result is a plain int, and the objID, grpID and objOrGrpID arguments further down
        /// are plain ints too, so nothing in the type system ties an ID to the call that produced
        /// it.
        /// </summary>
        [DispId(128)]
        int AddObject([In, MarshalAs(UnmanagedType.BStr)] string urlOrFile);

        /// <summary>
        /// ObjectTurn below has the same parameter list, and ObjectTranslate2 matches
        /// ObjectTranslate. Each still has its own dispatch ID and vtable slot, so swapping one for
        /// the other calls a different native method.
        /// </summary>
        [DispId(129)]
        bool ObjectRotate([In] float axisVectorX, [In] float axisVectorY, [In] float axisVectorZ, [In] float angle);

        [DispId(130)]
        bool ObjectTranslate([In] float x, [In] float y, [In] float z);

        [DispId(131)]
        bool ObjectScale([In] float scaleX, [In] float scaleY, [In] float scaleZ);

        [DispId(132)]
        bool ObjectShow([In] bool displayObject);

        [DispId(133)]
        bool ObjectResetPosition();

        [DispId(134)]
        bool SaveACOObject([In, MarshalAs(UnmanagedType.BStr)] string ObjectFileName, [In, MarshalAs(UnmanagedType.BStr)] string logicalObjectName, [In, MarshalAs(UnmanagedType.BStr)] string TextureBasePath);

        /// <summary>
        /// This variant inserts cachedMaterials between cachedTextures and
        /// cachedBackgroundPictures, so argument lists cannot be moved positionally between
        /// ConfigureCache and ConfigureCache2. FlushCaches follows the same four-way order.
        /// </summary>
        [DispId(135)]
        bool ConfigureCache2([In] int cachedObjects, [In] int cachedTextures, [In] int cachedMaterials, [In] int cachedBackgroundPictures);

        [DispId(136)]
        void EnableUpdate([In] bool updateEnabled);

        [DispId(137)]
        void FlushCaches([In] bool flushObjectCache, [In] bool flushTextureCache, [In] bool flushMaterialCache, [In] bool flushBackPicCache);

        [DispId(138)]
        bool ObjectDelete();

        [DispId(139)]
        bool ObjectSwitchLight([In] bool lightsOn);

        [DispId(140)]
        bool ObjectSetHighlightedSubObject([In] int SubObjectIndex);

        /// <summary>
        /// This composite getter fills all three axes in one cross-boundary call, whereas
        /// ObjectGetExtendX, Y and Z each make a separate call. The same split holds for current
        /// position, real position and last picked position.
        /// </summary>
        [DispId(141)]
        bool ObjectGetExtend([In] bool scaled, out float dx, out float dy, out float dz);

        [DispId(142)]
        float ObjectGetExtendX([In] bool scaled);

        [DispId(143)]
        float ObjectGetExtendY([In] bool scaled);

        [DispId(144)]
        float ObjectGetExtendZ([In] bool scaled);

        [DispId(145)]
        void SetCursorMode([In] belvidexCursorTypes newCursorMode);

        [DispId(146)]
        bool GetViewing3DEx(out float VRPx, out float VRPy, out float VRPz, out float EyeX, out float EyeY, out float EyeZ, out float tanViewAngleHalf, out bool parallel);

        [DispId(147)]
        bool SetViewing3DEx([In] float VRPx, [In] float VRPy, [In] float VRPz, [In] float EyeX, [In] float EyeY, [In] float EyeZ, [In] float tanViewAngleHalf, [In] bool parallel);

        [DispId(148)]
        bool ObjectIsLoaded([In] int objID);

        [DispId(149)]
        bool ObjectIsGroup([In] int grpID);

        [DispId(150)]
        int ObjectGetParent([In] int objOrGrpID);

        [DispId(151)]
        int ObjectGetChildCount([In] int grpID);

        [DispId(152)]
        int ObjectGetChild([In] int objOrGrpID, [In] int Index);

        [DispId(153)]
        int ObjectAddChild([In] int objOrGrpID, [In] int idOfChild);

        /// <summary>
        /// ObjectRemoveChild and ObjectRemoveChildKeepPos are declared with an Index, while
        /// ObjectAddChild and ObjectAddChildKeepPos take idOfChild. The two parameters are
        /// distinct, and callers must pass whichever one the declaration names.
        /// </summary>
        [DispId(154)]
        bool ObjectRemoveChild([In] int objOrGrpID, [In] int Index);

        [DispId(155)]
        int NewGroup();

        [DispId(156)]
        bool ObjectForceLoad([In] int objOrGrpID);

        [DispId(157)]
        bool ObjectDrop([In] bool animated, [In] float minDropHeight, [In] bool dropsDown);

        [DispId(158)]
        bool ObjectMayMove([In] int objOrGrpID, [In] int flags);

        [DispId(159)]
        bool ObjectGetCurPos([In] int objOrGrpID, out float x, out float y, out float z);

        [DispId(160)]
        float ObjectGetCurPosX([In] int objOrGrpID);

        [DispId(161)]
        float ObjectGetCurPosY([In] int objOrGrpID);

        [DispId(162)]
        float ObjectGetCurPosZ([In] int objOrGrpID);

        /// <summary>
        /// newMask here and eventMask in DisableEvents are plain ints at the interop boundary; no
        /// enum limits which values are sent.
        /// </summary>
        [DispId(163)]
        int DisableUserMovements([In] int newMask);

        [DispId(164)]
        void ObjectSetUserData([In] int objOrGroupID, [In, MarshalAs(UnmanagedType.BStr)] string userData);

        [DispId(165)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ObjectGetUserData([In] int objOrGroupID);

        [DispId(166)]
        int DragAndDropObject([In, MarshalAs(UnmanagedType.BStr)] string url, [In] int moveFlags);

        [DispId(167)]
        bool SaveTextureToLocalFile([In, MarshalAs(UnmanagedType.BStr)] string textureURL, [In, MarshalAs(UnmanagedType.BStr)] string localFile);

        [DispId(168)]
        void GetLastPickedPosition([In] belvidexCoordinateTypes whichCoordinateSystem, out float x, out float y, out float z);

        [DispId(169)]
        float GetLastPickedPositionX([In] belvidexCoordinateTypes whichCoordinateSystem);

        [DispId(170)]
        float GetLastPickedPositionY([In] belvidexCoordinateTypes whichCoordinateSystem);

        [DispId(171)]
        float GetLastPickedPositionZ([In] belvidexCoordinateTypes whichCoordinateSystem);

        [DispId(172)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMaterialAsString([In] int Index);

        [DispId(173)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAnimationParametersAsString();

        [DispId(174)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSubAnimationInfoAsString([In] int Index);

        [DispId(175)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetViewing3DExAsString();

        [DispId(176)]
        void DragAndDropTexture([In, MarshalAs(UnmanagedType.BStr)] string url);

        [DispId(177)]
        void DragAndDropMaterialFromURL([In, MarshalAs(UnmanagedType.BStr)] string url);

        [DispId(178)]
        void DragAndDropMaterial([In] int colDifuse, [In] int colSpecular, [In] float alpha, [In] float coDifuse, [In] float coAmbient, [In] float coSpecular, [In] int flags, [In] float refractionCoef);

        [DispId(179)]
        bool ReplaceMaterialEx([In] int Index, [In] int colDifuse, [In] int colSpecular, [In] float alpha, [In] float coDifuse, [In] float coAmbient, [In] float coSpecular, [In] int flags, [In] float refractionCoef);

        /// <summary>
        /// UnmanagedType.Struct marshals the return as a VARIANT. The runtime converts it to the
        /// managed type that matches its contents, such as a boxed number, a string or an array, so
        /// callers must test the runtime type before casting. GetCollidingObjectsAsString takes the
        /// same argument but returns a BSTR instead.
        /// </summary>
        [DispId(180)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCollidingObjects([In] int objOrGroupID);

        [DispId(181)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCollidingObjectsAsString([In] int objOrGroupID);

        [DispId(182)]
        bool SaveACOObject2([In, MarshalAs(UnmanagedType.BStr)] string ObjectFileName, [In, MarshalAs(UnmanagedType.BStr)] string logicalObjectName, [In, MarshalAs(UnmanagedType.BStr)] string TextureBasePath, [In] bool combineTextures);

        [DispId(183)]
        void SetPhiPsiRanges([In] float minPhi, [In] float maxPhi, [In] float minPsi, [In] float maxPsi);

        [DispId(184)]
        bool WalkThroughStep([In] belvidexWalkThroughDirection dir, [In] float howFar);

        [DispId(185)]
        int NumberOfPredefinedViewings();

        [DispId(186)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string NameOfPredefinedViewing([In] int viewingID, [In, MarshalAs(UnmanagedType.BStr)] string Language);

        [DispId(187)]
        bool SetPredefinedViewing([In] int viewingID);

        [DispId(188)]
        bool GetPredefinedViewing([In] int viewingID, out float VRPx, out float VRPy, out float VRPz, out float EyeX, out float EyeY, out float EyeZ, out float tanViewAngleHalf, out bool parallel);

        [DispId(189)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPredefinedViewingAsString([In] int viewingID);

        [DispId(190)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ObjectGetPositionAsString([In] int objOrGroupID);

        [DispId(191)]
        bool ObjectSetPositionFromString([In] int objOrGroupID, [In, MarshalAs(UnmanagedType.BStr)] string position);

        [DispId(192)]
        bool ObjectTurn([In] float axisVectorX, [In] float axisVectorY, [In] float axisVectorZ, [In] float angle);

        [DispId(193)]
        bool ObjectTranslate2([In] float x, [In] float y, [In] float z);

        [DispId(194)]
        int ObjectAddChildKeepPos([In] int objOrGrpID, [In] int idOfChild);

        [DispId(195)]
        bool ObjectRemoveChildKeepPos([In] int objOrGrpID, [In] int Index);

        [DispId(196)]
        bool ObjectGetRealPos([In] int objOrGrpID, out float x, out float y, out float z);

        [DispId(197)]
        float ObjectGetRealPosX([In] int objOrGrpID);

        [DispId(198)]
        float ObjectGetRealPosY([In] int objOrGrpID);

        [DispId(199)]
        float ObjectGetRealPosZ([In] int objOrGrpID);

        [DispId(200)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ObjectGetRealPositionAsString([In] int objOrGroupID);

        [DispId(201)]
        int DragAndDropObjectWithDefault([In, MarshalAs(UnmanagedType.BStr)] string url, [In] int moveFlags, [In] int DefaultObjectID);

        [DispId(202)]
        bool RegisterChunkNotify([In] int chunkID, [In] bool wantNotification);

        /// <summary>
        /// Takes the SaveBitmap arguments without FileName and returns a BSTR instead of a bool,
        /// subject to the same null rule as the other string getters.
        /// </summary>
        [DispId(203)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string SaveBitmapAsString([In] belvidexBitmapQuality quality, [In] bool raytrace, [In] int PixelWidth, [In] int PixelHeight);

        [DispId(204)]
        bool SaveBitmapToClipboard([In] belvidexBitmapQuality quality, [In] bool raytrace, [In] int PixelWidth, [In] int PixelHeight);

        [DispId(205)]
        int GetSnapDistance();

        [DispId(206)]
        bool SetSnapDistance([In] int dist);

        [DispId(207)]
        void EnableSnap([In] bool snapEnabled);

        [DispId(208)]
        float GetSnapAngle();

        [DispId(209)]
        bool SetSnapAngle([In] float angle);

        [DispId(210)]
        void DisableEvents([In] int eventMask);

        [DispId(211)]
        int GetDisabledEvents();

        [DispId(212)]
        bool GetPickInfo([In] float x, [In] float y, out int objOrGrpID, out int SubObjIdx, out int Cookie);

        [DispId(213)]
        bool AddTexturePath([In, MarshalAs(UnmanagedType.BStr)] string texPath);

        [DispId(214)]
        bool ShowSnapPoints([In] bool bShow);

        [DispId(215)]
        bool AreSnapPointsVisible();

        [DispId(216)]
        int GetSnapPointCount();

        [DispId(217)]
        int AddSnapPoint([In] float x, [In] float y, [In] float z);

        [DispId(218)]
        bool ModifySnapPoint([In] int idx, [In] float x, [In] float y, [In] float z);

        [DispId(219)]
        bool RemoveSnapPoint([In] int idx);

        [DispId(220)]
        bool GetSnapPoint([In] int idx, out float x, out float y, out float z);

        [DispId(221)]
        bool ClearAllSnapPoints();

        [DispId(222)]
        void PickSnapPoint();

        [DispId(223)]
        bool SetSnapPointSize([In] float radius);

        [DispId(224)]
        float GetSnapPointSize();

        /// <summary>
        /// ComAliasName only records that the uint is an OLE_COLOR for type-library purposes;
        /// marshalling treats it as a 32-bit unsigned value. In the OLE_COLOR RGB layout the low
        /// byte is red, so pure red is 0x000000FF and pure blue is 0x00FF0000.
        /// </summary>
        [DispId(225)]
        bool SetSnapPointColor([In, ComAliasName("stdole.OLE_COLOR")] uint col);

        [DispId(226)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        uint GetSnapPointColor();

        [DispId(227)]
        bool SetSnapPointHiliteColor([In, ComAliasName("stdole.OLE_COLOR")] uint col);

        [DispId(228)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        uint GetSnapPointHiliteColor();

        [DispId(229)]
        bool HiliteSnapPoint([In] int idx);

        [DispId(230)]
        bool SetSnapPointTransparency([In] float trans);

        [DispId(231)]
        float GetSnapPointTransparency();

        [DispId(232)]
        bool ShowMeasurements([In] bool bShow);

        [DispId(233)]
        bool AreSnapMeasurementsVisible();

        [DispId(234)]
        int GetMeasurementCount();

        [DispId(235)]
        int AddMeasurement([In] int objID1, [In] float x1, [In] float y1, [In] float z1, [In] int objID2, [In] float x2, [In] float y2, [In] float z2);

        [DispId(236)]
        bool ModifyMeasurement([In] int idx, [In] float x1, [In] float y1, [In] float z1, [In] float x2, [In] float y2, [In] float z2);

        [DispId(237)]
        bool RemoveMeasurement([In] int idx);

        [DispId(238)]
        bool GetMeasurement([In] int idx, out int objID1, out float x1, out float y1, out float z1, out int objID2, out float x2, out float y2, out float z2);

        [DispId(239)]
        bool ClearAllMeasurements();

        [DispId(240)]
        void PickMeasurement();

        [DispId(241)]
        bool HiliteMeasurement([In] int idx);

        /// <summary>
        /// Enum returns are the native retval converted to the managed enum without a range check.
        /// An undeclared value from the component therefore arrives as a bare numeric enum value
        /// rather than failing.
        /// </summary>
        [DispId(242)]
        belvidexKeyState GetKeyState();

        [DispId(243)]
        belvidexCursorTypes GetCursorMode();

        [DispId(244)]
        void PickChainMeasurement();

        [DispId(245)]
        bool ShowMeasureScale([In] bool bShow);

        [DispId(246)]
        bool IsMeasureScaleVisible();

        [DispId(247)]
        bool SetMeasureScale([In] bool bMetric);

        [DispId(248)]
        bool IsMeasureMetric();

        [DispId(249)]
        belvidexSnapFlags GetSnapFlags();

        [DispId(250)]
        bool SetSnapFlags([In] belvidexSnapFlags eSnap);

        /// <summary>
        /// Returns four values in one call. The three bool outputs each marshal from VARIANT_BOOL,
        /// like the bool results.
        /// </summary>
        [DispId(251)]
        bool GetObjectInfo([In] int objID, out float pDefaultZ, out bool pHasGravity, out bool pHasGravityUp, out bool pHasGravityDefaultOn);

        [DispId(252)]
        float GetMeasureFactor();

        [DispId(253)]
        bool SetMeasureFactor([In] float fScale);

        [DispId(254)]
        bool DeselectMeasurement([In] int idx);

        [DispId(255)]
        bool SelectAllMeasurements([In] bool bSelect);

        [DispId(256)]
        bool StopMeasurePicking();

        [DispId(257)]
        bool GetMeasurementWC([In] int idx, out float x1, out float y1, out float z1, out float x2, out float y2, out float z2);

        /// <summary>
        /// This is the last declared member and holds the highest vtable slot. A member appended
        /// after it leaves every earlier slot unchanged, whereas one inserted above it moves every
        /// slot below the insertion point.
        /// </summary>
        [DispId(258)]
        bool LockPsi([In] bool bLock);
    }
}
