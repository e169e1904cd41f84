/*
 * An on/off command that carries a value of type T and keeps its checked state in its own
 * DocObj<bool>, created on the command's container. IsChecked reads and writes that object through
 * the two overrides.
 */
using MelmeTor.Application.Localization;
using MelmeTor.Patterns;

namespace MelmeTor.Model.Commands
{
    public class CommandCustomOnOffValue<T> : CommandCustomOnOff
    {
        T value;
        DocObj<bool> isCheckedValue;
        public CommandCustomOnOffValue(Container container, LocalizedText title, LocalizedText description, IconId iconId, T value)
            : base(container, title, iconId)
        {
            Value = value;
            Description = description;
            IsCheckedValue = new DocObj<bool>(this.Container);
        }

        override protected bool GetIsChecked()
        {
            return IsCheckedValue.Value;
        }

        override protected void SetIsChecked(bool value)
        {
            IsCheckedValue.Value = value;
            // A menu of these toggles keeps one checked, its selection, by this notice.
            NotifyIsCheckedChanged();
        }

        /// <summary>
        /// Set by the constructor but also publicly writable; assigning it raises no property
        /// change.
        /// </summary>
        public T Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Replacing this object makes GetIsChecked and SetIsChecked use the new one, without any
        /// change notice.
        /// </summary>
        public DocObj<bool> IsCheckedValue
        {
            get { return isCheckedValue; }
            set { isCheckedValue = value; }
        }
    }
}
