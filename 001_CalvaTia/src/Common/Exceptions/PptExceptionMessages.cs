using CalvaTia.Common.Models;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Common.Exceptions
{
    /// <summary>
    /// Message texts of the presentation program's COM errors, matched word for word.
    /// </summary>
    public static class PptExceptionMessages
    {
        /// <summary>
        ///     Error message if the presentation cannot be modified.
        /// </summary>
        public static readonly string MESSAGE_PRESENTATION_CANNOT_BE_MODIFIED = "PowerPoint konnte den angeforderten Vorgang nicht ausführen";

        /// <summary>
        ///     Error message if automation rights are not granted.
        /// </summary>
        public static readonly string MESSAGE_AUTOMATION_RIGHTS_ARE_NOT_GRANTED = "Auf diese Seite kann nicht zugegriffen werden.";

        /// <summary>
        ///     Invalid request.
        /// </summary>
        public static readonly string MESSAGE_INVALID_REQUEST = "Ungültige Anforderung.";

        public static readonly string MESSAGE_TASKPANE_DELETED = "Die angeforderte Element wurde aus einem von PowerPoint angefügten Teil entfernt und ist ungültig.";
    }
}
