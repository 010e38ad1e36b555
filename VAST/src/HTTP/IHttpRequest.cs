/*
 * Abstracts an incoming HTTP request: body stream, length, method, remote endpoint, URL and header
 * lookup by name.
 */
using System;
using System.IO;
using System.Net;

namespace VAST.HTTP;

public interface IHttpRequest
{
	Stream Body { get; }

	long ContentLength { get; }

	string HttpMethod { get; }

	IPEndPoint RemoteEndPoint { get; }

	Uri Url { get; }

	string GetHeader(string headerName);
}
