/*
 * Holds a shape name split into a title and a numeric index, written as "title_index". Parse
 * splits at the last underscore, so "My_Shape_3" gives title "My_Shape" and index 3, and ToString
 * rebuilds the same text.
 */
namespace CalvaTia.Library.Index
{
    public partial class DuplicateShapeName
    {
        private string m_title;
        private int m_index;

        public DuplicateShapeName(string title, int index)
        {
            Title = title;
            Index = index;
        }

        public string Title
        {
            get
            {
                return m_title;
            }

            set
            {
                m_title = value;
            }
        }

        public int Index
        {
            get
            {
                return m_index;
            }

            set
            {
                m_index = value;
            }
        }

        public override string ToString()
        {
            return Title + "_" + Index;
        }

        public static DuplicateShapeName Parse(string text)
        {
            // With no underscore this is -1 and Substring throws ArgumentOutOfRangeException; a
            // non-numeric suffix makes int.Parse throw FormatException.
            var separatorIndex = text.LastIndexOf('_');

            return new DuplicateShapeName(text.Substring(0, separatorIndex), int.Parse(text.Substring(separatorIndex + 1)));
        }
    }
}
