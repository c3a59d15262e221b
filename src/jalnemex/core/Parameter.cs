/*
 * Holds a value and raises ValueChanged after an assignment that changes it, as judged by
 * EqualityComparer<T>.Default; the field is written first, so handlers already see the new value,
 * and assigning an equal value writes it but raises nothing.
 */
using System;
using System.Collections.Generic;

namespace jalnemex.core
{
    public struct Parameter<T>
    {
        private T _value;

        public T Value
        {
            get { return this._value; }
            set
            {
                var oldValue = this._value;
                this._value = value;
                if (ValueChanged != null)
                {
                    var comparer = EqualityComparer<T>.Default;

                    // The comparison is reached only when a handler is attached.
                    if (!comparer.Equals(value, oldValue))
                    {
                        ValueChanged();
                    }
                }
            }
        }

        public event Action ValueChanged;
    }
}
