namespace DayView
{
    /// <summary>
    /// Layout entry of one visible appointment: its index in the owner's Items, its child index in
    /// the panel, and its column (GroupIndex) among the GroupCount appointments it shares time with.
    /// </summary>
    internal struct VisibleItem
    {
        public int ItemIndex;
        public int ChildIndex;
        public int GroupIndex;
        public int GroupCount;
    }
}
