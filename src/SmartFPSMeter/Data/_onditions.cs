namespace SmartFPSMeter.Data
{
    /// <summary>
    /// Множество состояний условий
    /// </summary>
    public enum Сonditions : byte
    {
        /// <summary>
        /// Declared by rising severity (0, 1, 2), so numeric order matches severity. New members
        /// must keep that order.
        /// </summary>
        Fine,
        Warning,
        Danger
    }
}
