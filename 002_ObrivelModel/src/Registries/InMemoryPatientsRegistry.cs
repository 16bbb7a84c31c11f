/*
 * Keeps patients in a private list and exposes them as an IQueryable over it. Identity is the Id
 * property. SavePatient replaces any stored patient with the same Id by removing it and then
 * appending, so a re-saved patient moves to the end.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obrivel.Model.Registries
{
    public class InMemoryPatientsRegistry : IPatientsRegistry
    {
        private List<Patient> cache;

        public IQueryable<Patient> Patients
        {
            get { return cache.AsQueryable(); }
        }

        public InMemoryPatientsRegistry()
        {
            cache = new List<Patient>();
        }

        public InMemoryPatientsRegistry(IEnumerable<Patient> patients)
        {
            // Copies the given sequence without removing duplicate Ids.
            cache = new List<Patient>(patients);
        }

        public void SavePatient(Patient patient)
        {
            RemovePatient(patient);
            cache.Add(patient);
        }

        public Patient GetPatientById(string id)
        {
                // SingleOrDefault returns null when no Id matches and throws when two stored
                // patients share the Id.
                return Patients.SingleOrDefault(x => x.Id == id);
        }

        public void RemovePatient(Patient patient)
        {
            if (patient == null)
            {
                return;
            }
            // Looks up by Id, so a different object with the same Id is removed too.
            var dbPatient = GetPatientById(patient.Id);
            if (dbPatient == null)
            {
                return;
            }
            cache.Remove(dbPatient);
        }
    }
}
