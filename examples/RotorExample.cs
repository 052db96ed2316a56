/*
 * Makes one rotorDLL call with fixed inputs, gets every result through ref doubles and the version
 * string, and prints the return code with selected temperatures, efficiencies, pressure drops,
 * velocities and flows.
 */
using System;
using Rotor;

// One ordinary wheel: winter supply air, warm extract air, 1 m3/s each way.
static class RotorExample
{
    public static void Run()
    {
        // Each output must be assigned before it can be passed by ref, hence the zeros.
        double h1 = 0, h2 = 0, n1 = 0, n2 = 0, dpT = 0, dpF = 0, dpMax = 0, TT = 0, TF = 0, TF0 = 0;
        double xT1 = 0, xT2 = 0, xF1 = 0, xFt = 0, xF2 = 0, xF0 = 0, RHT = 0, RHF = 0, RHFt = 0;
        double etaT = 0, etaF = 0, etaH = 0, etaX = 0, hT1 = 0, hT2 = 0, hF1 = 0, hF2 = 0, hF0 = 0;
        double Vren = 0, Vlack = 0, Cf = 0, m1 = 0, m2 = 0, m3 = 0, m4 = 0, m5 = 0, m6 = 0, m7 = 0, m8 = 0;
        double mv = 0, ml = 0, mlt = 0, mr = 0, mrt = 0, mT = 0, mTt = 0, mF = 0, mFt = 0;
        double QT = 0, QF = 0, QT0 = 0, QF0 = 0, vT = 0, vF = 0;
        string version = "";
        // Inputs come first, then four booleans, then the refs in parameter order; the outputs are
        // all double, so a swapped pair compiles and silently exchanges values. The same HY and
        // S211 inputs appear in the heat-pump and cooler examples.
        int code = new RotorDLL().rotorDLL(-10, 0.8, 1.0, 22, 0.3, 1.0, 1.5, 0.2, 2.2, "HY", "S211", 1.0, 1.0,
            true, true, true, true,
            ref h1, ref h2, ref n1, ref n2, ref dpT, ref dpF, ref dpMax, ref TT, ref TF, ref TF0,
            ref xT1, ref xT2, ref xF1, ref xFt, ref xF2, ref xF0, ref RHT, ref RHF, ref RHFt,
            ref etaT, ref etaF, ref etaH, ref etaX, ref hT1, ref hT2, ref hF1, ref hF2, ref hF0,
            ref Vren, ref Vlack, ref Cf, ref m1, ref m2, ref m3, ref m4, ref m5, ref m6, ref m7, ref m8,
            ref mv, ref ml, ref mlt, ref mr, ref mrt, ref mT, ref mTt, ref mF, ref mFt,
            ref QT, ref QF, ref QT0, ref QF0, ref vT, ref vF, ref version);
        Console.WriteLine("return code              " + code);
        Console.WriteLine("supply out               {0:F2} degC, RH {1:F2}", TT, RHT);
        Console.WriteLine("exhaust out              {0:F2} degC, RH {1:F2}", TF, RHF);
        // The moisture efficiency etaX is printed second, ahead of the exhaust-side etaF.
        Console.WriteLine("efficiency temp/moisture {0:F3} / {1:F3} (exhaust side {2:F3})", etaT, etaX, etaF);
        Console.WriteLine("pressure drop supply     {0:F1} Pa, exhaust {1:F1} Pa, max {2:F1} Pa", dpT, dpF, dpMax);
        Console.WriteLine("face velocity            {0:F2} / {1:F2} m/s", vT, vF);
        Console.WriteLine("heat to supply           {0:F2} kW, leakage {1:F3} m3/s, purge {2:F3} m3/s", QT, Vlack, Vren);
    }
}
