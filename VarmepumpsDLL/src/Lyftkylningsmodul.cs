/*
 * Computes the air state after an evaporator that removes P_kyla from the inlet air. Enthalpy
 * drops by P_kyla per unit of dry-air flow at unchanged humidity. If that leaves relative humidity
 * above n_forangning, two secant searches lower temperature and humidity together so that RH
 * equals n_forangning at the target enthalpy. AirData supplies the psychrometric conversions; the
 * result lives in a field that each call overwrites and returns.
 */
using System;
using System.Windows;

namespace VarmepumpsDLL
{
    class Lyftkylningsmodul
    {
        AirData airData = new AirData();

        Luft Nedstroms_forangare;

        public Luft nedstroms_forangare(Batteriberakning_indata Uppstroms_forangare, double P_kyla, Indata Data)
        {
            // For example, h 50, P_kyla 10 and m_torr 2 give 50 − 10 / 2 = 45.
            Nedstroms_forangare.h = Uppstroms_forangare.h - P_kyla / Uppstroms_forangare.m_torr;
            Nedstroms_forangare.x = Uppstroms_forangare.x;
            Nedstroms_forangare.T = airData.calcEnthalpyAndHumidityToTemp(Nedstroms_forangare.h, Nedstroms_forangare.x);
            Nedstroms_forangare.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(Nedstroms_forangare.T, 1);

            // Om X är högre än X vid mättad luft moderera förångningstemperaturen så att den relativa fuktigheten blir verkningsgraden för förångningen
            if (Nedstroms_forangare.x > Nedstroms_forangare.x_mattad_luft * Data.n_forangning)
            {
                // This saturation temperature of the inlet humidity stays fixed as one anchor of
                // the first secant loop.
                double T_till_mattad_luft = airData.calcTempFromSaturatedAir(Uppstroms_forangare.x);
                double T_forangningstemperatur_temp = Uppstroms_forangare.T;
                double T_forangningstemperatur_temp_ny;
                double RH_mattad_luft = 1;
                double RH_forangningstemperatur_temp = Uppstroms_forangare.RH;

                double h_forangningstemperatur_temp;
                double h_forangningstemperatur2_temp;

                int j = 1;
                while (System.Math.Abs((Data.n_forangning - RH_forangningstemperatur_temp) / Data.n_forangning) > 0.001 && j < 20)
                {
                    // Secant step toward the temperature at which air holding the outlet humidity
                    // has relative humidity n_forangning. Its two anchor points are the inlet
                    // state (inlet temperature, inlet RH) and the saturation temperature of the
                    // inlet humidity, where RH is RH_mattad_luft (1). The loop stops when the RH is
                    // within 0.1 % of n_forangning, or after 19 steps.
                    T_forangningstemperatur_temp = T_forangningstemperatur_temp + (T_forangningstemperatur_temp - T_till_mattad_luft) / (RH_forangningstemperatur_temp - RH_mattad_luft) * (Data.n_forangning - RH_forangningstemperatur_temp);
                    RH_forangningstemperatur_temp = airData.calcRelHumidity(T_forangningstemperatur_temp, Nedstroms_forangare.x);
                    j++;
                }

                // The enthalpy at the temperature found above is the fixed anchor for the second
                // search.
                h_forangningstemperatur_temp = airData.calcTempAndHumidityToEnthalpy(T_forangningstemperatur_temp, Nedstroms_forangare.x);

                T_forangningstemperatur_temp_ny = Uppstroms_forangare.T;
                // The second search starts 10 degrees below the inlet temperature. At every trial,
                // x is set to n_forangning times saturation, so RH is held there while enthalpy is
                // matched to the target within 0.1 % or 19 steps.
                Nedstroms_forangare.T = T_forangningstemperatur_temp_ny - 10;
                Nedstroms_forangare.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(Nedstroms_forangare.T, 1);
                Nedstroms_forangare.x = Nedstroms_forangare.x_mattad_luft * Data.n_forangning;
                h_forangningstemperatur2_temp = airData.calcTempAndHumidityToEnthalpy(Nedstroms_forangare.T, Nedstroms_forangare.x);

                j = 1;
                while (System.Math.Abs((Nedstroms_forangare.h - h_forangningstemperatur2_temp) / Nedstroms_forangare.h) > 0.001 && j < 20)
                {

                    Nedstroms_forangare.T = Nedstroms_forangare.T + (Nedstroms_forangare.T - T_forangningstemperatur_temp) / (h_forangningstemperatur2_temp - h_forangningstemperatur_temp) * (Nedstroms_forangare.h - h_forangningstemperatur2_temp);
                    Nedstroms_forangare.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(Nedstroms_forangare.T, 1);
                    Nedstroms_forangare.x = Nedstroms_forangare.x_mattad_luft * Data.n_forangning;
                    h_forangningstemperatur2_temp = airData.calcTempAndHumidityToEnthalpy(Nedstroms_forangare.T, Nedstroms_forangare.x);
                    j++;
                }
            }

            // In the condensation branch this RH ends close to n_forangning.
            Nedstroms_forangare.RH = airData.calcRelHumidity(Nedstroms_forangare.T, Nedstroms_forangare.x);

            return Nedstroms_forangare;
        }
    }
}
