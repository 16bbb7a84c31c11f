// Stand-in for Stimulsoft Reports (WPF), only so that the dashboard compiles off Windows: it loads
// and shows nothing.
using System.Data;

namespace Stimulsoft.Report
{
    public class StiReport
    {
        public void Load(string path)
        {
        }

        public void RegData(DataTable dataTable)
        {
        }

        public void ShowWithWpf()
        {
        }
    }
}
