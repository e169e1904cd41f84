/*
 * Holds the outcome of one evaluation as settable properties: the result, an optional action to
 * apply, actual and target values, the related attribute and an undo flag; nothing is computed
 * here.
 */
using System;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Processors
{
    public class EvaluationResult
    {
        public EvaluationResult()
        {
            
        }

        bool result;
        public bool Result { get { return result; } set { result = value; } }

        Action fix;
        /// <summary>
        /// Stays null unless set, so calling it without a check throws.
        /// </summary>
        public Action Fix { get { return fix; } set { fix= value; } }

        object valueActual;
        public object ValueActual { get { return valueActual; } set { valueActual = value; } }

        object valueTarget;
        public object ValueTarget { get { return valueTarget; } set { valueTarget = value; } }

        IAttribute attribute;
        public IAttribute Attribute { get { return attribute; } set { attribute = value; } }

        bool supportsUndo;
        public bool SupportsUndo { get { return supportsUndo; } set { supportsUndo = value; } }
    }
}
