/*
 * Turns the state of a calculation into bit masks. checkWarnings sets one bit for each
 * UnitProperties limit that the input or output breaks. checkErrors does the same for errors and
 * adds two flags held in fields. Because those flags live on the instance, the setters and
 * checkErrors must be called on the same object.
 */
namespace calcEcoHeater
{
	internal class CheckInputData
	{
		/// <summary>
		/// Returns 0 when no limit trips. Bits 128 and 256 are only tested after the last
		/// iteration, and bit 2048 only before the iterations or after the last one.
		/// </summary>
		public int checkWarnings(UnitProperties unit, InData inData, OutData outData, bool beforeIterations, bool lastIterationDone)
		{
			int result = 0;
			if (outData.volFlowWater_lPerSec < unit.volFlowMinWater_lPerSec_warning)
			{
				result |= 1;
			}
			if (outData.volFlowWater_lPerSec > unit.volFlowMaxWater_lPerSec_warning)
			{
				result |= 2;
			}
			if (outData.compressorFreqHz < unit.comprMinFrequency_warning)
			{
				result |= 4;
			}
			// Bit 8 means the compressor runs more than 2 below its maximum while the exhaust is
			// still more than 0.2 above its minimum.
			if (outData.compressorFreqHz < unit.comprMaxFrequency - 2f && outData.tempExhaust > unit.tempExhaustAirMin + 0.2)
			{
				result |= 8;
			}
			if (inData.RhAirInPcnt > unit.RhAirInMaxWarning)
			{
				result |= 16;
			}
			if (inData.volFlowAir_m3PerSec < unit.volFlowMinAirm3s)
			{
				result |= 32;
			}
			if (inData.volFlowAir_m3PerSec > unit.volFlowMaxAirm3s)
			{
				result |= 64;
			}
			// The non-short-circuit & on bools gives the same result as &&, so these water-flow
			// limits count only after the last iteration.
			if (outData.volFlowWater_lPerSec < unit.volFlowMinWater_lPerSec & lastIterationDone)
			{
				result |= 128;
			}
			if (outData.volFlowWater_lPerSec > unit.volFlowMaxWater_lPerSec & lastIterationDone)
			{
				result |= 256;
			}
			if (inData.waterGlycolPcnt < unit.n_glycol_min)
			{
				result |= 512;
			}
			if (inData.waterGlycolPcnt > unit.n_glycol_max)
			{
				result |= 1024;
			}
			if (!inData.variableWaterFlow && (beforeIterations | lastIterationDone) && inData.dTWater + inData.tempWaterInC > unit.TCondensationMaxC)
			{
				result |= 2048;
			}
			if (inData.RhAirInPcnt < unit.RhAirInMin)
			{
				result |= 4096;
			}
			if (inData.RhAirInPcnt > unit.RhAirInMax)
			{
				result |= 8192;
			}
			if (inData.tempWaterInC < unit.TempWaterMin)
			{
				result |= 16384;
			}
			return result;
		}

		public int checkErrors(UnitProperties unit, InData inData, OutData outData, float comprFrequency, bool beforeIterations, bool lastIterationDone)
		{
			int result = 0;
			// The minimum-frequency error is not raised before the iterations start.
			if (comprFrequency < unit.comprMinFrequency && !beforeIterations)
			{
				result |= 1;
			}
			if (outData.dTWater < unit.dTWaterMin & lastIterationDone)
			{
				result |= 2;
			}
			if (outData.dTWater > unit.dTWaterMax & lastIterationDone)
			{
				result |= 4;
			}
			// Bits 8 and 16 stay set until the matching setter clears them; calc_ecoheater clears
			// bit 8 at its start.
			if (this.errReCalc)
			{
				result |= 8;
			}
			if (this.errNoConvergence)
			{
				result |= 16;
			}
			return result;
		}

		public void setErrReCalc(int err)
		{
			// Any non-zero err sets the flag, and 0 clears it.
			if (err != 0)
			{
				this.errReCalc = true;
				return;
			}
			this.errReCalc = false;
		}

		public void setErrNoConvergence(bool isNoConvergence)
		{
			if (isNoConvergence)
			{
				this.errNoConvergence = true;
				return;
			}
			this.errNoConvergence = false;
		}

		private bool errReCalc;
		private bool errNoConvergence;
	}
}
