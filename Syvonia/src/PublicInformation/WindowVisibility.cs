namespace PublicInformation
{
    /// <summary>
    /// 窗口状态
    /// </summary>
    public enum WindowVisibility
    {
        Visible,
        Hidden
    }
}
