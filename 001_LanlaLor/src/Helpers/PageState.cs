namespace LanlaLor.Helpers
{
    /// <summary>
    /// Page-state names; each equals the State of its StateCondition.
    /// </summary>
    public static class PageState
    {
        public const string Normal = "Normal";
        public const string NoData = "NoData";
    }
}
