using calcEcoHeater;

/// <summary>
/// Moist-air properties for the rotor, heat-pump and cooling-machine calculations, in double.
/// The work is done by calcEcoHeater's CalcAirData (RH as a fraction, enthalpy in kJ/kg dry air).
/// </summary>
public class AirData
{
    private readonly CalcAirData calcAirData = new CalcAirData();

    public double calcRhAndTempToAbsHumidity(double T, double RH)
    {
        return calcAirData.calcRhAndTempToAbsHumidity((float)T, (float)RH);
    }

    public double calcTempAndHumidityToEnthalpy(double T, double x)
    {
        return calcAirData.calcTempAndHumidityToEnthalpy((float)T, (float)x);
    }

    public double calcRelHumidity(double T, double x)
    {
        return calcAirData.calcRelHumidity((float)T, (float)x);
    }

    public double calcEnthalpyAndHumidityToTemp(double h, double x)
    {
        return calcAirData.calcEnthalpyAndHumidityToTemp((float)h, (float)x);
    }

    public double calcTempAndHumidityToDensity(double T, double x)
    {
        return calcAirData.calcTempAndHumidityToDensity((float)T, (float)x);
    }

    public double calcTempFromSaturatedAir(double x)
    {
        return calcAirData.calcTempFromSaturatedAir((float)x);
    }
}
