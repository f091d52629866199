public class PointGame24
{
    /// <summary>
    /// 关卡的状态
    /// </summary>
    public enum GateMsg
    {
        Lock,
        UnLockAndUnPass,
        Pass,
    }
}
