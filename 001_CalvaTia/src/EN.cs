using MelmeTor.Application.Localization;

namespace CalvaTia
{
    /// <summary>
    /// Texts of the generic component menus, by id; the id is shown where no language has a text.
    /// </summary>
    public static class EN
    {
        public static readonly LocalizedText COMMAND_MENU_CONTENT_GENERIC = new LocalizedText("Content");
        public static readonly LocalizedText COMMAND_MENU_CONTENT_GENERIC_DESCRIPTON = new LocalizedText("Content_Description");
        public static readonly LocalizedText COMMAND_MENU_DEVELOPMENT_GENERIC = new LocalizedText("Development");
        public static readonly LocalizedText COMMAND_MENU_DEVELOPMENT_GENERIC_DESCRIPTION = new LocalizedText("Development_Description");
    }
}
