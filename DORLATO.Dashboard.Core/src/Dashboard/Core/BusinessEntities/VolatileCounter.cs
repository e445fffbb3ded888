/*
 * Wraps one int so that several threads can read and change it. Reads go straight to a volatile
 * field, and every write, including the Value setter, goes through an Interlocked operation on
 * that field.
 */
using System.Threading;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// A simple atomic <see cref="int"/> counter. 
    /// Uses <see cref="Interlocked"/> operations and declares the value as <see langword="volatile"/>.
    /// </summary>
    public class VolatileCounter
    {
        #region Private fields
        /// <summary>
        /// volatile makes each read fetch the current value rather than a cached one. The
        /// Interlocked calls below take the field by ref, and that is what makes each update
        /// atomic.
        /// </summary>
        private volatile int _value;
        #endregion

        #region Public Properties
        /// <summary>Gets or sets the volatile value of the counter.</summary>
        public int Value
        {
            get { return this._value; }
            // The setter discards the previous value that Exchange returns.
            set { this.Exchange(value); }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Modifies the atomic <see cref="Value"/>
        /// 
        /// Based on <see cref="Interlocked.Add(ref int,int)"/>
        /// </summary>
        /// <param name="intValue">The amount to add. Use a negative value for subtraction.</param>
        /// <returns>The atomicly-incremented <see cref="Value"/>.</returns>
        public int Add(int intValue)
        {
            // Returns the value after the addition; for example, 5 plus -2 gives 3. Adding past
            // int.MaxValue wraps to negative numbers instead of throwing.
            return Interlocked.Add(ref this._value, intValue);
        }

        /// <summary>
        /// Increments the atomic <see cref="Value"/>.
        /// 
        /// Based on <see cref="Interlocked.Increment"/>
        /// </summary>
        /// <returns>The atomicly-incremented <see cref="Value"/>.</returns>
        public int Increment()
        {
            // Returns the new value, so two threads incrementing from 0 get 1 and 2, never the
            // same number.
            return Interlocked.Increment(ref this._value);
        }

        /// <summary>
        /// Decrements the atomic <see cref="Value"/>.
        /// 
        /// Based on <see cref="Interlocked.Decrement"/>
        /// </summary>
        /// <returns>The atomicly-decremented <see cref="Value"/>.</returns>
        public int Decrement()
        {
            return Interlocked.Decrement(ref this._value);
        }

        /// <summary>
        /// Modifies the atomic <see cref="Value"/>
        /// 
        /// Based on <see cref="Interlocked.CompareExchange(ref int,int,int)"/>
        /// </summary>
        /// <param name="intValue">The value to write to <see cref="Value"/>.</param>
        /// <param name="comparand">The comparand.</param>
        /// <returns>The previous <see cref="Value"/>.</returns>
        public int CompareExchange(int intValue, int comparand)
        {
            // Writes intValue only when the current value equals comparand, and always returns the
            // value found. With Value 4, CompareExchange(9, 4) stores 9 and returns 4, while
            // CompareExchange(9, 3) changes nothing and returns 4. Callers detect success by
            // comparing the result with comparand.
            return Interlocked.CompareExchange(ref this._value, intValue, comparand);
        }

        /// <summary>
        /// Modifies the atomic <see cref="Value"/>, 
        /// applying the new value immediatly regardless of what it was before.
        /// 
        /// Based on <see cref="Interlocked.Exchange(ref int,int)"/>
        /// </summary>
        /// <param name="intValue">The value to write to <see cref="Value"/>.</param>
        /// <returns>The previous <see cref="Value"/>.</returns>
        public int Exchange(int intValue)
        {
            // Unlike Add and Increment, this returns the value from before the write.
            return Interlocked.Exchange(ref this._value, intValue);
        }
        #endregion
    }
}
