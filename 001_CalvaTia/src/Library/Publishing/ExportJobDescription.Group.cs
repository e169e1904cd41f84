namespace CalvaTia.Library.Publishing
{
    public partial class ExportJobDescription
    {
        /// <summary>
        /// Position of the slide in its set (group index of the entry). Setting it gives this
        /// description its own copy of the prototype first, so a shared prototype stays as it is.
        /// </summary>
        public int GroupIndex
        {
            get { return Prototype == null ? 0 : Prototype.GroupIndex; }
            set
            {
                Prototype = Prototype.Clone();
                Prototype.GroupIndex = value;
            }
        }

        /// <summary>
        /// ID of the set the slide belongs to (group ID of the entry); set like GroupIndex.
        /// </summary>
        public string GroupId
        {
            get { return Prototype == null ? null : Prototype.GroupId; }
            set
            {
                Prototype = Prototype.Clone();
                Prototype.GroupId = value;
            }
        }
    }
}
