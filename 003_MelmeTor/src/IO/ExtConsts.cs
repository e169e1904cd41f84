namespace MelmeTor.IO
{
    /// <summary>
    /// File name extensions of PowerPoint files, with the dot, in lower case.
    /// </summary>
    public static class ExtConsts
    {
        public const string EXT_PPTX = ".pptx";
        public const string EXT_PPT = ".ppt";
        public const string EXT_PPTM = ".pptm";
        public const string EXT_POTX = ".potx";
        public const string EXT_POT = FileUtils.POT;
        public const string EXT_POTM = ".potm";
    }
}
