/*
 * Holds a patient's names, birthdate, gender and diagnostics. Its constructor is internal, so code
 * in this assembly, such as PatientFactory, creates instances.
 */
using System;
using System.Collections.Generic;

namespace Obrivel.Model
{
    public class Patient
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public DateTime Birthdate { get; set; }
        public Gender Gender { get; set; }
        public List<Diagnostic> Diagnostics { get; set; }

        internal Patient()
        {
            // Diagnostics starts as an empty list rather than null.
            Diagnostics = new List<Diagnostic>();
        }
    }
}
