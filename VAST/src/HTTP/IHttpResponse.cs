/*
 * Abstracts an outgoing HTTP response: settable status, length, content type, keep-alive and
 * redirect, extra headers, and a body stream.
 */
using System.IO;

namespace VAST.HTTP;

public interface IHttpResponse
{
	Stream Body { get; }

	long ContentLength { get; set; }

	string ContentType { get; set; }

	bool KeepAlive { get; set; }

	string RedirectLocation { get; set; }

	int StatusCode { get; set; }

	void AddHeader(string name, string value);
}
