/*
 * Abstract base for conditions whose subclasses implement CanExecute, with equality based only on
 * the runtime type, so two instances of the same concrete class are equal and share a hash code.
 */
using System;

namespace MelmeTor.Model.Commands
{
    public abstract class ExecuteConditionBase : ModelBase, IEquatable<ExecuteConditionBase>, IExecuteCondition
    {
        public ExecuteConditionBase()
        {

        }

        public ExecuteConditionBase(Container container) : base(container)
        {
            // Dependencies are resolved through Container after the base constructor has run.
            Container.ResolveDependencies(this);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ExecuteConditionBase);
        }

        public bool Equals(ExecuteConditionBase other)
        {
            // Returns false for null or a different concrete type; no field values are compared.
            return Utils.IsNotNull(other) && GetType().Equals(other.GetType());
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }

        public abstract bool CanExecute();
    }
}
