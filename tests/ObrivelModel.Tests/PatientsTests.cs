/*
 * xUnit tests of PatientsService. Patients saved to a JSON file are read back by new services, and
 * a removal is written to that file. The in-memory registry replaces a patient saved twice and
 * ignores removing null or unsaved patients.
 */
using System.IO;
using System.Linq;
using Obrivel.Model.Services;
using Xunit;

namespace Obrivel.Model.Tests
{
    public class PatientsTests
    {
        [Fact]
        public void PatientsSavedToJsonFileAreReadBackByANewService()
        {
            var dbFile = Path.GetTempFileName();
            // GetTempFileName creates the file, so it is deleted to make the registry start with
            // no file.
            File.Delete(dbFile);
            var service = new PatientsService().UseJsonFilePatientsRegistry(dbFile);
            var ann = service.CreateNewPatient();
            ann.FirstName = "Ann";
            var bob = service.CreateNewPatient();
            bob.FirstName = "Bob";
            service.SavePatient(ann);
            service.SavePatient(bob);

            var reread = new PatientsService().UseJsonFilePatientsRegistry(dbFile);

            Assert.Equal("Bob", reread.GetPatientById(bob.Id).FirstName);
            Assert.Equal(new[] { "Ann", "Bob" }, reread.GetAllPatients().Select(p => p.FirstName).OrderBy(n => n));
            reread.RemovePatient(reread.GetPatientById(ann.Id));
            // A third service re-reads the file, which shows the removal was written and not only
            // kept in memory.
            Assert.Equal(new[] { bob.Id }, new PatientsService().UseJsonFilePatientsRegistry(dbFile).GetAllPatients().Select(p => p.Id));
            // An unknown id gives null, not an exception.
            Assert.Null(reread.GetPatientById("unknown"));
        }

        [Fact]
        public void InMemoryRegistryReplacesAPatientSavedAgainAndIgnoresUnknownRemovals()
        {
            var service = new PatientsService();
            var patient = service.CreateNewPatient();
            service.SavePatient(patient);
            patient.LastName = "Changed";
            service.SavePatient(patient);
            service.RemovePatient(null);
            service.RemovePatient(service.CreateNewPatient());

            // Single shows that the second save replaced the patient instead of adding another.
            Assert.Equal("Changed", service.GetAllPatients().Single().LastName);
        }
    }
}
