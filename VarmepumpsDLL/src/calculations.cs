/*
 * Maps a value onto a table position and interpolates linearly between tabulated points. The
 * offset methods turn an input into a zero-based row or column index by walking fixed breakpoints
 * in ascending order. The interpolation methods draw a straight line through two neighbouring
 * points, which reads values between points and extends them beyond the table's ends. None of the
 * methods keep state; each works only on its arguments.
 */
using System;

namespace VarmepumpsDLL
{
    static class calculations
    {
        /// <summary>
        /// Returns the band that inValue falls in by testing row1 through row6 in order. A value
        /// below row1 gives 0, and a value at or above row6 gives 6. The breakpoints must ascend
        /// for the bands to be contiguous. Example: row1=10, row2=15, inValue=12 fails the first
        /// test and passes the second, giving 1.
        /// </summary>
        public static Int32 calcOffsetToFirstRow(double inValue, double row0, double row1, double row2, double row3, double row4, double row5, double row6, double row7)
        {
            Int32 retValue = 0;
            if (inValue < row1) { retValue = 0; }
            else if (inValue < row2) { retValue = 1; }
            else if (inValue < row3) { retValue = 2; }
            else if (inValue < row4) { retValue = 3; }
            else if (inValue < row5) { retValue = 4; }
            else if (inValue < row6) { retValue = 5; }
            else { retValue = 6; }
            return retValue;
        }
        /// <summary>
        /// Uses the same banding as calcOffsetToFirstRow, but tests col1 through col5 and so gives
        /// 0 to 5. Example: col1=0, col2=5, col3=10, inValue=7 gives 2.
        /// </summary>
        public static Int32 calcOffsetToFirstCol(double inValue, double col0, double col1, double col2, double col3, double col4, double col5, double col6)
        {
            Int32 retValue = 0;
            if (inValue < col1) { retValue = 0; }
            else if (inValue < col2) { retValue = 1; }
            else if (inValue < col3) { retValue = 2; }
            else if (inValue < col4) { retValue = 3; }
            else if (inValue < col5) { retValue = 4; }
            else { retValue = 5; }
            return retValue;
        }

        /// <summary>
        /// Evaluates the line through (x0, y0) and (x1, y1) at inValue; the slope (y0-y1)/(x0-x1)
        /// equals (y1-y0)/(x1-x0). Example: points (0,10) and (10,20) at 5 give 10 + 1*5 = 15. If
        /// x0 equals x1, the double division yields infinity or NaN instead of throwing.
        /// </summary>
        public static double intExtPol2points(double inValue, double x0, double y0, double x1, double y1)
        {
            double retValue = 0;
            retValue = y0 + ((y0 - y1) / (x0 - x1)) * (inValue - x0);

            return retValue;
        }

        /// <summary>
        /// Piecewise linear through four points, with xPoints ascending and both arrays holding at
        /// least four entries. It picks the segment that contains inValue; below xPoints[0] it
        /// extends the first segment, and above xPoints[3] it extends the last. Example: x
        /// {0,10,20,30}, y {0,5,15,30}, inValue 25 uses points 2 and 3: 15 + 1.5*5 = 22.5.
        /// </summary>
        public static double intExtPol4points(double inValue, double[] xPoints, double[] yPoints)
        {
            double retValue = 0;
            if (inValue <= xPoints[0])
            {
                retValue = yPoints[0] + ((yPoints[0] - yPoints[1]) / (xPoints[0] - xPoints[1])) * (inValue - xPoints[0]);
            }
            else if (inValue <= xPoints[1])
            {
                retValue = yPoints[0] + ((yPoints[0] - yPoints[1]) / (xPoints[0] - xPoints[1])) * (inValue - xPoints[0]);
            }
            else if (inValue <= xPoints[2])
            {
                retValue = yPoints[1] + ((yPoints[1] - yPoints[2]) / (xPoints[1] - xPoints[2])) * (inValue - xPoints[1]);
            }
            else if (inValue <= xPoints[3])
            {
                retValue = yPoints[2] + ((yPoints[2] - yPoints[3]) / (xPoints[2] - xPoints[3])) * (inValue - xPoints[2]);
            }
            else if (inValue > xPoints[3])
            {
                retValue = yPoints[2] + ((yPoints[2] - yPoints[3]) / (xPoints[2] - xPoints[3])) * (inValue - xPoints[2]);
            }
            return retValue;
        }

        /// <summary>
        /// Eight-point version of intExtPol4points with the same segment choice. Below xPoints[0]
        /// it extends the first segment, and above xPoints[7] it extends the segment from point 6
        /// to point 7.
        /// </summary>
        public static double intExtPol8points(double inValue, double[] xPoints, double[] yPoints)
        {
            double retValue = 0;
            if (inValue <= xPoints[0])
            {
                retValue = yPoints[0] + ((yPoints[0] - yPoints[1]) / (xPoints[0] - xPoints[1])) * (inValue - xPoints[0]);
            }
            else if (inValue <= xPoints[1])
            {
                retValue = yPoints[0] + ((yPoints[0] - yPoints[1]) / (xPoints[0] - xPoints[1])) * (inValue - xPoints[0]);
            }
            else if (inValue <= xPoints[2])
            {
                retValue = yPoints[1] + ((yPoints[1] - yPoints[2]) / (xPoints[1] - xPoints[2])) * (inValue - xPoints[1]);
            }
            else if (inValue <= xPoints[3])
            {
                retValue = yPoints[2] + ((yPoints[2] - yPoints[3]) / (xPoints[2] - xPoints[3])) * (inValue - xPoints[2]);
            }
            else if (inValue <= xPoints[4])
            {
                retValue = yPoints[3] + ((yPoints[3] - yPoints[4]) / (xPoints[3] - xPoints[4])) * (inValue - xPoints[3]);
            }
            else if (inValue <= xPoints[5])
            {
                retValue = yPoints[4] + ((yPoints[4] - yPoints[5]) / (xPoints[4] - xPoints[5])) * (inValue - xPoints[4]);
            }
            else if (inValue <= xPoints[6])
            {
                retValue = yPoints[5] + ((yPoints[5] - yPoints[6]) / (xPoints[5] - xPoints[6])) * (inValue - xPoints[5]);
            }
            else if (inValue <= xPoints[7])
            {
                retValue = yPoints[6] + ((yPoints[6] - yPoints[7]) / (xPoints[6] - xPoints[7])) * (inValue - xPoints[6]);
            }
            else if (inValue > xPoints[7])
            {
                retValue = yPoints[6] + ((yPoints[6] - yPoints[7]) / (xPoints[6] - xPoints[7])) * (inValue - xPoints[6]);
            }
            return retValue;
        }
    }
}
