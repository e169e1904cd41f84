/*
 * Three disposable guards for using blocks. One sets a DocObj to a value and restores the earlier
 * value on Dispose. One increments an AtomicCounter and decrements it on Dispose. One does the
 * same to an integer DocObj. Each drops its reference after undoing, so a second Dispose does
 * nothing.
 */
using System;
using MelmeTor.Threading;

namespace MelmeTor.Model
{
	public class DocObjScopeGuard<T> : IDisposable
	{
		DocObj<T> _model;
		T _oldValue;

		public DocObjScopeGuard(DocObj<T> model)
		{
			SetModel(model);
			SetOldValue(GetModel().Value);
		}

		public DocObjScopeGuard(DocObj<T> model, T newValue)
		{
			SetModel(model);
			// The old value is read before the new one is written, so Dispose restores what was
			// there at construction.
			SetOldValue(GetModel().Value);
			GetModel().Value = newValue;
		}

		public void Dispose()
		{
			if (GetModel() != null)
			{
				GetModel().Value = GetOldValue();
				SetModel(null);
			}
		}

		DocObj<T> GetModel()
		{
			return _model;
		}

		void SetModel(DocObj<T> value)
		{
			_model = value;
		}

		T GetOldValue()
		{
			return _oldValue;
		}

		void SetOldValue(T value)
		{
			_oldValue = value;
		}
	}

	public class DocObjScopeGuardCounter : IDisposable
	{
		public DocObjScopeGuardCounter(AtomicCounter model)
		{
			SetModel(model);
			GetModel().Inc();
		}

		public void Dispose()
		{
			if (GetModel().IsNotNull())
			{
				GetModel().Dec();
				SetModel(null);
			}
		}

		AtomicCounter GetModel()
		{
			return _model;
		}

		void SetModel(AtomicCounter value)
		{
			_model = value;
		}

		AtomicCounter _model;
	}

	public class DocObjScopeGuardNumeric : IDisposable
	{
		public DocObjScopeGuardNumeric(DocObj<int> model)
		{
			SetModel(model);
			// Both the increment and the decrement go through Value, so each raises the usual
			// change notification.
			GetModel().Value++;
		}

		public void Dispose()
		{
			if (GetModel().IsNotNull())
			{
				GetModel().Value--;
				SetModel(null);
			}
		}

		DocObj<int> GetModel()
		{
			return _model;
		}

		void SetModel(DocObj<int> value)
		{
			_model = value;
		}

		DocObj<int> _model;
	}
}
