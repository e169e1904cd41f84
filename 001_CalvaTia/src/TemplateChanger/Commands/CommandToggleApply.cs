/*
 * An on/off command that applies or undoes the document's design and layout change for one slide.
 * Three delegates set in the constructor drive the base command: one switches the state, one
 * reports whether it is checked and one reports availability. Reading the checked state also
 * refreshes StateText. AllowUndo records whether this command did the apply, which decides whether
 * unchecking is still offered.
 */
using System.ComponentModel;
using CalvaTia.Common.Models;
using CalvaTia.TemplateChanger.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.TemplateChanger.Commands
{
    public class CommandToggleApply : CommandOnOff
    {
        private SlideWork slide;
        private DocObj<LocalizedText> stateText;
        private bool allowUndo;

        public CommandToggleApply(Container container, SlideWork slide) : base(container, Texts.Class<CommandToggleApply>())
        {
            Slide = slide;
            Slide.Layout.PropertyChanged += (a, b) => NotifyCanExecuteChanged(b);
     
            SetIsCheckedFunc = OnSetIsChecked;
            IsCheckedFunc = OnIsChecked;
            IsAvailableFunc = OnIsAvailable;
            StateText = new DocObj<LocalizedText>(container);
        }

        public void OnSetIsChecked(bool isChecked)
        {
            if (isChecked) {
                Container.ComponentByType<TemplateChangerDocument>().ApplyDesignAndLayout();
                AllowUndo = true;             
            } else {
                Container.ComponentByType<TemplateChangerDocument>().UndoDesignAndLayout();
                AllowUndo = false;
            }
            NotifyCanExecuteChanged();
        }

        public bool OnIsChecked()
        {
            bool result = Slide.RequiresProcessing && Slide.IsProcessed.Value;
            // Side effect: every read sets the shown state text to the ButtonTextOn or
            // ButtonTextOff key.
            StateText.Value = result ? new LocalizedText("ButtonTextOn") : new LocalizedText("ButtonTextOff");
			return result;
		}

		public bool OnIsAvailable(object o)
		{
            // Needs a slide that requires processing and a chosen layout. Example: after checking
            // here, IsProcessed and AllowUndo are both true, so it stays available to switch off.
            // A slide processed while AllowUndo is false is unavailable.
            bool result = Slide.RequiresProcessing && Slide.Layout.Value != DocObjChooser<string>.undefined && (!Slide.IsProcessed.Value || AllowUndo);
            return result;
        }

		public SlideWork Slide
        {
            get { return slide; }
            set { slide = value; }
        }

        public DocObj<LocalizedText> StateText
        {
            get { return stateText; }
            set { stateText = value; }
        }

        public bool AllowUndo
        {
            get { return allowUndo; }
            set { allowUndo = value; }
        }
    }
}
