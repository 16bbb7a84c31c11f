/*
 * Contract for writing debug messages, implemented here with NLog.
 */
namespace Obrivel.Model
{
    public interface ILogService
    {
        void LogDebug(string message);
    }
}
