using System.Configuration;

namespace Obrivel.FolleDashboard.Properties
{
    /// <summary>
    /// The application's settings; the report template is read from
    /// ReportDirectoryPath/CurrentFolleReport under the working directory.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting]
        [DefaultSettingValue("Reports")]
        public string ReportDirectoryPath
        {
            get { return (string)this["ReportDirectoryPath"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("FolleReport.mrt")]
        public string CurrentFolleReport
        {
            get { return (string)this["CurrentFolleReport"]; }
        }
    }
}
