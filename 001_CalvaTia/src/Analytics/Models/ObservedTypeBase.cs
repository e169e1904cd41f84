/*
 * Common base for analytics observers. It holds the Analytics service used for tracking and the
 * Type whose new instances the observer handles.
 */
using MelmeTor.Model;
using System;
using MelmeTor.Application.Analytics;

namespace CalvaTia.Analytics.Models
{
    public abstract class ObservedTypeBase : ModelBase, IObservedType
    {
        private Analytics _analytics;
        private Type _type;

        /// <summary>
        /// Called with each new instance of Type; implementations attach their change handlers
        /// here.
        /// </summary>
        public abstract void ObjectCreated(object target);

        public ObservedTypeBase(Container container, Analytics analytics, Type type) : base(container)
        {
            Analytics = analytics;
            Type = type;
        }

        public Analytics Analytics
        {
            get { return _analytics; }
            private set { _analytics = value; }
        }

        public Type Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
