namespace CalvaTia.PptApi
{
    /// <summary>
    /// The PptApi of the running host application, for tasks that hold no component of their own.
    /// Set when a PptApi is created with an application; the latest one wins.
    /// </summary>
    public static class PowerPointFactory
    {
        public static PptApi Instance { get; set; }
    }
}
