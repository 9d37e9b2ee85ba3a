/// <summary>
/// Plain data row; every amount and rate here is a whole int with no fractional part.
/// </summary>
public class tdic_withdrawal
{
    public int id;
    public int initial_num; // 初始金额
    public int min_num; // 提现起步金额
    public int max_num; // 单笔提现上限
    public int ratio_num; // 话费兑换比例
    public int tax_bum; // 发票税点
    public int changer_num; // 流水比
}
