namespace CalvaTia.Proofing.Rules
{
	public enum CheckResult
	{
		Valid,
		InvalidButNoImpact,
		Invalid,
		// The names a finding's visibility gives the results: Info when it has no visual
		// impact, Warning when it has.
		Info = InvalidButNoImpact,
		Warning = Invalid
	}
}
