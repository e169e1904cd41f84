namespace CalvaTia.Builder.Models
{
    /// <summary>
    /// Whether the slides chosen in a builder step get a section of their own in the generated
    /// presentation.
    /// </summary>
    public enum SectionType
    {
        NoSection,
        Section
    }
}
