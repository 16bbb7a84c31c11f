/*
 * Builds an ordered list of diagnostic steps through chained calls. MeasureBap appends one
 * measuring step. RepeatLastNStepsOnOtherBodySide appends mirrored copies of recent steps for the
 * opposite side of the body.
 */
using Obrivel.Model.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obrivel.Model
{
    public class DiagnosticSpec
    {
        public LinkedList<IDiagnosticSpecStep> Steps { get; set; }

        public DiagnosticSpec()
        {
            Steps = new LinkedList<IDiagnosticSpecStep>();
        }

        public virtual DiagnosticSpec MeasureBap(string bapName)
        {
            if (String.IsNullOrWhiteSpace(bapName))
            {
                throw new ArgumentException("bapName shouldn't be empty", "bapName");
            }

            Steps.AddLast(new MeasureBapStep() { BapName = bapName });
            return this;
        }

        public DiagnosticSpec RepeatLastNStepsOnOtherBodySide(int takeLastCount)
        {
            // Enumerable.Reverse buffers its source on the first MoveNext, so Steps is fully read
            // before the loop calls AddLast. For steps A, B, C and a count of 2, this yields B, C.
            var lastPart = Steps.Reverse().Take(takeLastCount).Reverse();
            // Only MeasureBapStep entries are mirrored; other step types are left out of the copy.
            var otherPart = lastPart.OfType<MeasureBapStep>().Select(x => new MeasureBapStep() { BapName = x.BapName.AsBap().GetBapOnOppositeSideOfBody().BapName });

            foreach (var step in otherPart)
            {
                Steps.AddLast(step);
            }

            return this;
        }
    }
}
