/*
 * Wraps a single Office line dash style so it can be compared, hashed and printed as a value.
 */
using Microsoft.Office.Core;
using System;

namespace CalvaTia.Common.Models
{
    public class LineDashStyle : IEquatable<LineDashStyle>
    {
        private MsoLineDashStyle value;

        /// <summary>
        /// Leaves the field at default(MsoLineDashStyle), since nothing is assigned.
        /// </summary>
        public LineDashStyle()
        {
        }

        public LineDashStyle(MsoLineDashStyle value)
        {
            SetValue(value);
        }

        public MsoLineDashStyle Value { get => value; }

        private void SetValue(MsoLineDashStyle value)
        {
            this.value = value;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as LineDashStyle);
        }

        public bool Equals(LineDashStyle other)
        {
            return MelmeTor.Utils.IsNotNull(other) && Value == other.Value;
        }

        public override int GetHashCode()
        {
            // The hash is the enum's underlying integer, so equal values always give equal hashes.
            return (int)this.Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
