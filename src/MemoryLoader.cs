/// <summary>
/// Type ids for MemoryManager, by the kind of asset loaded.
/// </summary>
public static class MemoryLoader
{
    public static class Type
    {
        /// <summary>AudioCatelog subscribes its handler under 0.</summary>
        public const int Audio = 0;
    }
}
