namespace CalvaTia.PowerShapes.Models
{
    public static class HarveyConsts
    {
    	/// <summary>
    	/// Tag GUID that marks a shape as the four-quarter Harvey circle in master, library and
    	/// selection lookups.
    	/// </summary>
    	public static string GUID_HARVEY4 = "{17b78125-174b-46cb-919d-46688d4730ff}";
		/// <summary>
		/// A layer is named "name (index)" or "name (indexex)": the index follows the separator,
		/// the closing bracket is dropped, and the extension marks a layer that stays visible for
		/// the higher states.
		/// </summary>
		public static readonly string POWER_SHAPES_LAYER_SEPARATOR = "(";
		public static readonly string POWER_SHAPES_LAYER_EXTENSION = "ex";
		public static readonly string TAG_POWER_COLLECTION = "shape/power";
		public static readonly string DEFAULT_PRESENTATION_RESOURCE = "CalvaTia.Resources.PowerShapes.Harveys.HarveyIntegral4vanilla.pptx";
    }
}
