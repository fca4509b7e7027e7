namespace Lantedor.Archiver.Common.VideoXmlCaps
{
    /// <summary>
    /// Base operating mode of one stream of a Bosch camera, written as its number in a
    /// <see cref="BaseOpModeTuple"/>. Ordered by <see cref="BoschBaseOpModeTypeComparer"/>.
    /// </summary>
    public enum BoschBaseOpModeType
    {
        ModeCopy,
        ModeCompat,
        ModeSD_Upright,
        ModeSd,
        ModeSD_D1_43,
        ModeSD_DualROI,
        ModeSD_ROI_PTZ,
        Mode720PSKIP3,
        Mode720PSKIP4,
        Mode720P,
        Mode720P60,
        Mode1280x960,
        Mode1440x1080,
        Mode1080PSKIP7,
        Mode1080P,
        ModeHD_5MP,
    }
}
