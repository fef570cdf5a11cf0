namespace CollectorPro.Code
{
    /// <summary>
    /// 播放计时器，主窗口只创建它
    /// </summary>
    public class TimerKeyer
    {
    }
}
