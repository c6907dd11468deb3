using System;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
	/// <summary>
	/// Exception class to handle un-solicited replies 
	/// from controller
	/// </summary>
	public class UnSolicitedResponseException : Exception
	{
		/// <summary>
		/// Standard exception constructors, so callers can raise this with no message, a message,
		/// or a message plus the underlying cause.
		/// </summary>
		public UnSolicitedResponseException()
			: base()  {}

		public UnSolicitedResponseException(string message)
			: base(message) { }

		public UnSolicitedResponseException(string message, Exception inner)
			: base(message, inner) { }
	}

	/// <summary>
	/// Throws when a hash function fails to create proper hashcode
	/// </summary>
	public class CannotGenerateHashCodeException : Exception
	{
		/// <summary>
		/// Same three standard constructors; the inner-exception form keeps the original hashing
		/// failure available to whoever catches this.
		/// </summary>
		public CannotGenerateHashCodeException() : base()
		{
		}

		public CannotGenerateHashCodeException(string message)
			: base(message)
		{
		}

		public CannotGenerateHashCodeException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
