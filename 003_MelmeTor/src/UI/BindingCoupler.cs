/*
 * Links two values through a hidden, zero-size control so that XAML can bind one property to
 * Source and another to Target. When Source changes, its callback passes the value through the
 * optional Converter and writes the result to Target. When Target changes, its callback sends the
 * value back through ConvertBack only if Direction is TwoWay. Converter and Direction are plain
 * CLR properties, so they are not bindable and are read at each change.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
namespace MelmeTor.UI
{
    public class BindingCoupler : Control
    {
        private IValueConverter converter;
        private BindingDirection direction;
        /// <summary>
        /// The control stays 0×0 and Hidden, so it can sit in a visual tree without taking space or
        /// showing anything. Direction starts as OneWay, so Target changes are ignored until TwoWay
        /// is set.
        /// </summary>
        public BindingCoupler()
        {
            Height = 0;
            Width = 0;
            Visibility = Visibility.Hidden;
            Direction = BindingDirection.OneWay;
        }
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(object), typeof(BindingCoupler), new PropertyMetadata(null, SourceChangedCallback));
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(object), typeof(BindingCoupler), new PropertyMetadata(null, TargetChangedCallback));
        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        /// <summary>
        /// Gives the converter object as the target type, a null parameter and the current UI
        /// culture. The != is a reference comparison on object, so Target is only written when it
        /// does not already hold the same instance.
        /// </summary>
        private static void SourceChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var coupler = d as BindingCoupler;
            var value = coupler.Source;
            if (Utils.IsNotNull(coupler.Converter))
            {
                value = coupler.Converter.Convert(value, typeof(object), null, CultureInfo.CurrentUICulture);
            }
            if (coupler.Target != value)
            {
                coupler.SetValue(TargetProperty, value);
            }
        }
        public object Target
        {
            get { return GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
        /// <summary>
        /// Runs on every Target change, including writes made by SourceChangedCallback. In TwoWay
        /// mode the reference check against Source keeps the round trip from rewriting Source with
        /// the same instance.
        /// </summary>
        private static void TargetChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var coupler = d as BindingCoupler;
            if (coupler.Direction == BindingDirection.TwoWay)
            {
                var value = coupler.Target;
                if (Utils.IsNotNull(coupler.Converter))
                {
                    value = coupler.Converter.ConvertBack(value, typeof(object), null, CultureInfo.CurrentUICulture);
                }
                if (coupler.Source != value)
                {
                    coupler.SetValue(SourceProperty, value);
                }
            }
        }
        public IValueConverter Converter
        {
            get
            {
                return converter;
            }
            set
            {
                converter = value;
            }
        }
        public BindingDirection Direction
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }
    }
}
