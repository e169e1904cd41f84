namespace CalvaTia.Library.UI
{
    using System.Globalization;
    using System.Windows.Controls;
    using CalvaTia.Library.Models;
    using MelmeTor;
    using MelmeTor.Model;

    /// <summary>
    /// Validiert den angegebenen Bibliothekspfad.
    /// </summary>
    public class ValidatorLibraryPath : ValidationRule
    {
        #region fields

        private CalvaTia.Library.Models.NetworkPathConverter _converter;

        #endregion

        #region ctors

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="ValidatorLibraryPath"/> klasse.
        /// </summary>
        public ValidatorLibraryPath()
        {
            // The converter is built on a test container because a validation rule created from
            // XAML has no application container.
            Converter = new NetworkPathConverter(Container.CreateTestContainer()); // use mock instance
        }

        #endregion

        #region properties

        private NetworkPathConverter Converter
        {
            get { return _converter; }
            set { _converter = value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Validiert den angegebenen Bibliothekspfad.
        /// </summary>
        /// <param name="value">
        /// Die Eingabe.
        /// </param>
        /// <param name="cultureInfo">
        /// Der culture info.
        /// </param>
        /// <returns>
        /// Falls der Pfad ungültig ist, wird Falsch, ansonsten Wahr zurückgegeben.
        /// <para>Ausserdem wird eine zugehörige Fehlermeldung angegeben, falls der Pfad nicht existiert.</para>
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Starts as invalid with the network path message; only a successful check below
            // replaces it.
            var result = new ValidationResult(false, Attach.ValidationPpixNetworkPath);
            try
            {
                var path = value as string;
                // An empty path counts as valid, leaving the field optional; otherwise the unified
                // directory must exist.
                if (string.IsNullOrEmpty(path) || Converter.UnifyDirectory(path).Exists)
                {
                    result = new ValidationResult(true, string.Empty);
                }
            }
            catch
            {
            }

            return result;
        }

        #endregion
    }
}
