namespace Ralvadex.Common
{
    /// <summary>
    /// Registry key of the company, under which each product keeps its own key.
    /// </summary>
    public static class CompanyConstants
    {
        public const string SubKeyNameCompany = @"Software\Ralvadex";
    }
}
