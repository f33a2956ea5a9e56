// Banner positions, sent to the host as (int).
public enum AVAdPositionConfiguration
{
    eAdConfigTopRight,
    eAdConfigBottomLeft,
    eAdConfigBottomCenter
}
