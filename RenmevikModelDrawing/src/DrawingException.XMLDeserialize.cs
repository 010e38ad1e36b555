/*
 * Declares a DrawingException subclass whose constructors forward a message, and optionally an
 * inner exception, to the base.
 */
using System;

namespace Renmevik.Model.Drawing
{
	public class XMLDeserializeException : DrawingException
	{
		public XMLDeserializeException ( string message ) : base ( message ) {}
		public XMLDeserializeException(string message, Exception innerException) : base(message, innerException) { }
	}
}
