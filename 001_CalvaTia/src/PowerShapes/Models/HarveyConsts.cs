namespace CalvaTia.PowerShapes.Models
{
    public static class HarveyConsts
    {
    	/// <summary>
    	/// Tag GUID that marks a shape as the four-quarter Harvey circle in master, library and
    	/// selection lookups.
    	/// </summary>
    	public static string GUID_HARVEY4 = "{17b78125-174b-46cb-919d-46688d4730ff}";
		public static readonly string DEFAULT_PRESENTATION_RESOURCE = "CalvaTia.Resources.PowerShapes.Harveys.HarveyIntegral4vanilla.pptx";
    }
}
