/*
 * Pairs a request with its response and receipt time, plus release and asynchronous wait
 * operations.
 */
using System;
using System.Threading.Tasks;

namespace VAST.HTTP;

public interface IHttpRequestContext
{
	DateTime Received { get; }

	IHttpRequest Request { get; set; }

	IHttpResponse Response { get; set; }

	void Release();

	Task WaitAsync();
}
