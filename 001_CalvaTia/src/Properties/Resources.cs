namespace CalvaTia.Properties
{
    /// <summary>
    /// The add-in's string resources: only the entries the code reads.
    /// </summary>
    public static class Resources
    {
        // Common
        public static string resolver_range_fix_branch { get { return "Move both edges"; } }
        public static string resolver_range_fix_create { get { return "Move the edge"; } }
        public static string MESSAGE_NOT_SUPPORTED_PARENT_TYPE { get { return "Parent type {0} is not supported."; } }
        public static string EXCEPTION_DETAILS_ADJUSTMENT_LENGTH_MISMATCH { get { return "The shape has {0} adjustments, {1} were given."; } }
        public static string EXCEPTION_DETAILS_NO_UNDERLYING_PPT_OBJECT { get { return "The shape has no underlying PowerPoint object."; } }
        public static string EXCEPTION_DETAILS_SHAPE_IS_MARKED_READONLY { get { return "The shape is marked read-only."; } }

        // Proofing: name of the configuration entry that switches the serialization mode.
        public static string serializationModeGuid { get { return "serializationMode"; } }

        // Agenda
        public static string AgendaSlideBuilder_IsInitialized__already_initialized { get { return "is already initialized"; } }
        public static string AgendaSlideBuilder_IsInitialized__not_initialized_yet { get { return "is not initialized yet"; } }
        public static string debugExceptionUnexpectedGroupsInAgendaCustomLayout { get { return "The agenda layout {0} has {1} groups; 4 or 5 are expected."; } }
        public static string AgendaSlideBuilder_AgendaSlideBuilder_SlideMaster__contains_invalid_image__Please__tell__developer_and_send_PowerPoint_Presentation { get { return "The slide master contains an invalid image. Please tell the developer and send the PowerPoint presentation."; } }
        public static string SlideAgenda_CreateTaskInit_todo__No_corresponding_slide_templates_found_in_the_Presentation___Add_one_and_try_again_ { get { return "No corresponding slide templates found in the presentation. Add one and try again."; } }

        // Configuration: shape tag that holds the column width of aligned shapes.
        public static string TAG_COLUMN_WIDTH { get { return "COLUMN_WIDTH"; } }

        // Hidden resource: a placeholder made from its name.
        public static string _14a47b0c87e19f930aca7b484721c5b7 { get { return "[resource 14a47b0c87e19f930aca7b484721c5b7]"; } }
    }

    /// <summary>
    /// Messages of validation exceptions.
    /// </summary>
    public static class ValidationExceptionMessages
    {
        public static string EXCEPTION_NO_PPT_SHAPE_OBJECT { get { return "No PowerPoint shape object."; } }
    }
}
