namespace SmartFPSMeter
{
    /// <summary>
    /// Множество режимов измерителя FPS
    /// </summary>
    public enum MeterModes : byte
    {
        /// <summary>
        /// Implicit byte values are 0, 1 and 2 in declaration order, so reordering changes any
        /// stored value.
        /// </summary>
        Enable,
        Background,
        Disable
    }
}
