using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;

namespace Obrivel.FolleDashboard.Helpers
{
    public static class ObjectExtensions
    {
        public static string PropertyChangedEventName = "PropertyChanged";

        /// <summary>
        /// Returns an observable sequence of property change notifications for the specified property.
        /// </summary>
        /// <returns>Sequence of property change notifications corresponding to a given property on the notifying object.</returns>
        /// <param name="object">The object to observe property changes for.</param>
        /// <param name="propertyName">The name of the property to observe changes for.</param>
        public static IObservable<EventPattern<PropertyChangedEventArgs>> WhenPropertyChanged(this object @object, string propertyName)
        {
            // The event is found by name through reflection, so an object without a
            // PropertyChanged event fails when this is called.
            return Observable.FromEventPattern<PropertyChangedEventArgs>(@object, PropertyChangedEventName)
                .Where(x => x.EventArgs.PropertyName == propertyName);
        }
    }
}
