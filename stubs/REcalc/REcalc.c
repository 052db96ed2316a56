/*
 * Stand-in for RoenEst's native coil calculation library REcalc.dll (export DLLv5), which is not
 * available here. It is a plain effectiveness-NTU coil written from the callers' use of DLLv5:
 * mode 4 (DX evaporator, dry or wet by enthalpy) and mode 3 (air condenser). Capacity, outlet air
 * and the coil code are computed from the inputs; everything else is left as the caller passed it.
 * Built by gcc into libREcalc.so, which Mono finds for DllImport("REcalc.dll").
 */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define P_ATM 101325.0
#define CP_AIR 1006.0
#define H_EVAP 2501000.0

static double p_saturation(double T)
{
    return 610.94 * exp(17.625 * T / (T + 243.04));
}

static double x_saturation(double T)
{
    double pws = p_saturation(T);
    return 0.622 * pws / (P_ATM - pws);
}

static double relative_humidity(double T, double x)
{
    double rh = x * P_ATM / (0.622 + x) / p_saturation(T);
    return rh < 0.0 ? 0.0 : (rh > 1.0 ? 1.0 : rh);
}

/* The dotted coil code the callers parse, rebuilt from the indexes they decoded from it. */
static char *coil_code(int mode, int geometry, int tubesType, int finSpacing, int finType, int turboFins,
                       int notUsedTubes, double length, double height, double nRows, double nCircuits,
                       int headerConfiguration)
{
    static const int diameters[] = {5, 5, 6, 8, 7};
    static const int walls[] = {28, 28, 30, 35, 50, 33, 36, 25, 40};
    static const int pitches[] = {16, 16, 18, 20, 21, 23, 25, 28, 30, 32, 36, 40, 42, 50, 55, 60};
    static const int fin_thickness[] = {10, 10, 11, 12, 15, 18, 10, 12, 10, 10, 10, 10};
    static const char fin_letter[] = "LLLLLLPPLIUS";
    static const char *headers[] = {"L", "T", "1/3"};
    int tubes_per_row = (int)(height / 25.0 + 0.5);
    int rows = (int)(nRows + 0.5);
    char *code = malloc(128);

    snprintf(code, 128, "%d.%d.CU.%d.%c%c.%d.%d.%g.%d.%s.H.L.%d.%d.%s",
             diameters[geometry >= 1 && geometry <= 4 ? geometry : 1],
             walls[tubesType >= 1 && tubesType <= 8 ? tubesType : 1],
             fin_thickness[finType >= 1 && finType <= 11 ? finType : 1],
             turboFins ? 'X' : 'A', fin_letter[finType >= 1 && finType <= 11 ? finType : 1],
             tubes_per_row, rows, length,
             pitches[finSpacing >= 1 && finSpacing <= 15 ? finSpacing : 1],
             mode == 3 ? "C" : "E", (int)(nCircuits + 0.5), tubes_per_row * rows - notUsedTubes,
             headers[headerConfiguration >= 0 && headerConfiguration <= 2 ? headerConfiguration : 0]);
    return code;
}

/* Returns 0, or 1 when the coil or the air flow has no size. */
int DLLv5(int mode, int geometry, int tubesType, int finSpacing, double freeFinSpacing, int finType,
          int turboFins, int fluid, double fluidSpecification, int headerValue1, int headerValue2, int circuitsType,
          int notUsedTubes, double maxAllowFluidPressureDrop, double amsl, double foulingFactor, double safetyFactor,
          double airFlowRate, double airVelocity, double airInletTemperature, double airInletHumidity,
          double airOutletTemperature, double fluidInletTemperature, double fluidOutletTemperature,
          double fluidSuperheating, double fluidSubcooling, double tEvaporationOrCondensation, double fluidFlowRate,
          double tCondensation, double capacity, double length, double height, double nRows, double nCircuits,
          int headerConfiguration, double percentageDehumidification,
          double *_airFlowRate, double *_airVelocity, double *_airInletTemperature, double *_airInletHumidity,
          double *_airOutletTemperature, double *_airOutletHumidity, double *_airPressureDrop, double *_SHF,
          double *_condensedWater, double *_fluidInletTemperature, double *_fluidOutletTemperature,
          double *_fluidSuperheating, double *_fluidSubcooling, double *_tEvaporationOrCondensation,
          double *_fluidFlowRate, double *_fluidVelocity, double *_fluidPressureDrop, double *_nominalCapacity,
          double *_maxCapacity, double *_length, double *_height, double *_nRows, double *_nCircuits,
          double *_primarySurface, double *_secondarySurface, double *_volume, double *_weight, double *_airPressure,
          double *_headerPressureDrop, double *_airMassFlowRate, double *_fluidMassFlowRate,
          double *_inletWaterOnAir, double *_outletWaterOnAir, double *_inletVaporFraction, char **_code,
          char **_fluidName, double *_evaporationOrCondensationPressure, const char *password, double airProperties,
          const char *userDefinedFluidName, double userDefinedFluidSpecificHeat,
          double userDefinedFluidSpecificWeight, double userDefinedFluidViscosity,
          double userDefinedFluidConductivity, int inverse, int timeOutMilliSeconds, double *_reynoldsNumber,
          int *_warnings, double *_fluidSpecificHeat, double *_fluidSpecificWeight, double *_fluidViscosity,
          double *_fluidConductivity, int checkInput)
{
    double T_in = airInletTemperature, T_ref = tEvaporationOrCondensation;
    double face = length * height / 1e6;
    double x_in, m_dry, cp, velocity, UA, eps, Q, T_out, x_out;

    if (airFlowRate <= 0.0 || face <= 0.0 || nRows <= 0.0)
        return 1;

    x_in = airInletHumidity * p_saturation(T_in);
    x_in = 0.622 * x_in / (P_ATM - x_in);
    m_dry = airFlowRate * P_ATM / (287.05 * (T_in + 273.15)) / (1.0 + x_in);
    cp = CP_AIR + 1860.0 * x_in;
    velocity = airFlowRate / face;
    UA = 1100.0 * face * nRows * sqrt(velocity);
    eps = 1.0 - exp(-UA / (m_dry * cp));

    if (mode == 3)
    {
        /* Air condenser: the air is heated towards the condensing temperature, x unchanged. */
        T_out = T_in + eps * (T_ref - T_in);
        x_out = x_in;
        Q = m_dry * cp * (T_out - T_in);
    }
    else
    {
        /* DX evaporator: the surface is at the evaporating temperature; below the dew point the
         * air also gives up water (enthalpy driven). */
        double dx = x_in - x_saturation(T_ref);
        if (dx < 0.0)
            dx = 0.0;
        T_out = T_in - eps * (T_in - T_ref);
        x_out = x_in - eps * dx;
        Q = m_dry * (cp * (T_in - T_out) + H_EVAP * (x_in - x_out));
        if (T_out == 0.0)
            T_out = 1e-9;
    }

    *_airFlowRate = airFlowRate;
    *_airVelocity = velocity;
    *_airInletTemperature = T_in;
    *_airInletHumidity = airInletHumidity;
    *_airOutletTemperature = T_out;
    *_airOutletHumidity = relative_humidity(T_out, x_out);
    *_airPressureDrop = 12.0 * nRows * pow(velocity, 1.6);
    *_SHF = Q != 0.0 ? m_dry * cp * fabs(T_in - T_out) / fabs(Q) : 1.0;
    *_condensedWater = m_dry * (x_in - x_out);
    *_tEvaporationOrCondensation = T_ref;
    *_nominalCapacity = Q;
    *_maxCapacity = Q;
    *_length = length;
    *_height = height;
    *_nRows = nRows;
    *_nCircuits = nCircuits;
    *_airMassFlowRate = m_dry * (1.0 + x_in);
    *_inletWaterOnAir = m_dry * x_in;
    *_outletWaterOnAir = m_dry * x_out;
    *_warnings = 0;
    *_code = coil_code(mode, geometry, tubesType, finSpacing, finType, turboFins, notUsedTubes, length, height,
                       nRows, nCircuits, headerConfiguration);
    *_fluidName = strdup(fluid == 6 ? "R134a" : (fluid == 10 ? "R410A" : "refrigerant"));
    return 0;
}
