/*
 * Why a library part is uninstalled; DoNotUninstall, the zero default, keeps the part.
 */
namespace CalvaTia.Library.Models
{
	public enum PartUninstallReason
	{
		DoNotUninstall,
		PartHasNoPath,
		FileDoesNotExist,
		FileCasingChanged,
		ForceReinstall
	}
}
