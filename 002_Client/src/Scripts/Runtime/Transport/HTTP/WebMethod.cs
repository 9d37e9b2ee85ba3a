namespace ElsaFen.Transport
{
    /// <summary>
    /// HTTP 请求方法
    /// </summary>
    public enum WebMethod
    {
        GET,
        POST,
        PUT,
        DELETE,
    }
}
