namespace MelmeTor.UI
{
    public partial class MessageBoxModel
    {
        /// <summary>
        /// Records the button that closed the dialog in Pressed, for the caller to read once
        /// the dialog is gone.
        /// </summary>
        protected virtual void OnCommandActionFromButton(Button button)
        {
            Pressed = button;
        }
    }
}
