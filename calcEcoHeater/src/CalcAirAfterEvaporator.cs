/*
 * Works out the state of an air stream after the evaporator from the inlet state and a cooling
 * power. The inlet's enthalpy and saturation humidity are filled in first. Enthalpy then drops by
 * the power divided by the dry-air mass flow, at unchanged humidity ratio. If that would leave
 * more moisture than n_evaporation times saturation, two secant searches move the outlet onto that
 * humidity line at the same enthalpy. Density, mass flow and volume flows finish the outlet
 * record, and every property conversion goes through one CalcAirData instance.
 */
using System;

namespace calcEcoHeater
{
	internal class CalcAirAfterEvaporator
	{
		/// <summary>
		/// Writes upStreamAir.h and upStreamAir.x_saturated as well as the ref outlet record; the
		/// return value is always 0.
		/// </summary>
		public float calc_AirAfterEvaporator(CoilCalc_inData upStreamAir, float pCoolingCompressor, float n_evaporation, ref Air downStreamAir)
		{
			float tDewPoint = 0f;
			float tIter = 0f;
			float rhSaturated = 0f;
			float rhIter = 0f;
			float hAtTargetRh = 0f;
			float tUpStream = 0f;
			float hIter = 0f;
			int iteration = 0;
			upStreamAir.h = this.calcAirData.calcTempAndHumidityToEnthalpy((float)upStreamAir.T, (float)upStreamAir.x);
			upStreamAir.x_saturated = this.calcAirData.calcRhAndTempToAbsHumidity((float)upStreamAir.T, 1f);
			// An inlet temperature of exactly zero takes the power from P_capacityCoilDesired and
			// sets the outlet humidity ratio to zero, instead of using pCoolingCompressor.
			if (upStreamAir.T == 0.0)
			{
				downStreamAir.h = upStreamAir.h - upStreamAir.P_capacityCoilDesired / upStreamAir.m_torr;
				downStreamAir.x = 0.0;
				downStreamAir.T = this.calcAirData.calcEnthalpyAndHumidityToTemp((float)downStreamAir.h, (float)downStreamAir.x);
				downStreamAir.x_saturated_luft = this.calcAirData.calcRhAndTempToAbsHumidity((float)downStreamAir.T, 1f);
				downStreamAir.h = this.calcAirData.calcTempAndHumidityToEnthalpy((float)downStreamAir.T, (float)downStreamAir.x);
			}
			else
			{
				downStreamAir.h = upStreamAir.h - pCoolingCompressor / upStreamAir.m_torr;
				downStreamAir.x = upStreamAir.x;
				downStreamAir.T = this.calcAirData.calcEnthalpyAndHumidityToTemp((float)downStreamAir.h, (float)downStreamAir.x);
				downStreamAir.x_saturated_luft = this.calcAirData.calcRhAndTempToAbsHumidity((float)downStreamAir.T, 1f);
				// Cooling at constant humidity ratio would push relative humidity above
				// n_evaporation, so the outlet is moved onto the line where relative humidity
				// equals n_evaporation.
				if (downStreamAir.x > downStreamAir.x_saturated_luft * n_evaporation)
				{
					tDewPoint = this.calcAirData.calcTempFromSaturatedAir((float)upStreamAir.x);
					tIter = (float)upStreamAir.T;
					rhSaturated = 1f;
					rhIter = (float)upStreamAir.RH;
					// A saturated inlet sits on the dew point itself, so the second seed is taken
					// 1 K warmer at the same x.
					if (rhIter >= rhSaturated)
					{
						tIter += 1f;
						rhIter = this.calcAirData.calcRelHumidity(tIter, (float)downStreamAir.x);
					}
					iteration = 1;
					do
					{
						// Each step draws a line through the fixed dew-point anchor (RH 1) and the
						// latest guess, then moves to where that line reaches n_evaporation. The
						// loop stops at 0.1 % relative error or after 19 updates.
						tIter += (tIter - tDewPoint) / (rhIter - rhSaturated) * (n_evaporation - rhIter);
						rhIter = this.calcAirData.calcRelHumidity(tIter, (float)downStreamAir.x);
						iteration++;
					}
					while (Math.Abs((n_evaporation - rhIter) / n_evaporation) > 0.001f && iteration < 20);
					// The point (tIter, hAtTargetRh) is the fixed anchor for the second search,
					// and the first guess is 10 K below the inlet.
					hAtTargetRh = this.calcAirData.calcTempAndHumidityToEnthalpy(tIter, (float)downStreamAir.x);
					tUpStream = (float)upStreamAir.T;
					downStreamAir.T = tUpStream - 10f;
					downStreamAir.x_saturated_luft = this.calcAirData.calcRhAndTempToAbsHumidity((float)downStreamAir.T, 1f);
					downStreamAir.x = downStreamAir.x_saturated_luft * n_evaporation;
					hIter = this.calcAirData.calcTempAndHumidityToEnthalpy((float)downStreamAir.T, (float)downStreamAir.x);
					iteration = 1;
					do
					{
						// This secant step works against that anchor, and at each new temperature
						// the humidity ratio is reset to n_evaporation times saturation, until the
						// enthalpy is within 0.1 % of downStreamAir.h.
						downStreamAir.T += (downStreamAir.T - tIter) / (hIter - hAtTargetRh) * (downStreamAir.h - hIter);
						downStreamAir.x_saturated_luft = this.calcAirData.calcRhAndTempToAbsHumidity((float)downStreamAir.T, 1f);
						downStreamAir.x = downStreamAir.x_saturated_luft * n_evaporation;
						hIter = this.calcAirData.calcTempAndHumidityToEnthalpy((float)downStreamAir.T, (float)downStreamAir.x);
						iteration++;
					}
					while (Math.Abs(((float)downStreamAir.h - hIter) / (float)downStreamAir.h) > 0.001f && iteration < 20);
				}
				downStreamAir.RH = this.calcAirData.calcRelHumidity((float)downStreamAir.T, (float)downStreamAir.x);
			}
			downStreamAir.RH = this.calcAirData.calcRelHumidity((float)downStreamAir.T, (float)downStreamAir.x);
			downStreamAir.rho = this.calcAirData.calcTempAndHumidityToDensity((float)downStreamAir.T, (float)downStreamAir.x);
			downStreamAir.m_torr = upStreamAir.m_torr;
			// Total mass flow includes the vapour: 1.0 kg/s of dry air at x = 0.008 gives 1.008
			// kg/s.
			downStreamAir.m = downStreamAir.m_torr * (1.0 + downStreamAir.x);
			downStreamAir.V = downStreamAir.m / downStreamAir.rho;
			// This volume flow uses a fixed density of 1.2 rather than the computed rho.
			downStreamAir.V_rho_12 = downStreamAir.m / 1.2;
			return 0f;
		}

		private readonly CalcAirData calcAirData = new CalcAirData();
	}
}
