/*
 * Resolves a value by writing it to a First attribute, optionally moving a Second attribute by the
 * same amount so the gap between them is kept. MaintainDistance switches that behaviour on and
 * also picks the Modification text from resources. ExceedsSecond is a virtual hook that reports
 * when a value would pass Second. It both limits CanFix and decides the order of the two writes in
 * Fix.
 */
using System;
using System.Linq;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Interfaces {
    public class ResolverRange : Base, IEquatable<ResolverRange>, IResolver {
        #region Fields - nature - resource
        string _modification;
        IAttribute _first;
        IAttribute _second;
        bool _maintainDistance; 
        #endregion
        #region Constructors
        /// <summary>
        /// Leaves First and Second null and Modification unset, because only the MaintainDistance
        /// setter assigns Modification.
        /// </summary>
        public ResolverRange(Container container)
            : base(container) {
        }
        public ResolverRange(Container container, IAttribute first, IAttribute second)
            : base(container) {
                First = first;
                Second = second;
        }
        public ResolverRange(Container container, IAttribute first, IAttribute second, bool maintainDistance)
            : this(container, first, second)
        {
            MaintainDistance = maintainDistance;
        }
        #endregion
        #region Properties - nature - resource
        public string Modification { 
            get { return _modification; }
            private set { _modification = value; }
        }
        #endregion
        #region Methods - implementation - IResolver
        public bool CanFix(object target, object value) {
            // With the base ExceedsSecond always false this returns true. An override can reject
            // values that pass Second unless distance is being maintained.
            return (MaintainDistance || !ExceedsSecond(target, value));
        }
        public void Fix(object target, object value) {
            // Both differences are computed before any Set. The casts unbox, so value and both Get
            // results must be boxed floats. Example: First 10, Second 50, value 15 gives
            // distanceValue 5 and axisDistance 40. If 40 is above MAX_LINE_DIMENSION and
            // MaintainDistance is on, Second becomes 55 and First 15, keeping the gap of 40;
            // otherwise only First moves to 15.
            float distanceValue = (float)value - (float)First.Get(target);
            float axisDistance = Math.Abs((float)First.Get(target) - (float)Second.Get(target));
            if (MaintainDistance && axisDistance > AlignmentConsts.MAX_LINE_DIMENSION) {
                // When the new value would pass Second, Second is shifted before First is written;
                // otherwise First is written first.
                if (ExceedsSecond(target, value)) {
                    Second.Set(target, (float)Second.Get(target) + distanceValue);
                    First.Set(target, value);
                } else {
                    First.Set(target, value);
                    Second.Set(target, (float)Second.Get(target) + distanceValue);
                }
            } else {
                First.Set(target, value);
            }
        }
        protected virtual bool ExceedsSecond(object target, object value)
        {
            return false;
        }
        public IAttribute First { 
            get { return _first; } 
            private set { _first = value; }
        }
        public IAttribute Second {
            get { return _second; }
            private set { _second = value; }
        }
        [SerializeAttribute]
        public bool MaintainDistance
        {
            get { return _maintainDistance; }
            set {
                _maintainDistance = value;
                Modification = value ? Properties.Resources.resolver_range_fix_branch : Properties.Resources.resolver_range_fix_create;
            }
        }
        #endregion
        #region Methods - implementation - Object
        public override int GetHashCode() {
            return (base.GetHashCode());
        }
        public override bool Equals(object obj) {
            return (Equals(obj as ResolverRange));
        }
        public bool Equals(ResolverRange other) {
            if ((object)other == null)
                return false;
            if (GetType().Equals(other.GetType()) == false)
                return false;
            return (First.Equals(other.First) && Second.Equals(other.Second) && MaintainDistance.Equals(other.MaintainDistance));
        } 
        #endregion
    }
}
