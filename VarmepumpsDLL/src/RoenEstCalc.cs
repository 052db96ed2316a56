/*
 * Binds the native entry point DLLv5 of REcalc.dll through P/Invoke and runs one fixed test
 * calculation against it. Scalar design inputs go in by value, while every result comes back
 * through a ref parameter that the caller must own and assign beforehand. TestCallDllv5 creates
 * one local per output and passes them all in a single call. It then prints the return code, the
 * warning count and the returned code string, and hands the return code to its caller without
 * interpreting it.
 */
using System;
using System.Runtime.InteropServices;

namespace VarmepumpsDLL
{
    public static class RoenEstCalc
    {
        /// <summary>
        /// Cdecl makes the caller clean up the stack, and CharSet.Ansi marshals password,
        /// userDefinedFluidName and the two ref string outputs as single-byte strings. The
        /// parameter order here must match the native export exactly: nearly every parameter is a
        /// double or an int, so swapping two neighbours still compiles and silently sends values to
        /// the wrong slot.
        /// </summary>
        [DllImport("REcalc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "DLLv5")]
        private static extern int DLLv5(int mode, int geometry, int tubesType, int finSpacing, double freeFinSpacing, int finType, int turboFins, int fluid, double fluidSpecification, int headerValue1, int headerValue2, int circuitsType, int notUsedTubes, double maxAllowFluidPressureDrop, double amsl, double foulingFactor, double safetyFactor, double airFlowRate, double airVelocity, double airInletTemperature, double airInletHumidity, double airOutletTemperature, double fluidInletTemperature, double fluidOutletTemperature, double fluidSuperheating, double fluidSubcooling, double tEvaporationOrCondensation, double fluidFlowRate, double tCondensation, double capacity, double length, double height, double nRows, double nCircuits, int headerConfiguration, double percentageDehumidification, ref double _airFlowRate, ref double _airVelocity, ref double _airInletTemperature, ref double _airInletHumidity, ref double _airOutletTemperature, ref double _airOutletHumidity, ref double _airPressureDrop, ref double _SHF, ref double _condensedWater, ref double _fluidInletTemperature, ref double _fluidOutletTemperature, ref double _fluidSuperheating, ref double _fluidSubcooling, ref double _tEvaporationOrCondensation, ref double _fluidFlowRate, ref double _fluidVelocity, ref double _fluidPressureDrop, ref double _nominalCapacity, ref double _maxCapacity, ref double _length, ref double _height, ref double _nRows, ref double _nCircuits, ref double _primarySurface, ref double _secondarySurface, ref double _volume, ref double _weight, ref double _airPressure, ref double _headerPressureDrop, ref double _airMassFlowRate, ref double _fluidMassFlowRate, ref double _inletWaterOnAir, ref double _outletWaterOnAir, ref double _inletVaporFraction, ref string _code, ref string _fluidName, ref double _evaporationOrCondensationPressure, string password, double airProperties, string userDefinedFluidName, double userDefinedFluidSpecificHeat, double userDefinedFluidSpecificWeight, double userDefinedFluidViscosity, double userDefinedFluidConductivity, int inverse, int timeOutMilliSeconds, ref double _reynoldsNumber, ref int _warnings, ref double _fluidSpecificHeat, ref double _fluidSpecificWeight, ref double _fluidViscosity, ref double _fluidConductivity, int checkInput);
        
        public static int TestCallDllv5()
        {
            // C# requires ref arguments to be definitely assigned, so each output local starts at
            // 0. After the call they hold whatever the native routine wrote, but only _warnings
            // and _code are read afterwards.
            double _airFlowRate = 0, _airVelocity = 0, _airInletTemperature = 0, _airInletHumidity = 0, _airOutletTemperature = 0, _airOutletHumidity = 0, _airPressureDrop = 0, _SHF = 0, _condensedWater = 0;
            double _fluidInletTemperature = 0, _fluidOutletTemperature = 0, _fluidSuperheating = 0, _fluidSubcooling = 0, _tEvaporationOrCondensation = 0, _fluidFlowRate = 0, _fluidVelocity = 0, _fluidPressureDrop = 0;
            double _nominalCapacity = 0, _maxCapacity = 0, _length = 0, _height = 0, _nRows = 0, _nCircuits = 0, _primarySurface = 0, _secondarySurface = 0, _volume = 0, _weight = 0;
            double _airPressure = 0, _headerPressureDrop = 0, _airMassFlowRate = 0, _fluidMassFlowRate = 0, _inletWaterOnAir = 0, _outletWaterOnAir = 0, _inletVaporFraction = 0;
            // Strings must also be assigned before they can be passed by ref, and these start as
            // empty strings rather than null.
            string _code = "", _fluidName = "";
            double _evaporationOrCondensationPressure = 0;
            double _reynoldsNumber = 0, _fluidSpecificHeat = 0, _fluidSpecificWeight = 0, _fluidViscosity = 0, _fluidConductivity = 0;
            int _warnings = 0;

            // Arguments bind by position. 29 * Math.Pow(10, 3) evaluates to 29000.0 and fills
            // maxAllowFluidPressureDrop, 1169 and 600 fill length and height, 5 and 15 fill nRows
            // and nCircuits, and 10000 fills timeOutMilliSeconds. checkInput comes last, at 0.
            int ret = DLLv5(4, 1, 5, 3, 0, 1, 0, 10, 0, 4, 3, 3, 0, 29 * Math.Pow(10, 3), 0, 0, 0, 1.841, 1000, 22.9, 0.96, 0, 0, 0, 7, 2, 12.1, 0, 43.5, 0, 1169, 600, 5, 15, 1, 0.95, ref _airFlowRate, ref _airVelocity, ref _airInletTemperature, ref _airInletHumidity, ref _airOutletTemperature, ref _airOutletHumidity, ref _airPressureDrop, ref _SHF, ref _condensedWater, ref _fluidInletTemperature, ref _fluidOutletTemperature, ref _fluidSuperheating, ref _fluidSubcooling, ref _tEvaporationOrCondensation, ref _fluidFlowRate, ref _fluidVelocity, ref _fluidPressureDrop, ref _nominalCapacity, ref _maxCapacity, ref _length, ref _height, ref _nRows, ref _nCircuits, ref _primarySurface, ref _secondarySurface, ref _volume, ref _weight, ref _airPressure, ref _headerPressureDrop, ref _airMassFlowRate, ref _fluidMassFlowRate, ref _inletWaterOnAir, ref _outletWaterOnAir, ref _inletVaporFraction, ref _code, ref _fluidName, ref _evaporationOrCondensationPressure, "RECALC_PASSWORD_PLACEHOLDER", 0, "", 0, 0, 0, 0, 1, 10000, ref _reynoldsNumber, ref _warnings, ref _fluidSpecificHeat, ref _fluidSpecificWeight, ref _fluidViscosity, ref _fluidConductivity, 0);
            
            // Only the return code, the warning count and the code string are reported; every
            // other output is dropped when the method returns.
            Console.WriteLine($"RoenEst DLLv5 res={ret} warn={_warnings} code={_code}");
            return ret;
        }
    }
}
