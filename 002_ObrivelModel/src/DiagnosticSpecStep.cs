/*
 * A marker interface for spec steps, plus a step naming one BAP.
 */
namespace Obrivel.Model
{
    public interface IDiagnosticSpecStep
    {
    }
    
    public class MeasureBapStep : IDiagnosticSpecStep
    {
        public string BapName { get; set; }
    }
}
