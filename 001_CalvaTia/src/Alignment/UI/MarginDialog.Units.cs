using System.ComponentModel;

namespace CalvaTia.Alignment.UI
{
    public partial class MarginDialog
    {
        /// <summary>
        /// Preference names of the unit chosen for the single value and for the four sides.
        /// </summary>
        private const string Object_Alignment_File_BackingStoreId = "MarginDialog.UnitAll";
        private const string Object_Alignment_Object_BackingStoreId = "MarginDialog.UnitIndividual";

        /// <summary>
        /// A unit change shows the same points in the new unit.
        /// </summary>
        private void UnitAll_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateStrAll();
        }

        private void UnitIndividual_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateStrIndividual();
        }
    }
}
