/*
 * Internal enumeration of request kinds: initial, index, encryption key and segment.
 */
namespace VAST.HTTP;

internal enum RequestType
{
	RequestTypeInitial,
	RequestTypeIndex,
	RequestTypeEncryptionKey,
	RequestTypeSegment
}
