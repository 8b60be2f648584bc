namespace CardDatabase.DataAccess
{
    /// <summary>
    /// Kind of parallel holo, in sort order: regular, then Poké Ball, then Master Ball.
    /// </summary>
    public enum ParallelHoloVariant
    {
        Unknown,
        Regular,
        PokeBall,
        MasterBall,
    }
}
