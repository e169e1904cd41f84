namespace CalvaTia.Library.Index
{
    public partial class DuplicateShapeName
    {
        /// <summary>The separator between title and index (see ToString and Parse).</summary>
        public static readonly string SUFFIX = "_";

        /// <summary>The shape name shared by the duplicates, i.e. the title.</summary>
        public string Name
        {
            get { return Title; }
        }
    }
}
