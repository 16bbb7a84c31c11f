namespace Obrivel.Model
{
    /// <summary>
    /// Application id and Windows key for the Parse service; both are mutable statics.
    /// </summary>
    public class ParseKeys
    {
        public static string AppId = "YOUR_PARSE_APPLICATION_ID";
        public static string WinKey = "YOUR_PARSE_WINDOWS_KEY";
    }
}
