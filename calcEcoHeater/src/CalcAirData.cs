/*
 * Converts between moist-air properties: temperature, relative humidity, humidity ratio, enthalpy
 * and density. Every conversion that involves relative humidity reads one table of humidity ratio,
 * laid out by relative humidity in 10 % steps and temperature in 1 K steps. Each lookup clamps to
 * a bracketing pair of rows and columns and interpolates linearly with
 * calculations.intExtPol2points, so inputs past the table edges are extrapolated from the
 * outermost pair. One method reads the table forwards and two search it backwards. Enthalpy, its
 * inverse and density use closed formulas, and the class holds no state besides the read-only
 * table.
 */
using System;

namespace calcEcoHeater
{
	internal class CalcAirData
	{
		/// <summary>
		/// Bilinear lookup of the humidity ratio for a temperature and a relative humidity given as
		/// a fraction, where 1 means 100 %. It interpolates along temperature in the two bracketing
		/// RH rows, then between those two results along RH.
		/// </summary>
		public float calcRhAndTempToAbsHumidity(float inTemperature, float inRh)
		{
			// Column c holds temperature c - 20. The cast truncates toward zero, so -3.5 picks the
			// columns for -3 and -2, and the value is extrapolated from them.
			int tempIdxLow = (int)inTemperature + 20;
			int tempIdxHigh = (int)inTemperature + 21;
			if (tempIdxLow > 80)
			{
				tempIdxLow = 80;
			}
			if (tempIdxHigh > 80)
			{
				tempIdxHigh = 80;
			}
			// Past the last column both indices clamp to 80. Pulling the low one back keeps two
			// distinct columns, so the line still has a slope. For example, T = 70 uses columns 79
			// and 80 (59 and 60 degrees) and is extrapolated.
			if (tempIdxLow == tempIdxHigh && tempIdxLow == 80)
			{
				tempIdxLow = 79;
			}
			if (tempIdxLow < 0)
			{
				tempIdxLow = 0;
			}
			if (tempIdxHigh < 0)
			{
				tempIdxHigh = 0;
			}
			// The same guard at the lower edge makes anything colder than -20 use columns 0 and 1.
			if (tempIdxLow == tempIdxHigh && tempIdxHigh == 0)
			{
				tempIdxHigh = 1;
			}
			// Row r holds r × 10 % RH. inRh = 0.55 gives rows 5 and 6. inRh = 1 gives 10 and 11,
			// which clamp to rows 9 and 10, so 100 % lands exactly on row 10.
			int rhIdxLow = (int)(inRh * 100f) / 10;
			int rhIdxHigh = rhIdxLow + 1;
			if (rhIdxLow > 10)
			{
				rhIdxLow = 10;
			}
			if (rhIdxHigh > 10)
			{
				rhIdxHigh = 10;
			}
			if (rhIdxLow == rhIdxHigh && rhIdxLow == 10)
			{
				rhIdxLow = 9;
			}
			if (rhIdxLow < 0)
			{
				rhIdxLow = 0;
			}
			if (rhIdxHigh < 0)
			{
				rhIdxHigh = 0;
			}
			if (rhIdxLow == rhIdxHigh && rhIdxHigh == 0)
			{
				rhIdxHigh = 1;
			}
			// These are the four corner values, indexed [row, column]: the two RH rows against the
			// two temperature columns.
			float absRhLowTLow = this.RhAndTempToAbsHumidity[rhIdxLow, tempIdxLow];
			float absRhHighTLow = this.RhAndTempToAbsHumidity[rhIdxHigh, tempIdxLow];
			float absRhLowTHigh = this.RhAndTempToAbsHumidity[rhIdxLow, tempIdxHigh];
			float absRhHighTHigh = this.RhAndTempToAbsHumidity[rhIdxHigh, tempIdxHigh];
			float tLow = tempIdxLow - 20f;
			float tHigh = tempIdxHigh - 20f;
			float rhLow = rhIdxLow * 10f;
			float rhHigh = rhIdxHigh * 10f;
			// Both RH rows are first brought to inTemperature. The last step interpolates between
			// them at inRh in percent, which matches the scale of rhLow and rhHigh.
			float absAtRhLow = calculations.intExtPol2points(inTemperature, tLow, absRhLowTLow, tHigh, absRhLowTHigh);
			float absAtRhHigh = calculations.intExtPol2points(inTemperature, tLow, absRhHighTLow, tHigh, absRhHighTHigh);
			return calculations.intExtPol2points(inRh * 100f, rhLow, absAtRhLow, rhHigh, absAtRhHigh);
		}

		/// <summary>
		/// Inverts the 100 % row and returns the temperature at which saturated air holds inX,
		/// which is the dew point for that humidity ratio.
		/// </summary>
		public float calcTempFromSaturatedAir(float inX)
		{
			int tempIdx = 0;
			int tempIdxLimit = 81;
			int rhRow = 10;
			// Scans columns 1 to 80 for the first saturated value above inX and keeps the column
			// just below it. A value below column 1 keeps column 1 and is extrapolated backwards
			// from columns 1 and 2. If no column exceeds inX, column 80 is kept and later clamped
			// to 79, so the result extrapolates from columns 79 and 80.
			for (int i = 1; i <= 80; i++)
			{
				if (this.RhAndTempToAbsHumidity[10, i] > inX)
				{
					tempIdx = i - 1;
					if (i == 1)
					{
						tempIdx = i;
						break;
					}
					break;
				}
				else
				{
					if (i == tempIdxLimit - 1)
					{
						tempIdx = i;
					}
				}
			}
			if (tempIdx > 79)
			{
				tempIdx = 79;
			}
			// Subtracting 20 turns the column index back into degrees.
			float tLow = tempIdx - 20;
			float tHigh = tempIdx - 20 + 1;
			float absLow = this.RhAndTempToAbsHumidity[rhRow, tempIdx];
			float absHigh = this.RhAndTempToAbsHumidity[rhRow, tempIdx + 1];
			// Here humidity is the interpolation variable and temperature is the result. A value
			// between columns 30 and 31 yields a temperature between 10 and 11.
			return calculations.intExtPol2points(inX, absLow, tLow, absHigh, tHigh);
		}

		/// <summary>
		/// Inverse of calcRhAndTempToAbsHumidity: finds the relative humidity, as a fraction, for a
		/// temperature and a humidity ratio. It searches the RH rows of the two bracketing
		/// temperature columns.
		/// </summary>
		public float calcRelHumidity(float inT, float inX)
		{
			float result = 0f;
			int rhIdxLow = 0;
			int tempIdxLow = 0;
			int tempIdxHigh = 0;
			int rhIdx = 0;
			int rowCount = 0;
			if (inX == 0f)
			{
				inX = 1E-06f;
			}
			if (inT == 0f)
			{
				inT = 1E-06f;
			}
			// Column choice and edge clamping match calcRhAndTempToAbsHumidity. Afterwards
			// tempIdxHigh is always tempIdxLow + 1, so tempIdxLow + i in the loop below reads the
			// same two columns.
			tempIdxLow = (int)inT + 20;
			tempIdxHigh = (int)inT + 21;
			if (tempIdxLow > 80)
			{
				tempIdxLow = 80;
			}
			if (tempIdxHigh > 80)
			{
				tempIdxHigh = 80;
			}
			if (tempIdxLow == tempIdxHigh && tempIdxLow == 80)
			{
				tempIdxLow = 79;
			}
			if (tempIdxLow < 0)
			{
				tempIdxLow = 0;
			}
			if (tempIdxHigh < 0)
			{
				tempIdxHigh = 0;
			}
			if (tempIdxLow == tempIdxHigh && tempIdxHigh == 0)
			{
				tempIdxHigh = 1;
			}
			float tLow = tempIdxLow - 20;
			float tHigh = tempIdxHigh - 20;
			rowCount = 10;
			// Pass i = 0 searches the low column and pass i = 1 the high column. rhIdxLow keeps
			// the result of the first pass, and rhIdx keeps that of the second.
			for (int i = 0; i <= 1; i++)
			{
				// Finds the first row from 2 upward whose value exceeds inX and takes the row
				// below it, so rhIdx ends in 1..9 and rows rhIdx and rhIdx + 1 bracket inX. A
				// humidity above row 10 ends with rhIdx 9 and is extrapolated upward. One below
				// row 1 breaks at row 2 with rhIdx 1 and is extrapolated downward, so row 0 is
				// never read here.
				for (int j = 1; j <= rowCount; j++)
				{
					if (this.RhAndTempToAbsHumidity[j, tempIdxLow + i] > inX && j != 1)
					{
						rhIdx = j - 1;
						break;
					}
					if (j == rowCount)
					{
						rhIdx = j - 1;
					}
					else
					{
						rhIdx = 1;
					}
				}
				if (i == 0)
				{
					rhIdxLow = rhIdx;
				}
			}
			float rhLowAtTLow = rhIdxLow * 10f;
			float rhHighAtTLow = (rhIdxLow + 1) * 10f;
			float rhLowAtTHigh = rhIdx * 10f;
			float rhHighAtTHigh = (rhIdx + 1) * 10f;
			float absRhLowTLow = this.RhAndTempToAbsHumidity[rhIdxLow, tempIdxLow];
			float absRhHighTLow = this.RhAndTempToAbsHumidity[rhIdxLow + 1, tempIdxLow];
			float absRhLowTHigh = this.RhAndTempToAbsHumidity[rhIdx, tempIdxHigh];
			float absRhHighTHigh = this.RhAndTempToAbsHumidity[rhIdx + 1, tempIdxHigh];
			// RH in percent at each column comes from linear interpolation between the two
			// bracketing rows, written out inline in the same form as intExtPol2points.
			float rhAtTLow = rhLowAtTLow + (rhLowAtTLow - rhHighAtTLow) / (absRhLowTLow - absRhHighTLow) * (inX - absRhLowTLow);
			float rhAtTHigh = rhLowAtTHigh + (rhLowAtTHigh - rhHighAtTHigh) / (absRhLowTHigh - absRhHighTHigh) * (inX - absRhLowTHigh);
			// The result is then interpolated across temperature between the two columns. Dividing
			// by 100 returns a fraction, so 45 % comes back as 0.45.
			result = rhAtTLow + (rhAtTLow - rhAtTHigh) / (tLow - tHigh) * (inT - tLow);
			return result / 100f;
		}

		/// <summary>
		/// Evaluates a fixed quadratic a·T² + b·T + c in double precision and returns it as float,
		/// without reading the table.
		/// </summary>
		public float humiditySaturatedAir(float inTemperature)
		{
			double result = 0.0;
			double temp = inTemperature;
			double coefA = 3.08098008643677E-05;
			double coefB = -0.000270757668455999;
			double coefC = 0.0075740855405413;
			result = coefA * Math.Pow(temp, 2.0) + coefB * temp + coefC;
			return (float)result;
		}

		/// <summary>
		/// Moist-air density from the ideal-gas law at 101325 Pa plus pressureOffset: p(1 + x) /
		/// (R_air·(T + 273.15)·(1 + x·R_v/R_air)). For T = 20 and x = 0.01 this is 102338 / 85458,
		/// about 1.198.
		/// </summary>
		public float calcTempAndHumidityToDensity(float inT, float inX)
		{
			double density = 0.0;
			double pressureAtm = 101325.0;
			double pressureOffset = 0.0;
			double rAir = 286.9;
			double rVapour = 461.5;
			density = (pressureAtm + pressureOffset) * (1f + inX) / (rAir * (273.15 + inT) * (1.0 + inX * (rVapour / rAir)));
			return (float)density;
		}

		/// <summary>
		/// Enthalpy in kJ per kg of dry air, h = 1.006·T + x·(1.84·T + 2501), with T in °C. For
		/// example, T = 20 and x = 0.01 give about 45.5.
		/// </summary>
		public float calcTempAndHumidityToEnthalpy(float inT, float inX)
		{
			double enthalpy = 0.0;
			double cpAir = 1.006;
			double cpVapour = 1.84;
			double hEvaporation = 2501.0;
			enthalpy = cpAir * inT + inX * (cpVapour * inT + hEvaporation);
			return (float)enthalpy;
		}

		/// <summary>
		/// This is the exact algebraic inverse of calcTempAndHumidityToEnthalpy at fixed x: h =
		/// 45.5 with x = 0.01 returns about 20. CalcAirAfterEvaporator depends on this pairing to
		/// move between enthalpy and temperature.
		/// </summary>
		public float calcEnthalpyAndHumidityToTemp(float inH, float inX)
		{
			double temp = 0.0;
			double cpAir = 1.006;
			double cpVapour = 1.84;
			double hEvaporation = 2501.0;
			temp = (inH - hEvaporation * inX) / (cpAir + cpVapour * inX);
			return (float)temp;
		}

		/// <summary>
		/// Humidity-ratio grid of 11 rows by 81 columns. Row r is r × 10 % relative humidity and
		/// column c is temperature c - 20 in whole degrees, so the grid spans 0 to 100 % and -20 to
		/// 60. The backward searches assume values rise along each row and down each column. Row 0
		/// holds zeros and only the forward lookup reaches it, for RH below 10 %.
		/// </summary>
		private readonly float[,] RhAndTempToAbsHumidity = new float[,]
		{
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				8E-05f,
				8E-05f,
				9E-05f,
				0.0001f,
				0.00011f,
				0.00012f,
				0.00013f,
				0.00014f,
				0.00015f,
				0.00016f,
				0.00018f,
				0.00019f,
				0.00021f,
				0.00022f,
				0.00024f,
				0.00026f,
				0.00028f,
				0.0003f,
				0.00032f,
				0.00035f,
				0.00038f,
				0.0004f,
				0.00043f,
				0.00047f,
				0.0005f,
				0.00054f,
				0.00057f,
				0.00061f,
				0.00066f,
				0.0007f,
				0.00075f,
				0.0008f,
				0.00086f,
				0.00092f,
				0.00098f,
				0.00104f,
				0.00111f,
				0.00119f,
				0.00126f,
				0.00135f,
				0.00143f,
				0.00152f,
				0.00162f,
				0.00172f,
				0.00183f,
				0.00194f,
				0.00206f,
				0.00218f,
				0.00231f,
				0.00245f,
				0.0026f,
				0.00275f,
				0.00291f,
				0.00308f,
				0.00326f,
				0.00344f,
				0.00364f,
				0.00384f,
				0.00406f,
				0.00428f,
				0.00452f,
				0.00477f,
				0.00503f,
				0.0053f,
				0.00558f,
				0.00588f,
				0.00619f,
				0.00652f,
				0.00686f,
				0.00721f,
				0.00759f,
				0.00798f,
				0.00838f,
				0.00881f,
				0.00925f,
				0.00971f,
				0.01019f,
				0.01069f,
				0.01122f,
				0.01177f,
				0.01234f
			},
			{
				0.00015f,
				0.00017f,
				0.00018f,
				0.0002f,
				0.00022f,
				0.00024f,
				0.00026f,
				0.00028f,
				0.0003f,
				0.00033f,
				0.00035f,
				0.00038f,
				0.00041f,
				0.00045f,
				0.00048f,
				0.00052f,
				0.00056f,
				0.0006f,
				0.00065f,
				0.0007f,
				0.00075f,
				0.00081f,
				0.00087f,
				0.00093f,
				0.001f,
				0.00107f,
				0.00115f,
				0.00123f,
				0.00132f,
				0.00141f,
				0.00151f,
				0.00161f,
				0.00172f,
				0.00184f,
				0.00196f,
				0.00209f,
				0.00223f,
				0.00238f,
				0.00253f,
				0.0027f,
				0.00287f,
				0.00305f,
				0.00325f,
				0.00345f,
				0.00366f,
				0.00389f,
				0.00413f,
				0.00438f,
				0.00464f,
				0.00492f,
				0.00522f,
				0.00552f,
				0.00585f,
				0.00619f,
				0.00655f,
				0.00692f,
				0.00732f,
				0.00773f,
				0.00817f,
				0.00863f,
				0.00911f,
				0.00961f,
				0.01014f,
				0.01069f,
				0.01127f,
				0.01187f,
				0.01251f,
				0.01317f,
				0.01387f,
				0.0146f,
				0.01536f,
				0.01616f,
				0.01699f,
				0.01786f,
				0.01877f,
				0.01973f,
				0.02072f,
				0.02176f,
				0.02285f,
				0.02398f,
				0.02517f
			},
			{
				0.00023f,
				0.00025f,
				0.00027f,
				0.0003f,
				0.00032f,
				0.00035f,
				0.00038f,
				0.00042f,
				0.00045f,
				0.00049f,
				0.00053f,
				0.00057f,
				0.00062f,
				0.00067f,
				0.00072f,
				0.00078f,
				0.00084f,
				0.0009f,
				0.00097f,
				0.00105f,
				0.00113f,
				0.00121f,
				0.0013f,
				0.0014f,
				0.0015f,
				0.00161f,
				0.00172f,
				0.00185f,
				0.00198f,
				0.00212f,
				0.00226f,
				0.00242f,
				0.00259f,
				0.00276f,
				0.00295f,
				0.00314f,
				0.00335f,
				0.00357f,
				0.00381f,
				0.00405f,
				0.00431f,
				0.00459f,
				0.00488f,
				0.00519f,
				0.00551f,
				0.00585f,
				0.00621f,
				0.00659f,
				0.00699f,
				0.00741f,
				0.00786f,
				0.00832f,
				0.00881f,
				0.00933f,
				0.00987f,
				0.01044f,
				0.01104f,
				0.01167f,
				0.01234f,
				0.01303f,
				0.01376f,
				0.01453f,
				0.01533f,
				0.01617f,
				0.01706f,
				0.01798f,
				0.01896f,
				0.01997f,
				0.02104f,
				0.02216f,
				0.02333f,
				0.02456f,
				0.02584f,
				0.02719f,
				0.02859f,
				0.03007f,
				0.03161f,
				0.03323f,
				0.03492f,
				0.03668f,
				0.03853f
			},
			{
				0.00031f,
				0.00034f,
				0.00037f,
				0.0004f,
				0.00043f,
				0.00047f,
				0.00051f,
				0.00055f,
				0.0006f,
				0.00065f,
				0.0007f,
				0.00076f,
				0.00082f,
				0.00089f,
				0.00096f,
				0.00104f,
				0.00112f,
				0.00121f,
				0.0013f,
				0.0014f,
				0.0015f,
				0.00162f,
				0.00174f,
				0.00186f,
				0.002f,
				0.00215f,
				0.0023f,
				0.00247f,
				0.00264f,
				0.00283f,
				0.00302f,
				0.00323f,
				0.00345f,
				0.00369f,
				0.00394f,
				0.0042f,
				0.00448f,
				0.00477f,
				0.00509f,
				0.00542f,
				0.00577f,
				0.00613f,
				0.00652f,
				0.00694f,
				0.00737f,
				0.00783f,
				0.00831f,
				0.00882f,
				0.00936f,
				0.00992f,
				0.01052f,
				0.01115f,
				0.01181f,
				0.0125f,
				0.01324f,
				0.014f,
				0.01481f,
				0.01566f,
				0.01656f,
				0.0175f,
				0.01848f,
				0.01952f,
				0.02061f,
				0.02175f,
				0.02295f,
				0.02421f,
				0.02553f,
				0.02692f,
				0.02837f,
				0.0299f,
				0.0315f,
				0.03318f,
				0.03494f,
				0.03678f,
				0.03872f,
				0.04075f,
				0.04287f,
				0.0451f,
				0.04744f,
				0.04989f,
				0.05246f
			},
			{
				0.00039f,
				0.00042f,
				0.00046f,
				0.0005f,
				0.00054f,
				0.00059f,
				0.00064f,
				0.00069f,
				0.00075f,
				0.00081f,
				0.00088f,
				0.00095f,
				0.00103f,
				0.00111f,
				0.0012f,
				0.0013f,
				0.0014f,
				0.00151f,
				0.00162f,
				0.00175f,
				0.00188f,
				0.00202f,
				0.00217f,
				0.00233f,
				0.0025f,
				0.00269f,
				0.00288f,
				0.00308f,
				0.0033f,
				0.00354f,
				0.00378f,
				0.00404f,
				0.00432f,
				0.00462f,
				0.00493f,
				0.00526f,
				0.00561f,
				0.00598f,
				0.00637f,
				0.00679f,
				0.00722f,
				0.00769f,
				0.00818f,
				0.00869f,
				0.00924f,
				0.00982f,
				0.01042f,
				0.01107f,
				0.01174f,
				0.01245f,
				0.01321f,
				0.014f,
				0.01483f,
				0.01571f,
				0.01663f,
				0.01761f,
				0.01863f,
				0.0197f,
				0.02084f,
				0.02203f,
				0.02328f,
				0.02459f,
				0.02598f,
				0.02743f,
				0.02896f,
				0.03056f,
				0.03225f,
				0.03402f,
				0.03588f,
				0.03783f,
				0.03988f,
				0.04203f,
				0.04429f,
				0.04667f,
				0.04916f,
				0.05178f,
				0.05453f,
				0.05742f,
				0.06045f,
				0.06364f,
				0.06699f
			},
			{
				0.00046f,
				0.0005f,
				0.00055f,
				0.0006f,
				0.00065f,
				0.00071f,
				0.00077f,
				0.00083f,
				0.0009f,
				0.00098f,
				0.00106f,
				0.00114f,
				0.00124f,
				0.00134f,
				0.00144f,
				0.00156f,
				0.00168f,
				0.00181f,
				0.00195f,
				0.0021f,
				0.00226f,
				0.00243f,
				0.00261f,
				0.0028f,
				0.00301f,
				0.00323f,
				0.00346f,
				0.00371f,
				0.00397f,
				0.00425f,
				0.00454f,
				0.00486f,
				0.00519f,
				0.00555f,
				0.00592f,
				0.00632f,
				0.00674f,
				0.00719f,
				0.00766f,
				0.00816f,
				0.00869f,
				0.00925f,
				0.00984f,
				0.01046f,
				0.01112f,
				0.01182f,
				0.01255f,
				0.01333f,
				0.01414f,
				0.01501f,
				0.01591f,
				0.01687f,
				0.01788f,
				0.01895f,
				0.02007f,
				0.02125f,
				0.02249f,
				0.0238f,
				0.02517f,
				0.02662f,
				0.02815f,
				0.02975f,
				0.03144f,
				0.03321f,
				0.03508f,
				0.03704f,
				0.0391f,
				0.04127f,
				0.04355f,
				0.04595f,
				0.04848f,
				0.05113f,
				0.05392f,
				0.05686f,
				0.05994f,
				0.06319f,
				0.06661f,
				0.0702f,
				0.07398f,
				0.07796f,
				0.08216f
			},
			{
				0.00054f,
				0.00059f,
				0.00064f,
				0.0007f,
				0.00076f,
				0.00082f,
				0.00089f,
				0.00097f,
				0.00105f,
				0.00114f,
				0.00123f,
				0.00134f,
				0.00144f,
				0.00156f,
				0.00169f,
				0.00182f,
				0.00196f,
				0.00211f,
				0.00228f,
				0.00245f,
				0.00264f,
				0.00283f,
				0.00305f,
				0.00327f,
				0.00351f,
				0.00377f,
				0.00404f,
				0.00433f,
				0.00463f,
				0.00496f,
				0.00531f,
				0.00568f,
				0.00607f,
				0.00648f,
				0.00692f,
				0.00739f,
				0.00788f,
				0.0084f,
				0.00896f,
				0.00954f,
				0.01016f,
				0.01082f,
				0.01151f,
				0.01224f,
				0.01301f,
				0.01383f,
				0.01469f,
				0.0156f,
				0.01656f,
				0.01758f,
				0.01865f,
				0.01977f,
				0.02096f,
				0.02222f,
				0.02354f,
				0.02493f,
				0.0264f,
				0.02794f,
				0.02957f,
				0.03128f,
				0.03309f,
				0.03499f,
				0.03699f,
				0.03909f,
				0.04131f,
				0.04364f,
				0.0461f,
				0.04869f,
				0.05141f,
				0.05428f,
				0.0573f,
				0.06048f,
				0.06383f,
				0.06736f,
				0.07108f,
				0.07499f,
				0.07912f,
				0.08347f,
				0.08806f,
				0.0929f,
				0.09801f
			},
			{
				0.00062f,
				0.00067f,
				0.00073f,
				0.0008f,
				0.00087f,
				0.00094f,
				0.00102f,
				0.00111f,
				0.0012f,
				0.0013f,
				0.00141f,
				0.00153f,
				0.00165f,
				0.00178f,
				0.00193f,
				0.00208f,
				0.00224f,
				0.00242f,
				0.0026f,
				0.0028f,
				0.00301f,
				0.00324f,
				0.00348f,
				0.00374f,
				0.00402f,
				0.00431f,
				0.00462f,
				0.00495f,
				0.0053f,
				0.00568f,
				0.00607f,
				0.0065f,
				0.00694f,
				0.00742f,
				0.00792f,
				0.00846f,
				0.00902f,
				0.00962f,
				0.01026f,
				0.01093f,
				0.01164f,
				0.01239f,
				0.01319f,
				0.01403f,
				0.01492f,
				0.01586f,
				0.01685f,
				0.0179f,
				0.019f,
				0.02017f,
				0.0214f,
				0.0227f,
				0.02407f,
				0.02552f,
				0.02705f,
				0.02865f,
				0.03035f,
				0.03214f,
				0.03402f,
				0.03601f,
				0.0381f,
				0.04031f,
				0.04263f,
				0.04508f,
				0.04766f,
				0.05038f,
				0.05325f,
				0.05627f,
				0.05946f,
				0.06282f,
				0.06636f,
				0.0701f,
				0.07403f,
				0.07819f,
				0.08258f,
				0.08721f,
				0.0921f,
				0.09726f,
				0.10272f,
				0.10849f,
				0.11459f
			},
			{
				0.00069f,
				0.00076f,
				0.00082f,
				0.0009f,
				0.00098f,
				0.00106f,
				0.00115f,
				0.00125f,
				0.00135f,
				0.00147f,
				0.00159f,
				0.00172f,
				0.00186f,
				0.00201f,
				0.00217f,
				0.00234f,
				0.00252f,
				0.00272f,
				0.00293f,
				0.00315f,
				0.00339f,
				0.00365f,
				0.00392f,
				0.00421f,
				0.00452f,
				0.00485f,
				0.0052f,
				0.00557f,
				0.00597f,
				0.00639f,
				0.00684f,
				0.00732f,
				0.00782f,
				0.00836f,
				0.00893f,
				0.00953f,
				0.01017f,
				0.01084f,
				0.01156f,
				0.01232f,
				0.01312f,
				0.01398f,
				0.01487f,
				0.01583f,
				0.01683f,
				0.0179f,
				0.01902f,
				0.02021f,
				0.02146f,
				0.02278f,
				0.02418f,
				0.02566f,
				0.02722f,
				0.02886f,
				0.03059f,
				0.03242f,
				0.03435f,
				0.03639f,
				0.03854f,
				0.04081f,
				0.0432f,
				0.04572f,
				0.04838f,
				0.05118f,
				0.05414f,
				0.05726f,
				0.06056f,
				0.06403f,
				0.0677f,
				0.07158f,
				0.07566f,
				0.07998f,
				0.08455f,
				0.08937f,
				0.09447f,
				0.09986f,
				0.10556f,
				0.1116f,
				0.11799f,
				0.12477f,
				0.13195f
			},
			{
				0.00077f,
				0.00084f,
				0.00092f,
				0.001f,
				0.00108f,
				0.00118f,
				0.00128f,
				0.00139f,
				0.0015f,
				0.00163f,
				0.00177f,
				0.00191f,
				0.00207f,
				0.00223f,
				0.00241f,
				0.0026f,
				0.00281f,
				0.00302f,
				0.00326f,
				0.00351f,
				0.00377f,
				0.00406f,
				0.00436f,
				0.00468f,
				0.00503f,
				0.00539f,
				0.00578f,
				0.0062f,
				0.00664f,
				0.00711f,
				0.00761f,
				0.00814f,
				0.0087f,
				0.0093f,
				0.00993f,
				0.01061f,
				0.01132f,
				0.01207f,
				0.01287f,
				0.01372f,
				0.01462f,
				0.01557f,
				0.01657f,
				0.01763f,
				0.01876f,
				0.01995f,
				0.0212f,
				0.02253f,
				0.02394f,
				0.02542f,
				0.02699f,
				0.02864f,
				0.03039f,
				0.03223f,
				0.03418f,
				0.03624f,
				0.03841f,
				0.0407f,
				0.04312f,
				0.04567f,
				0.04837f,
				0.05121f,
				0.05422f,
				0.05739f,
				0.06074f,
				0.06428f,
				0.06802f,
				0.07197f,
				0.07615f,
				0.08056f,
				0.08522f,
				0.09016f,
				0.09538f,
				0.10091f,
				0.10676f,
				0.11297f,
				0.11954f,
				0.12652f,
				0.13393f,
				0.14179f,
				0.15015f
			}
		};
	}
}
