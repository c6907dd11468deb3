using System;
using System.Diagnostics;

namespace Agilent.Analytical.GC7890
{
    /// <summary>
    /// Traces entering a scope when created and leaving it when disposed; used with "using".
    /// </summary>
    public sealed class ScopeTracer : IDisposable
    {
        private readonly TraceSource m_Source;
        private readonly string m_Scope;

        public ScopeTracer(TraceSource source, string scope)
        {
            m_Source = source;
            m_Scope = scope;
            m_Source.TraceEvent(TraceEventType.Verbose, 0, "Entering " + m_Scope);
        }

        public void Dispose()
        {
            m_Source.TraceEvent(TraceEventType.Verbose, 0, "Leaving " + m_Scope);
        }
    }
}
