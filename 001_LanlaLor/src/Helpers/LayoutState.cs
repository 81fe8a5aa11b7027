namespace LanlaLor.Helpers
{
    /// <summary>
    /// Page-state names; each equals the State of its StateCondition.
    /// </summary>
    public static class LayoutState
    {
        public const string Normal = "Normal";
        public const string NoData = "NoData";
        public const string Loading = "Loading";
        public const string Error = "Error";
        public const string InternetConnectionError = "InternetConnectionError";
    }
}
