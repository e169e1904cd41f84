namespace CalvaTia.Localization
{
    /// <summary>
    /// Ids of the messages of the utility commands.
    /// </summary>
    public static class UtilsResources
    {
        public const string CommandSwitchText_CantSwitch = "CommandSwitchText_CantSwitch";
    }
}
