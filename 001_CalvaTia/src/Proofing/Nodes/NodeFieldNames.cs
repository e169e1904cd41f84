namespace CalvaTia.Proofing.Nodes
{
    /// <summary>
    /// Names of the fields of a warning and of its rule in the exported XML.
    /// </summary>
    public static class NodeFieldNames
    {
        public const string WARNINGDETAILS_CODE = "code";
        public const string WARNINGDETAILS_NAME = "name";
        public const string WARNINGDETAILS_TYPE = "type";
        public const string WARNINGDETAILS_REFERENCE = "reference";
        public const string WARNINGDETAILS_STATE = "state";
        public const string WARNINGDETAILS_MESSAGE = "message";
        public const string WARNINGDETAILS_DETAILS = "details";
    }
}
