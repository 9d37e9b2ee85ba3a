/*
 * Declares the quality (color) values used by configuration and protocol data, serialized by
 * protobuf under fixed names.
 */
namespace landaren
{
    //品质 (color)
    [ProtoBuf.ProtoContract(Name = @"quality_type")]
    public enum quality_type
    {
        [ProtoBuf.ProtoEnum(Name = @"QUALITY_1")]
        QUALITY_1 = 1,
        [ProtoBuf.ProtoEnum(Name = @"QUALITY_2")]
        QUALITY_2 = 2,
    }
}
