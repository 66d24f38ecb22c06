namespace NorvaNo
{
    
    /// <summary>
    /// The coclass interface: the player's default interface and its events under the control's
    /// name, created as NorvaNoClass. It shares the default interface's GUID.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("B1953AD8-C50E-11D3-B020-00A0C9251384")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(NorvaNoClass))]
    public interface NorvaNo : INorvaNo2, _NorvaNoEvents_Event
    {
    }
}
