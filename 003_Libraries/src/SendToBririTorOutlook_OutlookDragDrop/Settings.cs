/*
 * Defines plain data types for account usage counts and per-user service settings; only Send6Info
 * carries protobuf contract attributes for serialization.
 */
namespace Elvivio
{
    using ProtoBuf;

    public struct AccountInfo
    {
        public long UsedSend;
        public long MaxSend;
    }

    [ProtoContract]
    public struct Send6Info
    {
        /// <summary>
        /// Each ProtoMember number identifies its field in the serialized form; renumbering or
        /// reusing one breaks reading previously saved data.
        /// </summary>
        [ProtoMemberAttribute(1)]public string Email;
        [ProtoMemberAttribute(2)]public string Password;
        [ProtoMemberAttribute(3)]public string Domain;
        [ProtoMemberAttribute(4)]public string Proxy;
        /// <summary>
        /// Nullable, so an unset port stays distinct from zero.
        /// </summary>
        [ProtoMemberAttribute(5)]public int? ProxyPort;
        [ProtoMemberAttribute(6)]public int AttachSize;
        [ProtoMemberAttribute(7)]public int SendOption;
        [ProtoMemberAttribute(8)]public string ExpirationLimit;
        [ProtoMemberAttribute(9)]public string DownloadsLimit;
        
        [ProtoMemberAttribute(10)]public bool UsePasswordProtection;
        [ProtoMemberAttribute(11)]public bool IsHaveBusinessAcount;
        [ProtoMemberAttribute(12)]public bool AutoUseBririTorForLimitedFiles;
        [ProtoMemberAttribute(13)]public int? MegaBytesLimit;
    }
}
