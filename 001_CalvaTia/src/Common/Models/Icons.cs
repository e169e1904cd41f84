namespace CalvaTia.Common.Models
{
	public enum Icons
	{
		None,
		Information,
		InformationGray,
		Tool,
		ToolGray,
		Warning,
		WarningGray,
		Checkmark,
		CheckmarkGray,
		Error,
		ErrorGray,
		DirectoryOpen,
		DirectoryClosed,
		AutoShape,
		Pptx,
		Hidden,
		// A library folder node shows the directory icons.
		FolderFileExpanded = DirectoryOpen,
		FolderFileColapsed = DirectoryClosed
	}
}
