/*
 * Creates, stores, finds and removes patients through a replaceable registry, starting with an
 * in-memory one. The Use methods swap the registry and return the same service, so they can be
 * chained right after construction. Patients are reachable only in the registry in use at the
 * time, since a swap drops the reference to the previous one.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Obrivel.Model.Factories;
using Obrivel.Model.Registries;

namespace Obrivel.Model.Services
{
    /// <summary>
    /// Simple service class that holds sets of business logic for <see cref="Patient"/> entities.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public class PatientsService
    {
        /// <summary>
        /// Public so the id scheme can be replaced; by default each call gives a new GUID string.
        /// </summary>
        public Func<string> CreateIdForPatient;

        public PatientsService()
        {
            _patientFactory = new PatientFactory();
            _patientRegistry = new InMemoryPatientsRegistry();
            CreateIdForPatient = (() => Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Stores patients in db\Patients.json under the current directory at the time of the call.
        /// </summary>
        public PatientsService UseJsonFilePatientsRegistry()
        {
            var dbFilePath = Path.Combine(Environment.CurrentDirectory, "db", "Patients.json");
            _patientRegistry = new JsonFilePatientsRegistry(dbFilePath);
            return this;
        }

        public PatientsService UseJsonFilePatientsRegistry(string dbFilePath)
        {
            _patientRegistry = new JsonFilePatientsRegistry(dbFilePath);
            return this;
        }

        /// <summary>
        /// Accepts any registry as given, with no null check, and every later call goes to it.
        /// </summary>
        public PatientsService UseCustomPatientsRegistry(IPatientsRegistry pr)
        {
            _patientRegistry = pr;
            return this;
        }

        /// <summary>
        /// The factory builds the patient and the id is then assigned from CreateIdForPatient; the
        /// patient is not stored until SavePatient is called.
        /// </summary>
        public Patient CreateNewPatient()
        {
            var patient = _patientFactory.CreateNewPatient();
            patient.Id = CreateIdForPatient();

            return patient;
        }

        public void SavePatient(Patient patient)
        {
            _patientRegistry.SavePatient(patient);
        }

        public Patient GetPatientById(string id)
        {
            return _patientRegistry.GetPatientById(id);
        }

        /// <summary>
        /// Returns the registry's own query, so it reflects whichever registry is in use when it is
        /// enumerated.
        /// </summary>
        public IQueryable<Patient> GetAllPatients()
        {
            return _patientRegistry.Patients;
        }

        public void RemovePatient(Patient patient)
        {
            _patientRegistry.RemovePatient(patient);
        }

        private PatientFactory _patientFactory;
        private IPatientsRegistry _patientRegistry;
    }
}
