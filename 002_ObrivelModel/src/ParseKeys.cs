/*
 * Holds public static string settings named after a Parse application, a user login and license
 * serial-number lookup keys. They are not readonly, so code can reassign them at run time.
 */
namespace Obrivel.Model
{
    public class ParseKeys
    {
        public static string AppId = "YOUR_PARSE_APPLICATION_ID";
        public static string WinKey = "YOUR_PARSE_WINDOWS_KEY";
        public static string UserName = "YOUR_PARSE_USER_NAME";
        public static string Password = "YOUR_PARSE_PASSWORD";
        public static string DeviceSerialKey = "YOUR_DEVICE_SERIAL_FEATURE_KEY";
        public static string NamespaceName = "YOUR_PARSE_LICENSES_CLASS_NAME";
        public static string ServialNumberConstraintKey = "YOUR_PARSE_SERIAL_NUMBER_KEY";
    }
}
