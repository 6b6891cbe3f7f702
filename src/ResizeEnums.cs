namespace Brarevia.NetResize
{
    /// <summary>
    /// How far the resizing goes: both modes freeze drawing through the native window while the
    /// controls are scaled, and the extended mode also keeps the form's new size within its screen
    /// and refreshes the grids' scrollbars afterwards.
    /// </summary>
    public enum ResizeModeEnum
    {
        rmAdvanced,
        rmExtended
    }

    /// <summary>
    /// Which part of a control is left out of resizing: erAll leaves out the control and all its
    /// descendants.
    /// </summary>
    public enum ExcludedResizeEnum
    {
        erAll
    }
}
