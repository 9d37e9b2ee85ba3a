namespace SHOOTER
{
    /// <summary>
    /// 兑换方式, 值是 t_withdrawal 的 id: amcp 提现为 amc, amcp 兑换钻石.
    /// </summary>
    public enum ExchangeType
    {
        amcp_amc = 1,
        amcp_diamonds = 2,
    }
}
