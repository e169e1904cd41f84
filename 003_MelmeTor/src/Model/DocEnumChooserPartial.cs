using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MelmeTor.Application.Localization;

namespace MelmeTor.Model {
    // a DocEnumChooserPartial combines a DocEnum[T] and a DocObjChooser[T] - It therefore 
    // presents an available subset of a given full enumeration type

    // It may happen that the given enum value is not part of this subset.
    // In this case "undefined" the chooser can be set to a state of undefinedness.
    // The controlRef of a chooser them shows a non existent value which has to be set actively 
    // before accessing the values.
    public class DocEnumChooserPartial<T> : AnnotatedModelBase, IChooser where T : struct, IConvertible
    {
        #region Constructors

        /// <summary>
        /// The chooser offers only the given entries and is kept in both directions in sync with
        /// docEnum.
        /// </summary>
        public DocEnumChooserPartial(Container container, DocEnum<T> docEnum, IEnumerable<KeyValuePair<string, T>> entries
            ) : base(container) {
            DocEnum = docEnum;
            // if our doc value changes, update the chooser
            DocEnum.PropertyChanged += DocEnumPropertyChanged;

            Chooser = new DocObjChooser<T>(container, entries);
            Chooser.PropertyChanged += ChooserPropertyChanged;

            // When the enum value is not among the entries the chooser is left undefined, and the
            // enum keeps its value.
            Chooser.TryValueT = DocEnum.Value;
        }

        #endregion

        #region Properties

        public int Value {
            get { return Chooser.Value; }
            set { Chooser.Value = value; }
        }

        public string ValueStr {
            get { return Chooser.ValueStr; }
            set { Chooser.ValueStr = value; }
        }

        public ObservableCollection<string> Items {
            get { return Chooser.Items; }
        }

        public bool IsReadOnly {
            get { return Chooser.IsReadOnly; }
        }

        #endregion

        #region Access

        private DocEnum<T> DocEnum { get; set; }

        public DocObjChooser<T> Chooser { get; private set;}

        #endregion

        #region Methods

        private void DocEnumPropertyChanged(object sender, PropertyChangedEventArgs e) {
            Chooser.TryValueT = DocEnum.Value;
        }

        private void ChooserPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // An undefined chooser must not write back, or it would overwrite an enum value that
            // is valid but lies outside the subset.
            if (Chooser.Value != DocObjChooser<T>.undefined) {
                DocEnum.Value = Chooser.ValueT;
            }
        }

        #endregion
    }
}
