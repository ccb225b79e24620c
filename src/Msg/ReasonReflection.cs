/*
 * Decodes the embedded descriptor bytes once, on first access, and publishes the resulting file
 * descriptor, which binds only the ReasonCode enum.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Msg {
  /// <summary>Holder for reflection information generated from reason.proto</summary>
  public static class ReasonReflection {

    #region Descriptor
    /// <summary>File descriptor for reason.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this forces the static constructor to finish first, so BagReflection's dependency
      // list receives a complete descriptor.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static ReasonReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgxyZWFzb24ucHJvdG8SA21zZyqUAwoKUmVhc29uQ29kZRINCglSQ1Vua25v",
            "d24QABILCgdSQ0FkbWluEAESDAoIUkNTeXN0ZW0QAhIJCgVSQ0lhcBADEg8K",
            "C1JDQ2hlc3RUb3VyEAQSEAoMUkNDaGVzdFF1ZXN0EAUSEAoMUkNDaGVzdERh",
            "aWx5EAYSEAoMUkNDaGVzdFNwZWVkEAcSEQoNUkNNYWxsQnV5Q29pbhAIEhEK",
            "DVJDTWFsbEJ1eUNsdWIQCRIRCg1SQ01hbGxCdXlCYWxsEAoSEgoOUkNNYWxs",
            "QnV5Q2hlc3QQCxISCg5SQ0ludml0ZVNpbmdsZRAMEhEKDVJDSW52aXRlTXVs",
            "dHkQDRIQCgxSQ0ZyaWVuZFNlbmQQDhIQCgxSQ1ZpcFVwZ3JhZGUQDxITCg9S",
            "Q0ZhY2Vib29rTG9naW4QEBIRCg1SQ1Jld2FyZFZpZGVvEBESDgoKUkNUb3Vy",
            "Q29zdBASEg0KCVJDVG91cldpbhATEhEKDVJDVXBncmFkZUNsdWIQFBILCgdS",
            "Q0d1aWRlEBUSCwoHUkNCb251cxAWYgZwcm90bzM="));
      // No dependency descriptors are passed, so the bytes must record no imports. The null
      // message list fits a file that declares only the ReasonCode enum and no messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Msg.ReasonCode), }, null));
    }
    #endregion

  }
}

#endregion Designer generated code
