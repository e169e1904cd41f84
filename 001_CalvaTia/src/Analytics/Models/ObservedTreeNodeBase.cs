/*
 * Shared base for observers of value-holding tree nodes. Subclasses subscribe their node's value
 * object to OnPropertyChanged, which reports each new value as an analytics event keyed by the
 * node's title id.
 */
using System.ComponentModel;
using MelmeTor.Model;
using MelmeTor.Application.Analytics;
using MelmeTor.Logging;
using System;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Analytics.Models
{
    public abstract class ObservedTreeNodeBase : ObservedTypeBase
    {
        public ObservedTreeNodeBase(Container container, Analytics analytics, Type type) : base(container, analytics, type)
        {
        }

        public void OnPropertyChanged<T>(object sender, PropertyChangedEventArgs e)
        {
            // Notifications for any other property of the value object are ignored, so only real
            // value changes are tracked.
            if (e.PropertyName == DocObjConsts.PROPERTY_NAME_VALUE)
            {
                DocObj<T> target = sender as DocObj<T>;
                Analytics.Track(AnalyticsEventFactory.Create(target.Annotation.Title.Id, new System.Collections.Generic.Dictionary<string, string> { { "Value", target.Value.ToString() } }));    
            }
        }
    }
}
