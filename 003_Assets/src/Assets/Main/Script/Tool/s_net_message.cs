//网络消息: NetManager 收包后投递, Message.OnNetMessage 按 opcode 分发给 register_net_handle 的函数
//opcode 为 opclient_t 的值; buffer 为包体 (已解压, 空包为长度 0 的数组)
public class s_net_message
{
    public int opcode;
    public byte[] buffer;

    public s_net_message()
    {
    }

    public s_net_message(int opcode, byte[] buffer)
    {
        this.opcode = opcode;
        this.buffer = buffer ?? new byte[0];
    }
}
