/*
 * Observes chooser tree nodes. When one is created, its Chooser object is subscribed, and each
 * change of Value is tracked under the chooser's title id, with ValueStr as the reported value.
 */
using System.ComponentModel;
using MelmeTor.Application.Analytics;
using MelmeTor.Model;
using MelmeTor;
using System.Collections.Generic;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Analytics.Models
{
    public class ObservedTreeNodeChooser : ObservedTypeBase
    {
        public ObservedTreeNodeChooser(Container container, Analytics analytics)
            : base(container, analytics, typeof(TreeNodeChooser))
        {
        }

        public override void ObjectCreated(object target)
        {
            // Chooser is cast to DocObj<int>. When it is some other type the cast yields null and
            // the node is left unobserved.
            DocObj<int> chooser = (target as TreeNodeChooser).Chooser as DocObj<int>;
            if (chooser.IsNotNull())
            {
                chooser.PropertyChanged += OnPropertyChanged;
            }
        }

        public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DocObjConsts.PROPERTY_NAME_VALUE)
            {
				// The sender is read as an IChooser so that its string form can be reported.
				IChooser target = sender as IChooser;
                Analytics.Track(AnalyticsEventFactory.Create(target.Annotation.Title.Id, new System.Collections.Generic.Dictionary<string, string> { { "Value", target.ValueStr } }));    
            }
        }
    }
}
