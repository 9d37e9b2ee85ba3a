/*
 * Holds a value and passes the new value to every registered callback on each set, including sets
 * made through the value property.
 */
using System;

namespace ElsaFen
{
    public class Varable<T>
    {
        private T _value;
        private Action<T> _action;
        public T value
        {
            get => GetValue();
            set => SetValue(value);
        }
        public T GetValue() => _value;
        public void SetValue(T value)
        {
            _value = value;
            // Callbacks fire even when the new value equals the old one.
            _action?.Invoke(_value);
        }
        public void Register(Action<T> changed)
        {
            _action += changed;
        }
        public void Unregister(Action<T> changed)
        {
            _action -= changed;
        }
    }
}
