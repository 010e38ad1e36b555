using System;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// An error in the drawing model.
	/// </summary>
	public class DrawingException : Exception
	{
		public DrawingException(string message) : base(message) { }
		public DrawingException(string message, Exception innerException) : base(message, innerException) { }
	}
}
