public enum EventType
{
    OpenPointUICanvas,
    OpenPointGameCanvas,
    ChangeGateItemColor,
    GoToNextGuid,
    OpenPHBCanvas,
    SetPHBCanvas,
    OpenTipCanvas,
}
