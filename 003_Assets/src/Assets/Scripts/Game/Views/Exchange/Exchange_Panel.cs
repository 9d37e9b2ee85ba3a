namespace SHOOTER
{
    /// <summary>
    /// 兑换界面的页(以 int 传给 ExchangePanel, 按 ExchangeType 读回): 提现, 充值.
    /// </summary>
    public enum Exchange_Panel
    {
        E_WITHDRAW = ExchangeType.amcp_amc,
        E_RECHARGE = ExchangeType.amcp_diamonds,
    }
}
