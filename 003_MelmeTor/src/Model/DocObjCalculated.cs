/*
 * Keeps a value computed by a function in step with other objects: when any trigger raises
 * PropertyChanged, the function runs again and its result goes through the inherited Value setter.
 * The constructor sets the function before the triggers and then computes once, so the value is
 * filled before any trigger fires.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MelmeTor.Extensions;

namespace MelmeTor.Model
{
	public class DocObjCalculated<T> : DocObj<T>
	{
		public IEnumerable<INotifyPropertyChanged> Triggers
		{
			get
			{
				return _triggers;
			}
			set
			{
				// Handlers are removed from the old triggers first, so a replaced set no longer
				// drives recalculation.
				if (!_triggers.IsNullOrEmpty())
					foreach (INotifyPropertyChanged obj in _triggers)
						obj.PropertyChanged -= OnNotifyPropertyChanged;

				_triggers = value;

				if (!_triggers.IsNullOrEmpty())
					foreach (INotifyPropertyChanged obj in _triggers)
						obj.PropertyChanged += OnNotifyPropertyChanged;
			}
		}

		public Func<T> CalculateFunc
		{
			get
			{
				return _calculateFunc;
			}
			set
			{
				_calculateFunc = value;
			}
		}

		public DocObjCalculated(Container container, Func<T> calculateFunc, params INotifyPropertyChanged[] triggers)
			: base(container)
		{
			CalculateFunc = calculateFunc;
			Triggers = triggers;

			UpdateValue();
		}

		public void UpdateValue()
		{
			if (CalculateFunc.IsNotNull())
				Value = CalculateFunc();
		}

		void OnNotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateValue();
		}

		IEnumerable<INotifyPropertyChanged> _triggers;
		Func<T> _calculateFunc;
	}
}
