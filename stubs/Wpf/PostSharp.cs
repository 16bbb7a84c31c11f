// Stand-in for PostSharp's method boundary aspect, only so that the dashboard compiles off Windows:
// without PostSharp's weaver nothing calls it.
using System;
using System.Reflection;

namespace PostSharp.Aspects
{
    [Serializable]
    public abstract class OnMethodBoundaryAspect : Attribute
    {
        public virtual void OnEntry(MethodExecutionArgs args)
        {
        }

        public virtual void OnException(MethodExecutionArgs args)
        {
        }
    }

    public class MethodExecutionArgs
    {
        public MethodBase Method { get; set; }

        public Exception Exception { get; set; }
    }
}
