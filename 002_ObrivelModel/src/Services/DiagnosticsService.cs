/*
 * Exposes diagnostic specs and new diagnostics to MEF importers as one shared instance. Each call
 * goes straight to one of two factories created once in the constructor.
 */
using System.ComponentModel.Composition;
using Obrivel.Model.Factories;

namespace Obrivel.Model.Services
{
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public class DiagnosticsService
    {
        private DiagnosticSpecFactory _diagnosticSpecFactory;
        private DiagnosticFactory _diagnosticFactory;

        /// <summary>
        /// The importing constructor takes no imports, so MEF only needs to call it.
        /// </summary>
        [ImportingConstructor]
        public DiagnosticsService()
        {
            _diagnosticSpecFactory = new DiagnosticSpecFactory();
            _diagnosticFactory = new DiagnosticFactory();
        }

        public DiagnosticSpec GetClassicNakataniSpec()
        {
            return _diagnosticSpecFactory.GetClassicNakataniSpec();
        }

        public Diagnostic Create()
        {
            return _diagnosticFactory.Create();
        }
    }
}
