using PostSharp.Aspects;
using NLog;
using System;

namespace Obrivel.FolleDashboard
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
    }

    /// <summary>
    /// PostSharp aspects must be serializable because they are built and stored at build time.
    /// </summary>
    [Serializable]
    public class TraceWithNLogAttribute : OnMethodBoundaryAspect
    {
        public static Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Method executed before the body of methods to which this aspect is applied.
        /// </summary>
        /// <param name="args">Event arguments specifying which method
        /// is being entered, which is instance, the value of method
        /// arguments.</param>
        public override void OnEntry(MethodExecutionArgs args)
        {
            base.OnEntry(args);
            // Property accessors are skipped so bindings and frequent property reads do not flood
            // the trace log.
            if (args.Method.Name.StartsWith("set_") || args.Method.Name.StartsWith("get_"))
            {
                return;
            }

            // Only type and method names are logged; argument values are left out.
            Logger.Trace(string.Format("{0}.{1}(...)", args.Method.DeclaringType.Name, args.Method.Name));
        }

        /// <summary>
        /// Method executed when a method to which this aspect is applied
        /// throws an exception.
        /// </summary>
        /// <param name="args">Event arguments specifying which method
        /// is being executed, which is its instance.</param>
        public override void OnException(MethodExecutionArgs args)
        {
            base.OnException(args);

            // Logs at Trace level and does not handle the exception, which still reaches the
            // caller.
            Logger.Trace(string.Format("Exception==>{0}.{1} {2}", args.Method.DeclaringType, args.Method.Name, args.Exception.Message));
        }
    }
}
