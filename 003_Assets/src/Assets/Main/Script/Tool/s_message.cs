//本地消息: Message.add_message 投递, Message.OnMessage 按 name 分发给 register_handle 的函数
public class s_message
{
    public string name;
    public object[] m_object;

    public s_message()
    {
    }

    public s_message(string name, params object[] m_object)
    {
        this.name = name;
        this.m_object = m_object;
    }
}
