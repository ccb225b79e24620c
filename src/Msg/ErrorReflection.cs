/*
 * Holds the protobuf file descriptor for the error definitions, built once in the static
 * constructor from base64-encoded descriptor bytes. It registers one enum type, ErrorCode, and one
 * message type, ErrorMsg, which has a single Code property. It declares no dependencies.
 * AdReflection lists this Descriptor among its dependencies, so initializing the ad descriptors
 * initializes this class first.
 */
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Msg {

  /// <summary>Holder for reflection information generated from Error.proto</summary>
  public static class ErrorReflection {
    #region Descriptor
    /// <summary>File descriptor for Error.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Filled by the static constructor, which the runtime runs before this getter is first used.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static ErrorReflection() {
      // Decoded once into the serialized descriptor. The type-info arguments below must name the
      // same enum and message, in the same order, as this data.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgtlcnJvci5wcm90bxIDbXNnIigKCEVycm9yTXNnEhwKBGNvZGUYASABKA4y",
            "Di5tc2cuRXJyb3JDb2RlKpEOCglFcnJvckNvZGUSDwoLRVJSX1NVQ0NFRUQQ",
            "ABITCg9FUlJfUkVTVUxUX1BBU1MQARIMCghFUlJfRkFJTBACEg4KCkVSUl9O",
            "T19DRkcQAxIPCgtFUlJfTk9fVVNFUhAEEg8KC0VSUl9OT19ST09NEAUSEAoM",
            "RVJSX05PX01PTkVZEAYSDwoLRVJSX05PX0NPSU4QBxIOCgpFUlJfTk9fR0VN",
            "EAgSDwoLRVJSX05PX0lURU0QCRIQCgxFUlJfTk9fQ0hFU1QQChIRCg1FUlJf",
            "TE9XX0xFVkVMEAsSFQoRRVJSX05PX01BUF9BQ0NFU1MQDBISCg5FUlJfQkFE",
            "X1BBUkFNUxANEhIKDkVSUl9CQURfSElUVEVSEA4SGwoXRVJSX1NFUlZFUl9N",
            "QUlOVEFJTkFOQ0UQDxIUChBFUlJfTk9fRklORF9CQUxMEBUSFAoQRVJSX05P",
            "X0ZJTkRfQ0xVQhAWEhQKEEVSUl9MT0dJTl9SRVBFQVQQHhIUChBFUlJfTE9H",
            "SU5fRk9SQklEEB8SGAoURVJSX0xPR0lOX0JBRF9TRUNSRVQQIBIVChFFUlJf",
            "TUFUQ0hfV0FJVElORxAoEhYKEkVSUl9NQVRDSF9PVkVSVElNRRApEhcKE0VS",
            "Ul9NQVRDSF9CQURfU1RBVEUQKhIUChBFUlJfTUFUQ0hfVU5MT0NLECsSGAoU",
            "RVJSX01BVENIX0lOVklUQVRJTkcQLBIgChxFUlJfRklHSFRfT1ZFUl9SRUNP",
            "Tk5FQ1RfTlVNEC0SFAoQRVJSX0ZJR0hUX0ZJTklTSBAuEhgKFEVSUl9GSUdI",
            "VF9CQURfSElUVEVSEC8SFwoTRVJSX0ZJR0hUX0JBRF9TVEFURRAwEhUKEUVS",
            "Ul9GSUdIVF9OT19VU0VSEDESHQoZRVJSX0ZJR0hUX0VWRU5UX0RVUExJQ0FU",
            "RRAyEh4KGkVSUl9GSUdIVF9FVkVOVF9CQURfUFJFVklEEDMSGwoXRVJSX0NI",
            "QU5HRV9CQUxMX05PX1JPT00QNxIbChdFUlJfQ0hBTkdFX0JBTExfTk9fQkFM",
            "TBA4EhwKGEVSUl9DSEFOR0VfQkFMTF9GSUdIVElORxA5EhoKFkVSUl9SRVNU",
            "QVJUX0JBRF9UT1VSSUQQPBIUChBFUlJfUkVTVEFSVF9TRUxGED0SFAoQRVJS",
            "X1JFU1RBUlRfT1BQTxA+EhYKEkVSUl9DTFVCX01BWF9MRVZFTBBGEhMKD0VS",
            "Ul9OT19GUkFHTUVOVBBHEhwKGEVSUl9OT19ORUVEX1VOTE9DS19DSEVTVBBI",
            "EhkKFUVSUl9VTkxPQ0tfQ0hFU1RfT1ZFUhBJEhkKFUVSUl9PUEVOX0NIRVNU",
            "X1VOTE9DSxBKEhsKF0VSUl9PUEVOX0NIRVNUX0JBRF9USU1FEEsSGwoXRVJS",
            "X09QRU5fQ0hFU1RfVU5GSU5JU0gQTBIbChdFUlJfTk9fTkVFRF9GUkVTSF9D",
            "SEVTVBBNEhsKF0VSUl9OT19ORUVEX0ZSRVNIX0dPT0RTEE4SEAoMRVJSX05P",
            "X0dPT0RTEE8SFgoSRVJSX0dPT0RTX09WRVJfQlVZEFASFQoRRVJSX1NIT1Bf",
            "Tk9fQ0hFU1QQURIVChFFUlJfVkVSSUZZX0ZBSUxFRBBlEhcKE0VSUl9EVVBM",
            "SUNBVEVfT1JERVIQZhIbChdFUlJfU0VSVkVSX0lOVEVSTkFMX0VSUhBnEhUK",
            "EUVSUl9BVkFUQVJfVU5MT0NLEG4SFQoRRVJSX05PX1ZJUF9SRVdBUkQQbxIX",
            "ChNFUlJfVklERU9fTk9UX0ZJR0hUEHASFQoRRVJSX1ZJREVPX0hBU19WSVAQ",
            "cRIPCgtFUlJfTk9fUkFOSxB4EhoKFkVSUl9HVUlERV9CQURfUFJPR1JFU1MQ",
            "eRIaChVFUlJfTk9fVVNFQUJMRV9TRVJWRVIQgwESEgoNRVJSX0hBU19HVUlM",
            "RBCWARIRCgxFUlJfTk9fR1VJTEQQlwESFQoQRVJSX05PVF9JTl9HVUlMRBCY",
            "ARITCg5FUlJfR1VJTERfRlVMTBCZARIeChlFUlJfRlJJRU5EX0ZJR0hUX0ZJ",
            "R0hUSU5HEMgBEiMKHkVSUl9GUklFTkRfRklHSFRfSU5WSVRBVElPTklORxDJ",
            "ARIdChhFUlJfRlJJRU5EX0ZJR0hUX0lOVkFMSUQQygESHQoYRVJSX0ZSSUVO",
            "RF9GSUdIVF9PRkZMSU5FEMsBEh4KGUVSUl9CT05VU19TSUdOVVBfTk9UX05F",
            "RUQQrAISHgoZRVJSX0JPTlVTX1NJR05VUF9OT19NT05FWRCtAhIcChdFUlJf",
            "Qk9OVVNfU0lHTlVQX1VOTE9DSxCuAhIXChJFUlJfQk9OVVNfTk9UX09QRU4Q",
            "rwISFwoSRVJSX0JPTlVTX05PX0FXQVJEELACYgZwcm90bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Msg.ErrorCode), }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Msg.ErrorMsg), global::Msg.ErrorMsg.Parser, new[]{ "Code" }, null, null, null)
          }));
    }
    #endregion
  }

}

#endregion Designer generated code
