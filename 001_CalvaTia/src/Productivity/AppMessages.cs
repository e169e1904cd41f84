namespace CalvaTia.Productivity
{
    /// <summary>
    /// Messages of the exceptions the productivity commands throw on a selection they cannot use.
    /// </summary>
    public static class AppMessages
    {
        public static readonly string NEED_SHAPE_DESELECTED = "Select at least one shape.";
        public static readonly string NEED_SHAPE_UNGROUPED = "Select shapes that are not in a group.";
    }
}
