using System;

/// <summary>
/// Stand-in for the acms coil-selection library (master selection), which is not available here.
/// Only the members the heat-pump and cooling-machine code calls. MaxCalcCoil and MaxCalcCoil2 rate
/// the coil given by AirCoilCode with a plain effectiveness-NTU model: Width x Height face (mm),
/// NumTubeRows rows, air at AirInTemp/AirInHumidity (%), refrigerant at EvaporatingTemp ("DX",
/// evaporator, wet below the dew point) or CondTemp ("CD", condenser).
/// </summary>
public static class acms
{
    static bool keepDataOpen;
    static bool useNativeCalls = true;

    public struct TInParams
    {
        public string Function_, Frame, Design, DripTray, Connection, AllowedGeos, TubeMaterial, FinMaterial,
            FrameMaterial, CollectorMaterial, DripTrayMaterial, Refrigerant, Geometry, AirCoilCode, AirCoilUser, AirCoilKey;
        public int Width, Height, Spiro, FinSpacingAsMin, AllowFinTurbo, AirTempsUsed, Fluid, FluidTempsUsed,
            NumTubeRows, NumCircuits;
        public double FinSpacing, AirFlow, AirVelocity, AirInTemp, AirOutTempReq, AirInHumidity, AirCapacityReq,
            AirDensity, FluidConcentration, FluidInTemp, FluidOutTempReq, FluidFlowReq, FluidPressDropMax,
            FluidViscosity, EvaporatingTemp, CondTemp;

        public TInParams(int version) : this()
        {
        }
    }

    public struct TOutParams
    {
        /// <summary>The coil that was rated, capacity kW, outlet air degC and RH %.</summary>
        public string AirCoilCode;
        public double AirCapacityObt, AirOutTempObt, AirOutHumidity;
    }

    public static void SetKeepDataOpen(bool keep)
    {
        keepDataOpen = keep;
    }

    public static void SetUseNativeCalls(bool native)
    {
        useNativeCalls = native;
    }

    public static void MaxCalcCoil(TInParams input, ref TOutParams output)
    {
        output = rate(input);
    }

    public static void MaxCalcCoil2(TInParams input, ref TOutParams output)
    {
        output = rate(input);
    }

    static double pSaturated(double T)
    {
        return 610.94 * Math.Exp(17.625 * T / (T + 243.04));
    }

    static double absoluteHumidity(double T, double rh)
    {
        double p = rh * pSaturated(T);
        return 0.622 * p / (101325.0 - p);
    }

    static TOutParams rate(TInParams input)
    {
        TOutParams output = new TOutParams();
        output.AirCoilCode = input.AirCoilCode;
        double face = input.Width * input.Height / 1e6;
        double xIn = absoluteHumidity(input.AirInTemp, input.AirInHumidity / 100.0);
        double mDry = input.AirFlow * input.AirDensity / (1.0 + xIn);
        double cp = 1006.0 + 1860.0 * xIn;
        double velocity = input.AirFlow / face;
        double eps = 1.0 - Math.Exp(-1100.0 * face * input.NumTubeRows * Math.Sqrt(velocity) / (mDry * cp));
        double xOut = xIn;
        if (input.Function_ == "CD")
        {
            output.AirOutTempObt = input.AirInTemp + eps * (input.CondTemp - input.AirInTemp);
            output.AirCapacityObt = mDry * cp * (output.AirOutTempObt - input.AirInTemp) / 1000.0;
        }
        else
        {
            output.AirOutTempObt = input.AirInTemp - eps * (input.AirInTemp - input.EvaporatingTemp);
            xOut = xIn - eps * Math.Max(0.0, xIn - absoluteHumidity(input.EvaporatingTemp, 1.0));
            output.AirCapacityObt = mDry * (cp * (input.AirInTemp - output.AirOutTempObt) + 2501000.0 * (xIn - xOut)) / 1000.0;
        }
        double rhOut = xOut * 101325.0 / (0.622 + xOut) / pSaturated(output.AirOutTempObt);
        output.AirOutHumidity = Math.Min(1.0, rhOut) * 100.0;
        return output;
    }
}
