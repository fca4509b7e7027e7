// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.PlaySpeed, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media
{
    public enum PlaySpeed
    {
        Speed1X = 1,
        Speed2X = 2,
        Speed4X = 4,
        Speed6X = 6,
        Speed8X = 8,
        Speed10X = 10,
        SpeedHalfX = 12,
        SpeedThirdX = 13,
        SpeedQuarterX = 14,
        SpeedOneEigthX = 18,
        Speed20X = 20,
        Speed40X = 40,
        Speed100X = 100,
    }
}
