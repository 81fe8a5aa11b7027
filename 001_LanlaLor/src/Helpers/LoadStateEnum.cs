namespace LanlaLor.Helpers
{
    /// <summary>
    /// Page states set through ToString(); the names equal the StateCondition states.
    /// </summary>
    public enum LoadStateEnum
    {
        Normal,
        NoTickets
    }
}
