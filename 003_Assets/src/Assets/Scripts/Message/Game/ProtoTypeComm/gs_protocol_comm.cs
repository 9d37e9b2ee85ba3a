/*
 * Defines the protobuf-net message contracts for team invitations, team chat, team lists, matching
 * and multi-battle setup. Each class maps its properties to numbered protobuf fields through
 * ProtoMember attributes. Single values sit in private backing fields with plain get/set
 * accessors. Repeated values are read-only lists created at construction. Some messages nest
 * others: msg_team_player, msg_team_info, msg_battle_player_info, and push_battle_team inside
 * push_team_rc_multi_battle. The classes share no state and need no call order, apart from
 * protobuf-net building each one through its public parameterless constructor and keeping unknown
 * fields in a per-instance extension object.
 */
namespace protocol.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"cmsg_team_invert")]
  public partial class cmsg_team_invert : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net calls this parameterless constructor to create the instance before reading
    /// fields from the stream, so every field starts at its CLR default (0 for numbers, null for
    /// references) until the stream supplies it.
    /// </summary>
    public cmsg_team_invert() {}
    
    /// <summary>
    /// Wire field 1, encoded as a plain varint. Because IsRequired is true, protobuf-net writes it
    /// even when it is 0, which costs one tag byte plus one value byte.
    /// </summary>
    private ulong _target_guid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong target_guid
    {
      get { return _target_guid; }
      set { _target_guid = value; }
    }
    /// <summary>
    /// Holds fields read from the stream whose numbers this class does not declare. It stays null
    /// until the serializer asks for it with createIfMissing set.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Passing the field by ref lets Extensible.GetExtensionObject store a newly created buffer
    /// back into extensionObject. When createIfMissing is false and nothing is stored, it returns
    /// null. Keeping this buffer means unknown fields read in are written out again when the object
    /// is re-serialized.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"push_hall_team_invert")]
  public partial class push_hall_team_invert : global::ProtoBuf.IExtensible
  {
    public push_hall_team_invert() {}
    
    /// <summary>
    /// The two guids are told apart only by their field numbers, 1 and 2. Renumbering or swapping
    /// them breaks compatibility with any peer built from the old numbering, even when the C# names
    /// stay the same.
    /// </summary>
    private ulong _player_guid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong player_guid
    {
      get { return _player_guid; }
      set { _player_guid = value; }
    }
    private ulong _target_guid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong target_guid
    {
      get { return _target_guid; }
      set { _target_guid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"push_team_hall_invert")]
  public partial class push_team_hall_invert : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The attribute on this class is spelled ProtoContractAttribute, which is the full name of the
    /// same ProtoContract attribute used on the other classes, so the contract behaves the same.
    /// </summary>
    public push_team_hall_invert() {}
    
    private ulong _target_guid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong target_guid
    {
      get { return _target_guid; }
      set { _target_guid = value; }
    }
    /// <summary>
    /// DataFormat.Default on a class-typed member makes protobuf-net write msg_team_player as a
    /// length-delimited nested message under field 2. The getter returns the stored reference
    /// itself, so changes made through it change this message.
    /// </summary>
    private msg_team_player _player;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public msg_team_player player
    {
      get { return _player; }
      set { _player = value; }
    }
    /// <summary>
    /// TwosComplement on an int does not zigzag-encode. A negative team_type such as -1 is
    /// sign-extended to a 10-byte varint, while 1 takes a single byte.
    /// </summary>
    private int _team_type;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"team_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int team_type
    {
      get { return _team_type; }
      set { _team_type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"push_team_hall_invert_from")]
  public partial class push_team_hall_invert_from : global::ProtoBuf.IExtensible
  {
    public push_team_hall_invert_from() {}
    
    /// <summary>
    /// The same two-guid layout as push_hall_team_invert: player_guid is field 1 and target_guid is
    /// field 2, each a required varint.
    /// </summary>
    private ulong _player_guid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong player_guid
    {
      get { return _player_guid; }
      set { _player_guid = value; }
    }
    private ulong _target_guid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong target_guid
    {
      get { return _target_guid; }
      set { _target_guid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"smsg_team_invert")]
  public partial class smsg_team_invert : global::ProtoBuf.IExtensible
  {
    public smsg_team_invert() {}
    
    /// <summary>
    /// Field numbers are scoped to each message. Here msg_team_player sits at field 1, while
    /// push_team_hall_invert carries it at field 2, and each message must be read with its own
    /// contract.
    /// </summary>
    private msg_team_player _player;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public msg_team_player player
    {
      get { return _player; }
      set { _player = value; }
    }
    private int _team_type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"team_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int team_type
    {
      get { return _team_type; }
      set { _team_type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"smsg_team_invert_from")]
  public partial class smsg_team_invert_from : global::ProtoBuf.IExtensible
  {
    public smsg_team_invert_from() {}
    
    /// <summary>
    /// The only field in this message. Its number and encoding match target_guid in
    /// cmsg_team_invert, so the same value can be copied between the two without conversion.
    /// </summary>
    private ulong _target_guid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong target_guid
    {
      get { return _target_guid; }
      set { _target_guid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"cmsg_team_chat")]
  public partial class cmsg_team_chat : global::ProtoBuf.IExtensible
  {
    public cmsg_team_chat() {}
    
    /// <summary>
    /// Strings are written as UTF-8 with a length prefix. For example, "hi" becomes one tag byte, a
    /// length byte of 2 and two data bytes.
    /// </summary>
    private string _text;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"push_hall_team_chat")]
  public partial class push_hall_team_chat : global::ProtoBuf.IExtensible
  {
    public push_hall_team_chat() {}
    
    /// <summary>
    /// A required player_guid at field 1 followed by a required text at field 2. smsg_team_chat
    /// uses the same numbering, so the bytes of one can be read by the other's contract.
    /// </summary>
    private ulong _player_guid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong player_guid
    {
      get { return _player_guid; }
      set { _player_guid = value; }
    }
    private string _text;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"push_team_hall_chat")]
  public partial class push_team_hall_chat : global::ProtoBuf.IExtensible
  {
    public push_team_hall_chat() {}
    
    /// <summary>
    /// The list is readonly and has no setter, so protobuf-net appends decoded elements to this
    /// existing instance. The field is neither packed nor required. Three guids produce three
    /// separate tag-and-varint pairs, and an empty list writes nothing, which reads back as an
    /// empty list rather than null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ulong> _guids = new global::System.Collections.Generic.List<ulong>();
    [global::ProtoBuf.ProtoMember(1, Name=@"guids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<ulong> guids
    {
      get { return _guids; }
    }
  
    /// <summary>
    /// Because field 1 is taken by the repeated guids, player_guid moves to field 2 and text to
    /// field 3 in this message, unlike the other chat messages.
    /// </summary>
    private ulong _player_guid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong player_guid
    {
      get { return _player_guid; }
      set { _player_guid = value; }
    }
    private string _text;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"smsg_team_chat")]
  public partial class smsg_team_chat : global::ProtoBuf.IExtensible
  {
    public smsg_team_chat() {}
    
    /// <summary>
    /// The same two fields, with the same numbers and encodings, as push_hall_team_chat.
    /// </summary>
    private ulong _player_guid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong player_guid
    {
      get { return _player_guid; }
      set { _player_guid = value; }
    }
    private string _text;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"push_hall_team_multi_battle")]
  public partial class push_hall_team_multi_battle : global::ProtoBuf.IExtensible
  {
    public push_hall_team_multi_battle() {}
    
    /// <summary>
    /// The only field in this message, written as a required varint even when the guid is 0.
    /// </summary>
    private ulong _player_guid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong player_guid
    {
      get { return _player_guid; }
      set { _player_guid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"push_team_hall_multi_battle")]
  public partial class push_team_hall_multi_battle : global::ProtoBuf.IExtensible
  {
    public push_team_hall_multi_battle() {}
    
    /// <summary>
    /// As in push_team_hall_chat, guids is an unpacked repeated field that the serializer fills by
    /// appending, and it may legitimately be empty.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ulong> _guids = new global::System.Collections.Generic.List<ulong>();
    [global::ProtoBuf.ProtoMember(1, Name=@"guids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<ulong> guids
    {
      get { return _guids; }
    }
  
    /// <summary>
    /// Required string field 2. The address text is written exactly as set, with no parsing or
    /// validation in this class.
    /// </summary>
    private string _udp_ip;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"udp_ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string udp_ip
    {
      get { return _udp_ip; }
      set { _udp_ip = value; }
    }
    /// <summary>
    /// Port numbers are small positive ints, so their varints stay short. For example, 7000 needs
    /// 13 bits and encodes in two bytes.
    /// </summary>
    private int _udp_port;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"udp_port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int udp_port
    {
      get { return _udp_port; }
      set { _udp_port = value; }
    }
    private string _tcp_ip;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"tcp_ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string tcp_ip
    {
      get { return _tcp_ip; }
      set { _tcp_ip = value; }
    }
    private int _tcp_port;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"tcp_port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int tcp_port
    {
      get { return _tcp_port; }
      set { _tcp_port = value; }
    }
    /// <summary>
    /// A repeated string field. Each entry is written as its own tag plus a length-prefixed UTF-8
    /// value, in list order, and the serializer appends entries to this existing list when reading.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _code = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(6, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> code
    {
      get { return _code; }
    }
  
    /// <summary>
    /// A required int at field 7, the last field number in this message. Nothing in the class
    /// relates its value to the length of guids or code.
    /// </summary>
    private int _num;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int num
    {
      get { return _num; }
      set { _num = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"msg_team_info")]
  public partial class msg_team_info : global::ProtoBuf.IExtensible
  {
    public msg_team_info() {}
    
    /// <summary>
    /// msg_team_info is the element type of the team_list fields in smsg_team_list and
    /// push_team_hall_list, where each element travels as a separate length-delimited nested
    /// message.
    /// </summary>
    private int _team_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"team_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int team_id
    {
      get { return _team_id; }
      set { _team_id = value; }
    }
    /// <summary>
    /// A nested msg_team_player message at field 2. The getter returns the stored reference itself.
    /// </summary>
    private msg_team_player _leader;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"leader", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public msg_team_player leader
    {
      get { return _leader; }
      set { _leader = value; }
    }
    private int _player_num;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"player_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int player_num
    {
      get { return _player_num; }
      set { _player_num = value; }
    }
    /// <summary>
    /// A required int with no range check here. As with other TwosComplement ints, negative values
    /// cost ten bytes on the wire.
    /// </summary>
    private int _status;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status
    {
      get { return _status; }
      set { _status = value; }
    }
    private int _team_type;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"team_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int team_type
    {
      get { return _team_type; }
      set { _team_type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"cmsg_team_list")]
  public partial class cmsg_team_list : global::ProtoBuf.IExtensible
  {
    public cmsg_team_list() {}
    
    /// <summary>
    /// count and index are required ints at fields 1 and 2. The reply and push list messages reuse
    /// the same numbers for the same names.
    /// </summary>
    private int _count;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    private int _index;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int index
    {
      get { return _index; }
      set { _index = value; }
    }
    /// <summary>
    /// Unlike the required team_type members elsewhere, this one is optional with DefaultValue(0).
    /// protobuf-net skips writing it when it equals 0 and leaves it at 0 when it is absent, so a
    /// reader cannot tell an explicit 0 from a missing field. Setting 2 writes one tag byte plus
    /// one value byte.
    /// </summary>
    private int _team_type;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"team_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0)]
    public int team_type
    {
      get { return _team_type; }
      set { _team_type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"smsg_team_list")]
  public partial class smsg_team_list : global::ProtoBuf.IExtensible
  {
    public smsg_team_list() {}
    
    /// <summary>
    /// Declared first but numbered 4: a member's identity on the wire comes from its ProtoMember
    /// number, not from where it is declared. The serializer fills it by appending each decoded
    /// msg_team_info to this readonly list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg_team_info> _team_list = new global::System.Collections.Generic.List<msg_team_info>();
    [global::ProtoBuf.ProtoMember(4, Name=@"team_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg_team_info> team_list
    {
      get { return _team_list; }
    }
  
    private int _count;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    private int _index;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int index
    {
      get { return _index; }
      set { _index = value; }
    }
    /// <summary>
    /// A required int at field 3, independent of team_list. The class does not check that all,
    /// count or index agree with the list length.
    /// </summary>
    private int _all;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"all", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int all
    {
      get { return _all; }
      set { _all = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"push_hall_team_list")]
  public partial class push_hall_team_list : global::ProtoBuf.IExtensible
  {
    public push_hall_team_list() {}
    
    private int _count;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    private int _index;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int index
    {
      get { return _index; }
      set { _index = value; }
    }
    /// <summary>
    /// Matches cmsg_team_list's count and index at fields 1 and 2, then adds a required player_guid
    /// at 3 and a required team_type at 4. Here team_type is written even when it is 0.
    /// </summary>
    private ulong _player_guid;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong player_guid
    {
      get { return _player_guid; }
      set { _player_guid = value; }
    }
    private int _team_type;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"team_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int team_type
    {
      get { return _team_type; }
      set { _team_type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"push_team_hall_list")]
  public partial class push_team_hall_list : global::ProtoBuf.IExtensible
  {
    public push_team_hall_list() {}
    
    /// <summary>
    /// The repeated team list moves to field 5 here because fields 1 to 4 hold count, index, all
    /// and player_guid. Apart from that, it is read and written like team_list in smsg_team_list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg_team_info> _team_list = new global::System.Collections.Generic.List<msg_team_info>();
    [global::ProtoBuf.ProtoMember(5, Name=@"team_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg_team_info> team_list
    {
      get { return _team_list; }
    }
  
    private int _count;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    private int _index;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int index
    {
      get { return _index; }
      set { _index = value; }
    }
    private int _all;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"all", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int all
    {
      get { return _all; }
      set { _all = value; }
    }
    /// <summary>
    /// A required ulong varint at field 4, written even when it is 0.
    /// </summary>
    private ulong _player_guid;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong player_guid
    {
      get { return _player_guid; }
      set { _player_guid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"cmsg_hall_match_team")]
  public partial class cmsg_hall_match_team : global::ProtoBuf.IExtensible
  {
    public cmsg_hall_match_team() {}
    
    private int _team_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"team_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int team_id
    {
      get { return _team_id; }
      set { _team_id = value; }
    }
    /// <summary>
    /// A required int. This class attaches no meaning to its values, so any int round-trips,
    /// including negatives at ten bytes each.
    /// </summary>
    private int _op;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"op", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int op
    {
      get { return _op; }
      set { _op = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"push_hall_team_match")]
  public partial class push_hall_team_match : global::ProtoBuf.IExtensible
  {
    public push_hall_team_match() {}
    
    private int _team_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"team_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int team_id
    {
      get { return _team_id; }
      set { _team_id = value; }
    }
    /// <summary>
    /// Adds a required player_guid at field 2 between the team_id and op fields that
    /// cmsg_hall_match_team carries at 1 and 2, so op moves to field 3.
    /// </summary>
    private ulong _player_guid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong player_guid
    {
      get { return _player_guid; }
      set { _player_guid = value; }
    }
    private int _op;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"op", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int op
    {
      get { return _op; }
      set { _op = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"push_team_hall_match")]
  public partial class push_team_hall_match : global::ProtoBuf.IExtensible
  {
    public push_team_hall_match() {}
    
    /// <summary>
    /// A required ulong at field 1. Like the other ulong members, it is a plain varint, so large
    /// values take up to ten bytes.
    /// </summary>
    private ulong _begin;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"begin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong begin
    {
      get { return _begin; }
      set { _begin = value; }
    }
    /// <summary>
    /// An unpacked repeated guid field, filled by appending and empty when nothing is sent. It sits
    /// between the required begin and op fields.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ulong> _guids = new global::System.Collections.Generic.List<ulong>();
    [global::ProtoBuf.ProtoMember(2, Name=@"guids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<ulong> guids
    {
      get { return _guids; }
    }
  
    private int _op;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"op", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int op
    {
      get { return _op; }
      set { _op = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"smsg_hall_match_team")]
  public partial class smsg_hall_match_team : global::ProtoBuf.IExtensible
  {
    public smsg_hall_match_team() {}
    
    /// <summary>
    /// begin and op use the same types as in push_team_hall_match, but op is numbered 2 here
    /// instead of 3, so the two messages are not byte-compatible.
    /// </summary>
    private ulong _begin;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"begin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong begin
    {
      get { return _begin; }
      set { _begin = value; }
    }
    private int _op;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"op", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int op
    {
      get { return _op; }
      set { _op = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"push_battle_team")]
  public partial class push_battle_team : global::ProtoBuf.IExtensible
  {
    public push_battle_team() {}
    
    private int _team_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"team_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int team_id
    {
      get { return _team_id; }
      set { _team_id = value; }
    }
    /// <summary>
    /// Each msg_battle_player_info is written as a separate length-delimited nested message under
    /// field 2, in list order, and decoded entries are appended to this readonly list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg_battle_player_info> _player = new global::System.Collections.Generic.List<msg_battle_player_info>();
    [global::ProtoBuf.ProtoMember(2, Name=@"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg_battle_player_info> player
    {
      get { return _player; }
    }
  
    /// <summary>
    /// An unpacked repeated int field. Nothing in this class ties its length or order to the player
    /// list, so any pairing between the two lists is up to the code that fills them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _player_cost = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"player_cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> player_cost
    {
      get { return _player_cost; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"push_team_rc_multi_battle")]
  public partial class push_team_rc_multi_battle : global::ProtoBuf.IExtensible
  {
    public push_team_rc_multi_battle() {}
    
    /// <summary>
    /// Each push_battle_team in this list is itself a nested message carrying its own team_id,
    /// player list and player_cost list. One push_team_rc_multi_battle therefore holds two levels
    /// of nested lists, all filled by appending during deserialization.
    /// </summary>
    private readonly global::System.Collections.Generic.List<push_battle_team> _teams = new global::System.Collections.Generic.List<push_battle_team>();
    [global::ProtoBuf.ProtoMember(1, Name=@"teams", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<push_battle_team> teams
    {
      get { return _teams; }
    }
  
    /// <summary>
    /// A required int at field 2, written after the repeated teams field and sent even when it is
    /// 0.
    /// </summary>
    private int _team_type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"team_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int team_type
    {
      get { return _team_type; }
      set { _team_type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
