#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TaggingSessionService {

#region Messages
/// <summary>
/// Notifies that a new event has been filtered for a Tagging Session.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public sealed partial class rpcEventFilterAddedNotification : pb::IMessage<rpcEventFilterAddedNotification>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<rpcEventFilterAddedNotification> _parser = new pb::MessageParser<rpcEventFilterAddedNotification>(() => new rpcEventFilterAddedNotification());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<rpcEventFilterAddedNotification> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 65 is this message's position among the top-level messages of the .proto file.
    // Reordering messages in the .proto shifts it, so regenerate this file rather than edit the
    // index.
    get { return global::TaggingSessionService.TaggingSessionServiceReflection.Descriptor.MessageTypes[65]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public rpcEventFilterAddedNotification() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public rpcEventFilterAddedNotification(rpcEventFilterAddedNotification other) : this() {
    // Deep copy: the nested filter is cloned, so changing the copy's filter never touches the
    // original. Unknown fields are cloned too, so they survive the copy.
    filter_ = other.filter_ != null ? other.filter_.Clone() : null;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public rpcEventFilterAddedNotification Clone() {
    return new rpcEventFilterAddedNotification(this);
  }

  /// <summary>Field number for the "filter" field.</summary>
  public const int FilterFieldNumber = 1;
  private rpcFilter filter_;
  /// <summary>
  /// The new filter.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public rpcFilter Filter {
    get { return filter_; }
    set {
      filter_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as rpcEventFilterAddedNotification);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(rpcEventFilterAddedNotification other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Filters are compared by value through rpcFilter.Equals. Unknown fields also count, so two
    // messages with equal filters but different unrecognized fields are unequal.
    if (!object.Equals(Filter, other.Filter)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>Constructor for a new rpcEventFilterAddedNotification with field initialization.</summary>
  public rpcEventFilterAddedNotification(rpcFilter filter) {
    // Stores the passed reference without cloning, so later changes to that filter object show
    // through this message.
    Filter = filter;
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // An absent filter adds nothing to the hash, so a message with no filter and no unknown fields
    // hashes to 1.
    if (filter_ != null) hash ^= Filter.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (filter_ != null) {
      // Tag 10 is (field number 1 << 3) | wire type 2 (length-delimited), i.e. 8 + 2.
      output.WriteRawTag(10);
      output.WriteMessage(Filter);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (filter_ != null) {
      // The leading 1 is the tag byte: 10 fits in a single varint byte. ComputeMessageSize adds
      // the length prefix and the payload.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Filter);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(rpcEventFilterAddedNotification other) {
    if (other == null) {
      return;
    }
    if (other.filter_ != null) {
      // Merging combines into the existing filter field by field rather than replacing it. A
      // missing local filter is created first.
      if (filter_ == null) {
        Filter = new rpcFilter();
      }
      Filter.MergeFrom(other.Filter);
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Unrecognized fields are kept so that serializing the message again preserves them.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // If field 1 appears more than once, each occurrence merges into the same filter
          // instance.
          if (filter_ == null) {
            Filter = new rpcFilter();
          }
          input.ReadMessage(Filter);
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
