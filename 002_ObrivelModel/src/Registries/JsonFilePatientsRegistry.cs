/*
 * Persists patients in one JSON file and uses an InMemoryPatientsRegistry as the working copy. The
 * constructor loads the file, or creates it holding an empty array when it does not exist. Reads
 * are served from memory. SavePatient and RemovePatient update memory first and then rewrite the
 * whole file. Edits made to objects taken from Patients reach disk only on the next save or
 * removal.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obrivel.Model.Registries
{
    public class JsonFilePatientsRegistry : IPatientsRegistry
    {
        private readonly string dbFileName;
        private InMemoryPatientsRegistry cache;

        public IQueryable<Patient> Patients
        {
            get { return cache.Patients; }
        }

        public JsonFilePatientsRegistry(string dbFilePath)
        {
            dbFileName = dbFilePath;
            cache = new InMemoryPatientsRegistry();
            ReadCacheFromDisk();
        }

        public void SavePatient(Patient patient)
        {
            cache.SavePatient(patient);
            SaveCacheToDisk();
        }

        public Patient GetPatientById(string id)
        {
            return cache.GetPatientById(id);
        }

        public void RemovePatient(Patient patient)
        {
            cache.RemovePatient(patient);
            SaveCacheToDisk();
        }

        public void SaveCacheToDisk()
        {
            // Serializes the full object graph of every patient, including diagnostics and
            // measurements.
            var jArray = JArray.FromObject(cache.Patients);
            var jsonContent = jArray.ToString();
            // Overwrites the entire file on each call.
            File.WriteAllText(dbFileName, jsonContent);
        }

        public void ReadCacheFromDisk()
        {
            if (!File.Exists(dbFileName))
            {
                // With no file present, starts empty and writes an empty JSON array to create the
                // file.
                cache = new InMemoryPatientsRegistry();
                SaveCacheToDisk();
                return;
            }

            var jsonContent = File.ReadAllText(dbFileName);
            // JArray.Parse throws if the content is not a JSON array, for example an empty file.
            var jArray = JArray.Parse(jsonContent);

            var patients = jArray.ToObject<List<Patient>>();
            // Replaces the working copy; patients with duplicate Ids in the file are kept as they
            // are.
            cache = new InMemoryPatientsRegistry(patients);
        }
    }
}
