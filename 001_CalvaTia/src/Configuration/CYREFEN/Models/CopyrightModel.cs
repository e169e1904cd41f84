using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using MelmeTor.Model.Commands;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
using MelmeTor;
using MelmeTor.Model;
using CalvaTia.Productivity.Commands;
using CalvaTia.PptApi.Extensions;

namespace CalvaTia.Configuration.CYREFEN.Models {
    public class CopyrightModel : ModelBase {
        /// <summary>
        /// Maps each country to its languages. The keys fill the country chooser, and the value for
        /// the selected country fills the language chooser.
        /// </summary>
        private Dictionary<string, IEnumerable<string>> _countriesAndLanguages;

        private TreeNodeChooser _countries;

        private TreeNodeChooser _languages;
        private MelmeTor.Model.Commands.CommandBase _commandEditCopyright;

        public CopyrightModel() { }

        /// <summary>
        /// Order matters here. UpdateLanguages reads Country through Countries and writes into
        /// Languages, so both choosers must exist before it runs.
        /// </summary>
        public CopyrightModel(MelmeTor.Model.Container container, 
                              Dictionary<string, IEnumerable<string>> countriesAndLanguages)
          : base(container) {
            CountriesAndLanguages = countriesAndLanguages;
            InitCountries();
            InitLanguages();
            UpdateLanguages();
            // Initiate custom commands
            CommandEditCopyright = new CommandSelectSlideMasterShape(Container,
                      new MelmeTor.Application.Localization.LocalizedText(w.axo(1580196904) /* Edit Copyright */),
                      a => IsCopyright(a) && a.Visible.ToBool());
        }

        /// <summary>
        /// Countries are offered in ascending order of the dictionary keys, and any change to the
        /// chooser's value refills the languages.
        /// </summary>
        private void InitCountries() {
            var countries = new DocObjChooser<string>(Container, CountriesAndLanguages.Keys.OrderBy(a => a));
            Countries = new TreeNodeChooser(Container, new MelmeTor.Application.Localization.LocalizedText(w.axo(1580196931) /* Country */),
                                            new MelmeTor.Application.Localization.LocalizedText(w.axo(1580196960) /* choose a country */), countries);
            countries.PropertyChanged += OnCountryChanged;
        }

        /// <summary>
        /// The language chooser starts empty and gets its entries only from UpdateLanguages.
        /// </summary>
        private void InitLanguages() {
            var languages = new DocObjChooser<string>(Container);
            Languages = new TreeNodeChooser(Container, new MelmeTor.Application.Localization.LocalizedText(w.axo(1580197257) /* Language */),
                                            new MelmeTor.Application.Localization.LocalizedText(w.axo(1580197295) /* choose a language */), languages);
            languages.PropertyChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Only changes to the value property trigger a refill, so other property notifications
        /// from the chooser are ignored.
        /// </summary>
        private void OnCountryChanged(object sender, PropertyChangedEventArgs e) {
            if ( e.PropertyName == DocObjConsts.PROPERTY_NAME_VALUE ) {
                UpdateLanguages();
            }
        }

        /// <summary>
        /// The current Country must be a key of CountriesAndLanguages and must have at least one
        /// language, because the indexer and First() are used with no check.
        /// </summary>
        private void UpdateLanguages() {
            var languages = Languages.Chooser as DocObjChooser<string>;
            // The list is cleared first so the languages of the previous country do not remain.
            languages.Clear();
            foreach ( var language in CountriesAndLanguages[Country].OrderBy(a => a) ) {
                languages.Add(language, language);
            }
            // Select first
            languages.ValueT = languages.Values.First();
        }

        /// <summary>
        /// Matches on the shape name only: it must start with one fixed string and end with
        /// another.
        /// </summary>
        public static bool IsCopyright(Shape shape) {
            return shape.Name.StartsWith(w.axo(1580196564) /* Copyright */)
                && shape.Name.EndsWith(w.axo(1580196580) /* Shape */);
        }

        public Dictionary<string, IEnumerable<string>> CountriesAndLanguages {
            get {
                return _countriesAndLanguages;
            }
            set {
                _countriesAndLanguages = value;
            }
        }

        public TreeNodeChooser Countries {
            get {
                return _countries;
            }
            set {
                _countries = value;
            }
        }

        public TreeNodeChooser Languages {
            get {
                return _languages;
            }
            set {
                _languages = value;
            }
        }

        public MelmeTor.Model.Commands.CommandBase CommandEditCopyright {
            get {
                return this._commandEditCopyright;
            }

            set {
                this._commandEditCopyright = value;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the country chooser. Setting the value fires
        /// OnCountryChanged, which reloads the languages.
        /// </summary>
        public string Country {
            get {
                return (Countries.Chooser as DocObjChooser<string>).ValueT;
            }
            set {
                // Null or empty values are ignored, so the current selection is kept.
                if ( !string.IsNullOrEmpty(value) ) {
                    (Countries.Chooser as DocObjChooser<string>).ValueT = value;
                }
            }
        }

        /// <summary>
        /// Setting goes through TryValueT instead of ValueT. Null or empty values are skipped, just
        /// as in Country.
        /// </summary>
        public string Language {
            get {
                return (Languages.Chooser as DocObjChooser<string>).ValueT;
            }
            set {
                if ( !string.IsNullOrEmpty(value) ) {
                    (Languages.Chooser as DocObjChooser<string>).TryValueT = value;
                }
            }
        }

        /// <summary>
        /// Passes a value change of the language chooser on as a property-changed notification of
        /// this model.
        /// </summary>
        private void OnLanguageChanged(object sender, PropertyChangedEventArgs e) {
            if ( e.PropertyName == DocObjConsts.PROPERTY_NAME_VALUE ) {
                InternalNotifyPropertyChanged(w.axo(1580184094) /* Value */);
            }
        }
    }
}
