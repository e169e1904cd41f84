namespace CalvaTia.Common.Nodes
{
    public partial class TextRunNode
    {
        /// <summary>
        /// The text shown for the run, as ToString gives it; used when the run is copied.
        /// </summary>
        public string ToText
        {
            get { return ToString(); }
        }
    }
}
