namespace SHOOTER
{
    /// <summary>
    /// 组队界面的页: 队伍内, 选择组队方式, 队伍列表.
    /// </summary>
    public enum TeamPanelType
    {
        main_panel = 0,
        Team_type_panel = 1,
        TeamList_panel = 2,
    }
}
