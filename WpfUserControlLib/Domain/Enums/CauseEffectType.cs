namespace WpfUserControlLib.Domain.Enums
{
    /// <summary>
    /// Target of a cause or an effect, with the values stored as deviceType.
    /// </summary>
    public enum CauseEffectType : byte
    {
        SingleEvent = 0,
        Zone = 2,
        Panel = 3,
        Input = 5,
        Output = 6
    }
}
