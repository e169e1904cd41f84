namespace MelmeTor.UI.ViewManager
{
    /// <summary>
    /// How WindowExtensions.ShowWithMode shows a window. The four base modes are Normal (shown and
    /// activated), Maximized, Notifier (shown without taking the focus) and Modal (ShowDialog);
    /// the other names are aliases of these.
    /// </summary>
    public enum WindowShowMode
    {
        Normal,
        Maximized,
        Notifier,
        Modal,

        Show = Normal,
        ShowWindow = Normal,
        WINDOW = Normal,
        CreateNew = Normal,
        Modeless = Normal,
        ModalityNone = Normal,
        NoActivate = Notifier,
        Dialog = Modal,
        DialogWindow = Modal,
        ShowDialog = Modal
    }
}
