/*
 * Creates a patient with default values: male, born 9125 days before now, ignoring leap days.
 */
using System;

namespace Obrivel.Model.Factories
{
    public class PatientFactory
    {
        public Patient CreateNewPatient()
        {
            return new Patient()
                      {
                          Birthdate = DateTime.Now - TimeSpan.FromDays(25 * 365),
                          Gender = Gender.Male
                      };
        }
    }
}
