// Stand-in for Caliburn.Micro 1.5.2, only so that the dashboard compiles off Windows (WPF does not
// run there): the members that the app calls, with plain bodies.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Caliburn.Micro
{
    public static class IoC
    {
        /// <summary>
        /// Before a Bootstrapper is built, this stub gives null for every request, while
        /// Caliburn.Micro's initial delegate throws an InvalidOperationException.
        /// </summary>
        public static Func<Type, string, object> GetInstance = (type, key) => null;

        public static T Get<T>(string key = null)
        {
            return (T)GetInstance(typeof(T), key);
        }
    }

    public static class AssemblySource
    {
        public static readonly List<Assembly> Instance = new List<Assembly>();
    }

    public class Bootstrapper
    {
        public Bootstrapper()
        {
            AssemblySource.Instance.Add(Assembly.GetEntryAssembly());
            Configure();
            IoC.GetInstance = GetInstance;
        }

        protected virtual void Configure()
        {
        }

        protected virtual object GetInstance(Type service, string key)
        {
            return Activator.CreateInstance(service);
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return new[] { Activator.CreateInstance(service) };
        }

        protected virtual void BuildUp(object instance)
        {
        }
    }

    public class Bootstrapper<TRootModel> : Bootstrapper
    {
    }

    public interface IWindowManager
    {
    }

    public class WindowManager : IWindowManager
    {
    }

    public interface IEventAggregator
    {
    }

    public class EventAggregator : IEventAggregator
    {
    }

    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
        }
    }

    public class Screen : PropertyChangedBase
    {
        private object view;

        public object GetView(object context = null)
        {
            return view;
        }

        protected virtual void OnViewAttached(object view, object context)
        {
            this.view = view;
        }

        protected virtual void OnViewLoaded(object view)
        {
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }
    }

    public class Conductor<T> : Screen where T : class
    {
        public T ActiveItem { get; set; }

        public void ActivateItem(T item)
        {
            // This stub only sets ActiveItem. Caliburn.Micro also deactivates the previous item
            // and, when the conductor is active, activates the new one.
            ActiveItem = item;
        }
    }
}
