namespace CalvaTia.Proofing.Rules
{
	public enum CheckResult
	{
		Valid,
		InvalidButNoImpact,
		Invalid
	}
}
