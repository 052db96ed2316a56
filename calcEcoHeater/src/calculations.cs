/*
 * Stateless helpers for table lookups. Two functions turn a value into the index of the interval
 * it falls in among ascending thresholds. The rest evaluate straight lines through given points:
 * intExtPol2points underlies the CalcAirData table lookups. The 4- and 8-point versions
 * interpolate piecewise-linearly over ascending point arrays and extend the outer segment beyond
 * either end.
 */
namespace calcEcoHeater
{
	internal static class calculations
	{
		/// <summary>
		/// Counts how many of the ascending thresholds row1 to row6 inValue reaches, giving 0 to 6.
		/// A value equal to a threshold counts as reached, so inValue == row3 returns 3.
		/// </summary>
		public static int calcOffsetToFirstRow(float inValue, float row0, float row1, float row2, float row3, float row4, float row5, float row6, float row7)
		{
			int result = 0;
			if (inValue < row1)
			{
				result = 0;
			}
			else
			{
				if (inValue < row2)
				{
					result = 1;
				}
				else
				{
					if (inValue < row3)
					{
						result = 2;
					}
					else
					{
						if (inValue < row4)
						{
							result = 3;
						}
						else
						{
							if (inValue < row5)
							{
								result = 4;
							}
							else
							{
								if (inValue < row6)
								{
									result = 5;
								}
								else
								{
									result = 6;
								}
							}
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Works the same as calcOffsetToFirstRow with thresholds col1 to col5, giving 0 to 5.
		/// </summary>
		public static int calcOffsetToFirstCol(float inValue, float col0, float col1, float col2, float col3, float col4, float col5, float col6)
		{
			int result = 0;
			if (inValue < col1)
			{
				result = 0;
			}
			else
			{
				if (inValue < col2)
				{
					result = 1;
				}
				else
				{
					if (inValue < col3)
					{
						result = 2;
					}
					else
					{
						if (inValue < col4)
						{
							result = 3;
						}
						else
						{
							if (inValue < col5)
							{
								result = 4;
							}
							else
							{
								result = 5;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Evaluates the line through (x0, y0) and (x1, y1) at inValue, with no clamping. Passing
		/// 15 with (10, 2) and (20, 4) gives 3, and passing 25 gives 5. Equal x0 and x1 divide by
		/// zero, which in float arithmetic yields infinity or NaN rather than an exception.
		/// </summary>
		public static float intExtPol2points(float inValue, float x0, float y0, float x1, float y1)
		{
			return (float)(y0 + (y0 - y1) / (x0 - x1) * (inValue - x0));
		}

		/// <summary>
		/// Both arrays need at least four entries and xPoints must be ascending. The segment used
		/// ends at the first x at or above inValue.
		/// </summary>
		public static float intExtPol4points(float inValue, float[] xPoints, float[] yPoints)
		{
			double result = 0.0;
			if (inValue <= xPoints[0])
			{
				result = yPoints[0] + (yPoints[0] - yPoints[1]) / (xPoints[0] - xPoints[1]) * (inValue - xPoints[0]);
			}
			else
			{
				// The first segment applies up to xPoints[1]. Values below xPoints[0] are
				// therefore extrapolated from it, and inValue == xPoints[1] returns yPoints[1].
				if (inValue <= xPoints[1])
				{
					result = yPoints[0] + (yPoints[0] - yPoints[1]) / (xPoints[0] - xPoints[1]) * (inValue - xPoints[0]);
				}
				else
				{
					if (inValue <= xPoints[2])
					{
						result = yPoints[1] + (yPoints[1] - yPoints[2]) / (xPoints[1] - xPoints[2]) * (inValue - xPoints[1]);
					}
					else
					{
						if (inValue <= xPoints[3])
						{
							result = yPoints[2] + (yPoints[2] - yPoints[3]) / (xPoints[2] - xPoints[3]) * (inValue - xPoints[2]);
						}
						else
						{
							// Beyond xPoints[3] the last segment, through points 2 and 3, is
							// extended.
							if (inValue > xPoints[3])
							{
								result = yPoints[2] + (yPoints[2] - yPoints[3]) / (xPoints[2] - xPoints[3]) * (inValue - xPoints[2]);
							}
						}
					}
				}
			}
			return (float)result;
		}

		/// <summary>
		/// Uses the same scheme over eight ascending points. For inValue up to xPoints[k] the
		/// segment from k-1 to k applies, and the first and last segments are extended past the
		/// ends.
		/// </summary>
		public static float intExtPol8points(float inValue, float[] xPoints, float[] yPoints)
		{
			double result = 0.0;
			if (inValue <= xPoints[0])
			{
				result = yPoints[0] + (yPoints[0] - yPoints[1]) / (xPoints[0] - xPoints[1]) * (inValue - xPoints[0]);
			}
			else
			{
				if (inValue <= xPoints[1])
				{
					result = yPoints[0] + (yPoints[0] - yPoints[1]) / (xPoints[0] - xPoints[1]) * (inValue - xPoints[0]);
				}
				else
				{
					if (inValue <= xPoints[2])
					{
						result = yPoints[1] + (yPoints[1] - yPoints[2]) / (xPoints[1] - xPoints[2]) * (inValue - xPoints[1]);
					}
					else
					{
						if (inValue <= xPoints[3])
						{
							result = yPoints[2] + (yPoints[2] - yPoints[3]) / (xPoints[2] - xPoints[3]) * (inValue - xPoints[2]);
						}
						else
						{
							if (inValue <= xPoints[4])
							{
								result = yPoints[3] + (yPoints[3] - yPoints[4]) / (xPoints[3] - xPoints[4]) * (inValue - xPoints[3]);
							}
							else
							{
								if (inValue <= xPoints[5])
								{
									result = yPoints[4] + (yPoints[4] - yPoints[5]) / (xPoints[4] - xPoints[5]) * (inValue - xPoints[4]);
								}
								else
								{
									if (inValue <= xPoints[6])
									{
										result = yPoints[5] + (yPoints[5] - yPoints[6]) / (xPoints[5] - xPoints[6]) * (inValue - xPoints[5]);
									}
									else
									{
										if (inValue <= xPoints[7])
										{
											result = yPoints[6] + (yPoints[6] - yPoints[7]) / (xPoints[6] - xPoints[7]) * (inValue - xPoints[6]);
										}
										else
										{
											if (inValue > xPoints[7])
											{
												result = yPoints[6] + (yPoints[6] - yPoints[7]) / (xPoints[6] - xPoints[7]) * (inValue - xPoints[6]);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return (float)result;
		}
	}
}
