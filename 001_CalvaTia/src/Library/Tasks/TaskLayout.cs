namespace CalvaTia.Library.Tasks
{
    using static MelmeTor.Threading.Tasks;
    using CalvaTia.Library.Index;
    using CalvaTia.PptApi.Extensions;
    using MelmeTor.Extensions;
    using MelmeTor.Model;

    using PPT = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// Layoutet den gegebene Powerpoint Shape Range (wie bei der Übergabe schon ausgerichtet) im geerbten Layout.
    /// </summary>
    public partial class TaskLayout : Invoke
    {
    }
}
