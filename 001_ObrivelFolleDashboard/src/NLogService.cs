/*
 * Exports one shared ILogService through MEF that passes each debug message to an NLog logger
 * named after this class.
 */
using System.ComponentModel.Composition;
using NLog;
using Obrivel.Model;

namespace Obrivel.FolleDashboard
{
    [Export(typeof(ILogService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NLogService : ILogService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void LogDebug(string message)
        {
            Logger.Debug(message);
        }
    }
}
