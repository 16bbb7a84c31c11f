/*
 * Declares patient storage that exposes every patient as a query and saves, finds by id and
 * removes single patients.
 */
using System.Linq;

namespace Obrivel.Model.Registries
{
    public interface IPatientsRegistry
    {
        IQueryable<Patient> Patients { get; }

        void SavePatient(Patient patient);
        Patient GetPatientById(string id);
        void RemovePatient(Patient patient);
    }
}
