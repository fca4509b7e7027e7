using System;
using Lantedor.Archiver.Common.VideoXmlCaps;

namespace Lantedor.Archiver.Common.VideoXmlCaps
{
    /// <summary>
    /// Extension class to easily compare values of <see cref="BoschBaseOpModeType"/>
    /// </summary>
    public static class BoschBaseOpModeTypeExt
    {

        /// <summary>
        /// Determines whether the value is less than 720p resolution.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>true, if the value is less than 720p resolution</returns>
        public static bool IsLessThan720p(this BoschBaseOpModeType value)
        {
            // The order comes from the comparer's table, not from the enum values. A mode missing
            // from the table compares equal to any other missing mode.
            BoschBaseOpModeTypeComparer comparer = new BoschBaseOpModeTypeComparer();
            return comparer.Compare(value, BoschBaseOpModeType.Mode720PSKIP3) < 0;
        }

        /// <summary>
        /// Determines whether the value is a high frame rate stream.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>true, if the value is a high frame rate</returns>
        public static bool IsHighFrameRate(this BoschBaseOpModeType value)
        {
            // Only the 720p60 mode counts as high frame rate.
            return value == BoschBaseOpModeType.Mode720P60;
        }
    }

    /// <summary>
    /// Tuple of BaseOpMode Bosch cameras.
    /// </summary>
    public class BaseOpModeTuple : IComparable<BaseOpModeTuple>
    {
        /// <summary>
        /// Gets the stream 1.
        /// </summary>
        public BoschBaseOpModeType Stream1 { get; private set; }
        /// <summary>
        /// Gets the stream 2.
        /// </summary>
        public BoschBaseOpModeType Stream2 { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseOpModeTuple"/> class.
        /// </summary>
        /// <param name="tupple">The tupple.</param>
        public BaseOpModeTuple(string tupple)
        {
            // Expects at least two comma-separated enum names or numbers. Fewer parts throw
            // IndexOutOfRangeException, and unknown names throw ArgumentException. Parts after the
            // second are ignored.
            var tuple = tupple.Split(new[] { ',' });
            Stream1 = (BoschBaseOpModeType)Enum.Parse(typeof(BoschBaseOpModeType), tuple[0]);
            Stream2 = (BoschBaseOpModeType)Enum.Parse(typeof(BoschBaseOpModeType), tuple[1]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseOpModeTuple"/> class.
        /// </summary>
        /// <param name="stream1">The stream1.</param>
        /// <param name="stream2">The stream2.</param>
        public BaseOpModeTuple(BoschBaseOpModeType stream1, BoschBaseOpModeType stream2)
        {
            Stream1 = stream1;
            Stream2 = stream2;
        }

        /// <summary>
        /// Compares the current tuple with the specified one.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>Order</returns>
        public int CompareTo(BaseOpModeTuple other)
        {
            // Orders tuples by stream 1 first, then by stream 2. Passing a null other throws.
            BoschBaseOpModeTypeComparer comparer = new BoschBaseOpModeTypeComparer();

            int result = comparer.Compare(Stream1, other.Stream1);
            if (result == 0)
            {
                result = comparer.Compare(Stream2, other.Stream2);
            }
            return result;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Writes numeric values, for example "3,5". The string constructor accepts these
            // because Enum.Parse takes numbers.
            return String.Format("{0},{1}", (uint)Stream1, (uint)Stream2);
        }
    }

    /// <summary>
    /// Provide a comparer for <see cref="BoschBaseOpModeType"/>.
    /// </summary>
    public class BoschBaseOpModeTypeComparer : System.Collections.Generic.IComparer<BoschBaseOpModeType>
    {
        /// <summary>
        /// Order for comparison of the exclusive BaseOpMode type.
        /// </summary>
        static BoschBaseOpModeType[] s_Order = new BoschBaseOpModeType[]
        {
            BoschBaseOpModeType.ModeCopy,
            BoschBaseOpModeType.ModeCompat,
            BoschBaseOpModeType.ModeSD_Upright,
            BoschBaseOpModeType.ModeSd,
            BoschBaseOpModeType.ModeSD_D1_43,
            BoschBaseOpModeType.ModeSD_DualROI,
            BoschBaseOpModeType.ModeSD_ROI_PTZ,
            BoschBaseOpModeType.Mode720PSKIP3,
            BoschBaseOpModeType.Mode720PSKIP4,
            BoschBaseOpModeType.Mode720P,
            BoschBaseOpModeType.Mode720P60,
            BoschBaseOpModeType.Mode1280x960,
            BoschBaseOpModeType.Mode1440x1080,
            BoschBaseOpModeType.Mode1080PSKIP7,
            BoschBaseOpModeType.Mode1080P,
            BoschBaseOpModeType.ModeHD_5MP,
        };

        #region IComparer<BoschBaseOpModeType> Members

        /// <summary>
        /// Compares the specified BoschBaseOpModeType.
        /// </summary>
        /// <param name="x">The first <see cref="BoschBaseOpModeType"/>.</param>
        /// <param name="y">The second <see cref="BoschBaseOpModeType"/>.</param>
        /// <returns>Order.</returns>
        public int Compare(BoschBaseOpModeType x, BoschBaseOpModeType y)
        {
            // Whichever argument appears first in the table is the smaller one. If only one of
            // them is listed, the listed one sorts lower.
            foreach (BoschBaseOpModeType value in s_Order)
            {
                if (value == x && value == y)
                {
                    return 0;
                }
                if (value == x)
                {
                    return -1;
                }
                if (value == y)
                {
                    return 1;
                }
            }
            // Reached only when neither value is in the table, so two unlisted modes compare
            // equal.
            return 0;
        }

        #endregion
    }
}
