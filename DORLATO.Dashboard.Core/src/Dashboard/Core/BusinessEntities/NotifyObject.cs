using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Base of the bindable business objects. The SetProperty helpers store a new value in its
    /// backing field, run the callbacks given with it and raise PropertyChanged under the property
    /// name. Unless told otherwise, assigning a value equal to the current one does nothing.
    /// </summary>
    /// <remarks>
    /// The order of one change is: the changing callback with the old value, the field update, the
    /// changed callback with the new value, the old/new callback, then PropertyChanged. A callback
    /// that throws stops the sequence, so no notification is raised for that change.
    /// </remarks>
    [Serializable]
    public abstract class NotifyObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Not serialized: listeners belong to the running instance, not to its stored state.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Drops every PropertyChanged listener, for example on a MemberwiseClone copy that must
        /// not notify the listeners of the original.
        /// </summary>
        protected void ClearPropertyChangedHandlers()
        {
            PropertyChanged = null;
        }

        #region SetProperty

        protected virtual void SetProperty<T>(string name, ref T field, T value)
        {
            ChangeProperty(name, ref field, value, null, null, null, true);
        }

        /// <summary>
        /// The name defaults to the calling member, so a property setter can leave it out.
        /// </summary>
        protected virtual void SetProperty<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            ChangeProperty(name, ref field, value, null, null, null, true);
        }

        protected virtual void SetProperty<T>(string name, ref T field, T value, Procedure<T> onValueChanged)
        {
            ChangeProperty(name, ref field, value, null, onValueChanged, null, true);
        }

        /// <summary>
        /// onValueChanging receives the value being replaced, onValueChanged the new one.
        /// </summary>
        protected virtual void SetProperty<T>(string name, ref T field, T value, Procedure<T> onValueChanging, Procedure<T> onValueChanged)
        {
            ChangeProperty(name, ref field, value, onValueChanging, onValueChanged, null, true);
        }

        protected virtual void SetProperty<T>(string name, ref T field, T value, Procedure<T> onValueChanging, Procedure<T> onValueChanged, bool updateValueOnlyIfDifferent)
        {
            ChangeProperty(name, ref field, value, onValueChanging, onValueChanged, null, updateValueOnlyIfDifferent);
        }

        /// <summary>
        /// onNewValue receives the old and the new value. With avoidDuplications false, assigning
        /// the current value again still runs the callbacks and raises PropertyChanged.
        /// </summary>
        protected virtual void SetProperty<T>(string name, ref T field, T value, Procedure<T> onValueChanging = null, Procedure<T> onValueChanged = null, Procedure<T, T> onNewValue = null, bool avoidDuplications = true)
        {
            ChangeProperty(name, ref field, value, onValueChanging, onValueChanged, onNewValue, avoidDuplications);
        }

        /// <summary>
        /// The property is named by a lambda such as <c>() => Enabled</c>.
        /// </summary>
        protected void SetProperty<T>(Expression<Func<T>> property, ref T field, T value)
        {
            ChangeProperty(GetPropertyName(property), ref field, value, null, null, null, true);
        }

        protected void SetProperty<T>(Expression<Func<T>> property, ref T field, T value, Procedure<T> onValueChanged)
        {
            ChangeProperty(GetPropertyName(property), ref field, value, null, onValueChanged, null, true);
        }

        #endregion

        #region SetPropertyStruct

        protected void SetPropertyStruct<T>(string name, ref T field, T value) where T : struct
        {
            ChangeProperty(name, ref field, value, null, null, null, true);
        }

        protected void SetPropertyStruct<T>(string name, ref T field, T value, Procedure<T> onValueChanged) where T : struct
        {
            ChangeProperty(name, ref field, value, null, onValueChanged, null, true);
        }

        #endregion

        #region Private methods

        private void ChangeProperty<T>(string name, ref T field, T value, Procedure<T> onValueChanging, Procedure<T> onValueChanged, Procedure<T, T> onValueChanges, bool updateValueOnlyIfDifferent)
        {
            if (updateValueOnlyIfDifferent && EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            T oldValue = field;

            if (onValueChanging != null)
            {
                onValueChanging(oldValue);
            }

            field = value;

            if (onValueChanged != null)
            {
                onValueChanged(value);
            }

            if (onValueChanges != null)
            {
                onValueChanges(oldValue, value);
            }

            OnPropertyChanged(name);
        }

        /// <summary>
        /// Accepts a member access, possibly wrapped in a conversion (a value-type property seen as
        /// object); anything else is refused.
        /// </summary>
        private static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            Expression body = property.Body;
            UnaryExpression unary = body as UnaryExpression;
            if (unary != null && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                body = unary.Operand;
            }

            MemberExpression member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must name a property, as in () => Property.", "property");
            }

            return member.Member.Name;
        }

        #endregion
    }
}
