/*
 * Builds measurement specs by chaining calls that start from a new DiagnosticSpec, which is then
 * returned; the empty spec gets no calls at all.
 */
namespace Obrivel.Model.Factories
{
    public class DiagnosticSpecFactory
    {
        public DiagnosticSpec GetClassicNakataniSpec()
        {
            var spec = new DiagnosticSpec();
            
            // Two groups of six left-side points come here, each followed by a repeat call whose
            // count of 6 equals the group size, so the count and the group size are kept equal.
            spec.
                MeasureBap("T1-L").
                MeasureBap("H1-L").
                MeasureBap("P1-L").
                MeasureBap("C1-L").
                MeasureBap("S1-L").
                MeasureBap("K1-L").
                RepeatLastNStepsOnOtherBodySide(6).
                MeasureBap("N1-L").
                MeasureBap("M1-L").
                MeasureBap("SP1-L").
                MeasureBap("LIV1-L").
                MeasureBap("GB1-L").
                MeasureBap("U1-L").
                RepeatLastNStepsOnOtherBodySide(6);

            return spec;
        }

        public DiagnosticSpec GetExpressNakataniSpec()
        {
            var spec = new DiagnosticSpec();

            // One group of the same six points as the classic first group, with P1 moved to the
            // end.
            spec.
                MeasureBap("T1-L").
                MeasureBap("H1-L").
                MeasureBap("C1-L").
                MeasureBap("S1-L").
                MeasureBap("K1-L").
                MeasureBap("P1-L").
                RepeatLastNStepsOnOtherBodySide(6);

            return spec;
        }

        public DiagnosticSpec CreateEmptySpec()
        {
            return new DiagnosticSpec();
        }
    }
}
