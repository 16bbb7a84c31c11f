/*
 * Runs live readings from the current device, tracks each reading's peak and how far the signal
 * has dropped from that peak, lets the user file results into two series, and prints them as a
 * report. Key presses on the main window drive it: Space starts a reading, F1 and F2 file the last
 * result and start another, and Escape builds the report. OnViewAttached must run first, because
 * it loads the device, its calibration and the series lists that GetMeasurement and the filing
 * methods use. A running reading lives in three static subscriptions, which DisposeObservables,
 * PrintReport and OnDeactivate tear down.
 */
using Caliburn.Micro;
using Obrivel.FolleDashboard.CommonControls;
using Obrivel.FolleDashboard.Views;
using Obrivel.Model.Device;
using Obrivel.Model.Services;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Obrivel.FolleDashboard.Properties;

namespace Obrivel.FolleDashboard.ViewModels
{
    /// <summary>
    /// The Shared creation policy makes the MEF container return one instance to every importer.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NewFolleDiagnosticViewModel : Screen
    {
        private readonly DeviceService _deviceService;
        /// <summary>
        /// Typed dynamic: MaxValue holds the int 0 after resets and a double after readings, and
        /// ArrowFallValue holds a MeasurementSample whose Value is resolved at runtime.
        /// </summary>
        private dynamic _ArrowFallValue;
        private dynamic _MaxValue;

        private DeviceCalibrationData deviceCalibrationData;
        /// <summary>
        /// Static, so the device and the three running subscriptions belong to the type, not to an
        /// instance.
        /// </summary>
        private static IDevice _device;
        private static IDisposable _BeepStartObserver;
        private static IDisposable _BeepObserver;
        private static IDisposable _MeasurementObserver;
        private ObservableCollection<dynamic> _MeasurementValues;
        private ObservableCollection<dynamic> _MeasurementArrowFalls;
        private List<IDisposable> _Subscriptions;
        /// <summary>
        /// The allfW1 lists are filled by F1 and the allfW2 lists by F2, with one list of each pair
        /// taking peaks and the other drops. Both lists of a pair grow together, so index i in one
        /// matches index i in the other.
        /// </summary>
        private List<double> allfW1MeasurementValues;
        private List<double> allfW2MeasurementValues;
        private List<double> allfW1MeasurementArrowFalls;
        private List<double> allfW2MeasurementArrowFalls;

        /// <summary>
        /// Each reading replaces this collection with a new one instead of clearing it, so the
        /// setter's change notice lets bindings pick up the new instance.
        /// </summary>
        public ObservableCollection<dynamic> MeasurementValues
        {
            get { return _MeasurementValues; }
            set
            {
                if (!Equals(value, _MeasurementValues))
                {
                    _MeasurementValues = value;
                    NotifyOfPropertyChange(() => MeasurementValues);
                }
            }
        }
        public ObservableCollection<dynamic> MeasurementArrowFalls
        {
            get { return _MeasurementArrowFalls; }
            set
            {
                if (!Equals(value, _MeasurementArrowFalls))
                {
                    _MeasurementArrowFalls = value;
                    NotifyOfPropertyChange(() => MeasurementArrowFalls);
                }
            }
        }

        public dynamic ArrowFallValue
        {
            get { return _ArrowFallValue; }
            set
            {
                if (!Equals(value, _ArrowFallValue))
                {
                    _ArrowFallValue = value;
                    NotifyOfPropertyChange(() => ArrowFallValue);
                }
            }
        }
        public dynamic MaxValue
        {
            get { return _MaxValue; }
            set
            {
                if (!Equals(value, _MaxValue))
                {
                    _MaxValue = value;
                    NotifyOfPropertyChange(() => MaxValue);
                }
            }
        }

        [ImportingConstructor]
        public NewFolleDiagnosticViewModel(DeviceService deviceService)
        {
            _deviceService = deviceService;
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            // The device and calibration are read on each attach, and GetMeasurement would hit a
            // null device if it were called before this.
            _device = _deviceService.GetCurrentDevice();
            deviceCalibrationData = _deviceService.LoadDeviceCalibrationData();
            _Subscriptions = new List<IDisposable>();
            allfW2MeasurementValues = new List<double>();
            allfW1MeasurementValues = new List<double>();
            allfW1MeasurementArrowFalls = new List<double>();
            allfW2MeasurementArrowFalls = new List<double>();

            // KeyDown is observed on the main window, so keys that bubble up to it act on this
            // screen until OnDeactivate disposes these subscriptions.
            IObservable<EventPattern<KeyEventArgs>> kdObs = Observable.FromEventPattern<KeyEventArgs>(Application.Current.MainWindow, "KeyDown");
            _Subscriptions.AddRange(new[]
            {
                kdObs.Where(x => x.EventArgs.Key == Key.Space).Subscribe(x =>
                {
                    // Space drops any running reading before starting a new one. F1 and F2 file
                    // the current result first and then start the next reading, which drops the
                    // running one too.
                    DisposeObservables();
                    GetMeasurement();
                }),
                kdObs.Where(x => x.EventArgs.Key == Key.Escape).Subscribe(x => PrintReport()),
                kdObs.Where(x => x.EventArgs.Key == Key.F1).Subscribe(x =>
                {
                    // Filing comes before the new reading, because GetMeasurement resets MaxValue
                    // to 0 at once.
                    WriteCurrentMeasurementToFirstReportSeries();
                    GetMeasurement();
                }),
                kdObs.Where(x => x.EventArgs.Key == Key.F2).Subscribe(x =>
                {
                    WriteCurrentMeasurementToSecondReportSeries();
                    GetMeasurement();
                })
            });
        }

        protected override void OnDeactivate(bool close)
        {
            DisposeObservables();
            // The key subscriptions are made again when the view is attached on the next showing.
            _Subscriptions?.ForEach(s => s.Dispose());
            base.OnDeactivate(close);
        }

        public void WriteCurrentMeasurementToFirstReportSeries()
        {
            var view = (NewFolleDiagnosticView)GetView(null);
            // MaxValue is a double and ArrowFallValue is a sample from the last reading. Pressing
            // F1 before any reading has run leaves ArrowFallValue null, and nothing is filed.
            if (ArrowFallValue == null) return;
            // Only the panel entry is truncated, and the lists keep full precision for the report.
            // For a peak of 57.8 and a drop of 12.4, the panel shows 57 and 12.
            view.F1SeriesStackPanel.Children.Add(new MeasurementValueAndArrowFallControl
            {
                Value = Math.Truncate((double)MaxValue),
                ArrowFall = Math.Truncate(ArrowFallValue.Value)
            });
            allfW1MeasurementValues.Add(MaxValue);
            allfW1MeasurementArrowFalls.Add(ArrowFallValue.Value);
        }

        public void WriteCurrentMeasurementToSecondReportSeries()
        {
            var view = (NewFolleDiagnosticView)GetView(null);
            // Same steps as the F1 path, but into the F2 panel and the two allfW2 lists.
            if (ArrowFallValue == null) return;
            view.F2SeriesStackPanel.Children.Add(new MeasurementValueAndArrowFallControl
            {
                Value = Math.Truncate((double)MaxValue),
                ArrowFall = Math.Truncate(ArrowFallValue.Value)
            });
            allfW2MeasurementValues.Add(MaxValue);
            allfW2MeasurementArrowFalls.Add(ArrowFallValue.Value);
        }

        public void PrintReport()
        {
            // Same three disposals as DisposeObservables, so a running reading and its beeping
            // stop before the report opens.
            _BeepStartObserver?.Dispose();
            _BeepObserver?.Dispose();
            _MeasurementObserver?.Dispose();

            var report = new StiReport();
            // The template path is the working directory joined with the two settings values.
            report.Load(Path.Combine(Environment.CurrentDirectory, Settings.Default.ReportDirectoryPath, Settings.Default.CurrentFolleReport));
            var table = new DataTable("TableData");
            table.Columns.Add(new DataColumn("FW1", typeof(double)));
            table.Columns.Add(new DataColumn("FW2", typeof(double)));
            table.Columns.Add(new DataColumn("F1", typeof(double)));
            table.Columns.Add(new DataColumn("F2", typeof(double)));

            // Fills a cell from a list and writes 0 when the index is past the list's end, because
            // the two series can differ in length.
            Action<DataRow, string, List<double>, int> setTableValue = (row, column, list, index) =>
            {
                try
                {
                    row[column] = list[index];
                }
                catch
                {
                    row[column] = 0;
                }
            };

            // One row per index, up to the longer of the two peak lists. With three F1 entries and
            // one F2 entry there are three rows, and rows two and three hold 0 in FW2 and F2.
            for (int i = 0; i < Math.Max(allfW1MeasurementValues.Count, allfW2MeasurementValues.Count); i++)
            {
                var r = table.NewRow();
                setTableValue(r, "FW1", allfW1MeasurementValues, i);
                setTableValue(r, "FW2", allfW2MeasurementValues, i);
                setTableValue(r, "F1", allfW1MeasurementArrowFalls, i);
                setTableValue(r, "F2", allfW2MeasurementArrowFalls, i);
                table.Rows.Add(r);
            }
            // The table is registered as the report's data before the WPF preview is shown.
            report.RegData(table);
            report.ShowWithWpf();
            // After printing, the current reading, the panels and the four series lists are
            // cleared, so the next report starts with new rows.
            MaxValue = 0;
            allfW1MeasurementValues = new List<double>();
            allfW2MeasurementValues = new List<double>();
            allfW1MeasurementArrowFalls = new List<double>();
            allfW2MeasurementArrowFalls = new List<double>();
            MeasurementValues = new ObservableCollection<dynamic>();
            MeasurementArrowFalls = new ObservableCollection<dynamic>();
            var view = (NewFolleDiagnosticView)GetView(null);
            view.F1SeriesStackPanel.Children.Clear();
            view.F2SeriesStackPanel.Children.Clear();
            
            view.SeriesScrollViewer.Focus();

        }

        public void GetMeasurement()
        {
            // Stops any earlier reading and its beeping, then starts from empty values, so each
            // call runs exactly one reading.
            DisposeObservables();
            MaxValue = 0;
            MeasurementValues = new ObservableCollection<dynamic>();
            MeasurementArrowFalls = new ObservableCollection<dynamic>();
            var start = DateTime.Now;
            // Each raw value goes through ScaleToRange with the calibration bounds and 0 and 100,
            // and is paired with the time since start. The filters wait for a value at or below 0,
            // then for one above 1, and pass samples while they stay above 2; the first value at
            // or below 2 completes the sequence. For 5, 0, 0.5, 3, 20, 15, 1.5, the values 5, 0
            // and 0.5 are skipped, 3, 20 and 15 pass, and 1.5 ends the reading.
            var observable = _device.GetMeasurements(200)
                               .Select(x => new MeasurementSample<double, TimeSpan>(x.ScaleToRange(deviceCalibrationData.MinValueFromDevice, deviceCalibrationData.MaxValueFromDevice, 0, 100), DateTime.Now - start))
                               .SkipWhile(x => x.Value > 0)
                               .SkipWhile(x => x.Value <= 1)
                               .TakeWhile(x => x.Value > 2)
                               .ObserveOnDispatcher();

            // When a sample exceeds 10, a beep every second starts and runs until
            // DisposeObservables. FirstAsync keeps this to one interval per reading.
            _BeepStartObserver = observable.FirstAsync(d => d.Value > 10)
                    .Subscribe(x =>
                    {
                        _BeepObserver = Observable.Interval(TimeSpan.FromSeconds(1)).Do(d => PlaySoundAsync()).Subscribe();
                    });

            // Each sample updates the peak so far and the drop from it. For samples 30, 50, 40,
            // the peaks are 30, 50, 50 and the drops are 0, 0, 10.
            _MeasurementObserver = observable.Subscribe(x =>
                {
                    MeasurementValues.Add(x);
                    MaxValue = (double)MeasurementValues.Max(m => m.Value);
                    var arrowFall = new MeasurementSample<double, TimeSpan>((double)MaxValue - x.Value, x.OffsetInMs);
                    MeasurementArrowFalls.Add(arrowFall);
                    ArrowFallValue = arrowFall;
                }, () =>
                {
                    // Completion means the signal fell to 2 or below. The subscriptions stop,
                    // including the interval beep, and two 500 Hz, 500 ms beeps run off the UI
                    // thread.
                    DisposeObservables();
                    Task.Run(() =>
                    {
                        PlaySoundAsync(500, 500);
                        PlaySoundAsync(500, 500);
                    });

                    try
                    {
                        // The three latest samples are cut from both series before the peak and
                        // the largest drop are recomputed, and ArrowFallValue becomes the last
                        // sample holding that largest drop. With three or fewer samples the lists
                        // end up empty, the max or Last call fails, and the catch block resets
                        // everything.
                        MeasurementValues = new ObservableCollection<dynamic>(MeasurementValues.Take(MeasurementValues.Count - 3));
                        MeasurementArrowFalls = new ObservableCollection<dynamic>(MeasurementArrowFalls.Take(MeasurementArrowFalls.Count - 3));
                        MaxValue = (double)MeasurementValues.Max(m => m.Value);
                        ArrowFallValue = MeasurementArrowFalls.Last(x => x.Value == MeasurementArrowFalls.Max(m => m.Value));
                    }
                    catch (Exception)
                    {
                        // The sample holds a double like the others, as readers reach it through
                        // dynamic and Math.Truncate is ambiguous for an int.
                        MeasurementValues = new ObservableCollection<dynamic>();
                        MeasurementArrowFalls = new ObservableCollection<dynamic>();
                        MaxValue = 0;
                        ArrowFallValue = new MeasurementSample<double, TimeSpan>(0, TimeSpan.FromSeconds(0));
                    }
                });
        }

        /// <summary>
        /// Console.Beep blocks for its duration in milliseconds, so it runs on a pool thread. Being
        /// async void, callers cannot await it or observe its errors.
        /// </summary>
        public async void PlaySoundAsync(int freq = 1000, int dur = 100)
        {
            await Task.Run(() => Console.Beep(freq, dur));
        }

        public void Cancel()
        {
            // Stops the reading and drops the two panels and the filed series lists. Unlike
            // PrintReport, it leaves MaxValue, ArrowFallValue and the reading collections as they
            // are.
            DisposeObservables();
            var view = (NewFolleDiagnosticView)GetView(null);
            view.F1SeriesStackPanel.Children.Clear();
            view.F2SeriesStackPanel.Children.Clear();
            allfW1MeasurementValues = new List<double>();
            allfW2MeasurementValues = new List<double>();
            allfW1MeasurementArrowFalls = new List<double>();
            allfW2MeasurementArrowFalls = new List<double>();
            view.SeriesScrollViewer.Focus();
        }

        public void DisposeObservables()
        {
            // The null checks cover calls made before the first reading, when no subscription
            // exists yet.
            _BeepStartObserver?.Dispose();
            _BeepObserver?.Dispose();
            _MeasurementObserver?.Dispose();
        }

    }
}
