using System;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// Pair of an identifier and a value
    /// </summary>
    /// <typeparam name="T">Type of the value</typeparam>
    public class IdValue<T>
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public IdValue()
        {
        }

        /// <summary>
        /// Constructor with identifier and value
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <param name="value">Value</param>
        public IdValue(string id, T value)
        {
            // Both values are stored as given; null is accepted.
            Id = id;
            Value = value;
        }
    }
}
