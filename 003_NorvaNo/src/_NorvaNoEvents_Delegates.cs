namespace NorvaNo
{
    
    /// <summary>
    /// The handlers of the sink methods that carry marshalled strings (BStr) or a VARIANT (Struct),
    /// written by the same rule as the others: attributes removed, ref parameters kept.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_SubObjectPickedEventHandler(int Index, string LocalName, string DatabaseName, ref string DisplayName);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_AnimationStartedEventHandler(int AnimationNo, string Name, bool autoRepeat);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_TextureChangedEventHandler(int SubObjectIndex, int TextureIndex, string NewTextureName);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_MaterialChangedEventHandler(int SubObjectIndex, int MaterialIndex, string LoadingFileName);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_ChunkDataAvailableEventHandler(int objID, int chunkID, object chunkData, int Length);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _NorvaNoEvents_FileDroppedEventHandler(int x, int y, string FileName);
}
