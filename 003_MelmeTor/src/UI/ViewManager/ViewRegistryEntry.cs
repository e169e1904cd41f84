/*
 * Holds the registration settings for one view: its view and model types and its screen alignment.
 * It also records whether the view and its model link are kept after hiding, whether unloading is
 * allowed, and a callback to run after showing. It carries the model and window instances linked
 * to it as well. It is a plain property bag; only Align acts on the stored window.
 */
using System;
using MelmeTor.Model; 
 
namespace MelmeTor.UI.ViewManager {

    public class ViewRegistryEntry {
        private Type viewType;
        private Type modelType;

        private bool keepViewAfterHide;
        private bool keepModelViewLinkAfterHide;
        private WindowAlignmentVertical vertical;
        private WindowAlignmentHorizontal horizontal;
        private object model;
        // The window as an object (a WindowBase), so that the entry loads without WPF.
        private object window;
        private bool allowUnload;
        private Action<WindowBase> onAfterShow;

        public ViewRegistryEntry() {
        } 

        public Type ViewType {
            get { return viewType; }
            set { viewType = value; }
        }

        public Type ModelType {
            get { return modelType; }
            set { modelType = value; }
        }


        public bool KeepViewAfterHide {
            get { return keepViewAfterHide; }
            set { keepViewAfterHide = value; }
        }

        public bool KeepModelViewLinkAfterHide {
            get { return keepModelViewLinkAfterHide; }
            set { keepModelViewLinkAfterHide = value; }
        }

        public WindowAlignmentVertical Vertical {
            get { return vertical; }
            set { vertical = value; }
        }

        public WindowAlignmentHorizontal Horizontal {
            get { return horizontal; }
            set { horizontal = value; }
        }

        public object Model {
            get { return model; }
            set { model = value; }
        }

        public object Window {
            get { return window; }
            set { window = value; }
        }



        public bool AllowUnload {
            get { return allowUnload; }
            set { allowUnload = value; }
        }

        public Action<WindowBase> OnAfterShow {
            get { return onAfterShow; }
            set { onAfterShow = value; }
        }

        /// <summary>
        /// Needs Window to hold a WindowBase: any other object makes the cast throw, and a null
        /// window fails on the call. The window moves by its own alignment properties, not by this
        /// entry's Vertical and Horizontal values.
        /// </summary>
        public void Align() {
            ((WindowBase)Window).Align();
        }
    }
}
