/*
 * Sets up Caliburn.Micro's service lookup on a MEF container. Configure builds a catalog from
 * every assembly in AssemblySource, registers a window manager, an event aggregator, the container
 * itself, the catalog and a DeviceService, and then composes them. GetInstance, GetAllInstances
 * and BuildUp all resolve through that container, so Configure must run before any lookup while
 * m_container is still null.
 */
using Caliburn.Micro;
using Obrivel.Model.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;

namespace Obrivel.FolleDashboard
{
    public class AppBootstrapper : Bootstrapper<IShell>, IDisposable
    {
        private CompositionContainer m_container;

        protected override void Configure()
        {
            var assemblies = AssemblySource.Instance;
            var catalog = new AggregateCatalog(assemblies.Select(a => new AssemblyCatalog(a)).OfType<ComposablePartCatalog>());

            m_container = new CompositionContainer(catalog);

            var batch = new CompositionBatch();
            batch.AddExportedValue<IWindowManager>(new WindowManager());
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue<CompositionContainer>(m_container);
            batch.AddExportedValue<AggregateCatalog>(catalog);

            AddModels2Batch(batch);
            m_container.Compose(batch);
        }

        private void AddModels2Batch(CompositionBatch batch)
        {
            // DeviceService is added as a part, so its own exports and imports take part in
            // composition. The calibration path is built each time the delegate runs, from the
            // working directory at that moment.
            batch.AddPart(new DeviceService() {
                GetPathToCalibrationData = () => Path.Combine(Environment.CurrentDirectory, "Datas", "CalibrationParam.xml"),
            });
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            // An empty key falls back to the MEF contract name of the requested type. When several
            // exports match, the first is returned; when none match, an exception is thrown.
            var contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;
            var exports = m_container.GetExportedValues<object>(contract);

            if (exports.Any())
                return exports.First();

            throw new Exception(string.Format("未能找到服务 '{0}'。", contract));
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return m_container.GetExportedValues<object>(AttributedModelServices.GetContractName(serviceType));
        }

        protected override void BuildUp(object instance)
        {
            AttributedModelServices.SatisfyImportsOnce(m_container, instance);
        }

        public void Dispose()
        {
            if (m_container != null)
                m_container.Dispose();
        }
    }
}
