/*
 * Builds a fresh diagnostic marked not completed, with a new GUID string as Id and the local
 * current time as Timestamp.
 */
using System;

namespace Obrivel.Model.Factories
{
    public class DiagnosticFactory
    {
        public Diagnostic Create()
        {
            var diagnostic = new Diagnostic();
            diagnostic.Id = Guid.NewGuid().ToString();
            diagnostic.IsCompleted = false;
            diagnostic.Timestamp = DateTime.Now;
            return diagnostic;
        }
    }
}
