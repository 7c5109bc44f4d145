// Stand-in for Data Bind for Unity (Slash.Unity.DataBind.Core.Data): Property and Property<T>, written for this project.
using System;
using System.Collections.Generic;

namespace Slash.Unity.DataBind.Core.Data
{
    /// <summary>A bindable value that tells its listeners when it changes.</summary>
    public abstract class Property
    {
        public event Action ValueChanged;

        internal abstract object BoxedValue { get; }

        protected void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged();
            }
        }
    }

    public class Property<T> : Property
    {
        T value;

        public Property()
        {
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                OnValueChanged();
            }
        }

        internal override object BoxedValue
        {
            get { return value; }
        }
    }
}
