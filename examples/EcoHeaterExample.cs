/*
 * Makes one calc_ecoheater call with fixed float inputs and two int inputs, then prints the
 * returned int and the outputs written back by ref: counts, temperatures, powers, COPs and water
 * data.
 */
using System;
using System.IO;
using calcEcoHeater;

// One operating point of the exhaust-air heat pump, rated from the shipped data files.
static class EcoHeaterExample
{
    public static void Run()
    {
        string dataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        // The outputs are float, int and bool to match the ref parameters exactly; a double
        // variable would not compile, since ref needs the exact type.
        float airIn = 0, rhIn = 0, vAir = 0, xIn = 0, rhoIn = 0, hIn = 0, mIn = 0, mDry = 0, tEvap = 0, tCond = 0;
        float dTCond = 0, dischargeSH = 0, tExhaust = 0, xExhaust = 0, hExhaust = 0, desired = 0, cooling = 0;
        float copCooling = 0, elPower = 0, freq = 0, fMin = 0, fMax = 0, heating = 0, heatingDelta = 0, copHeating = 0;
        float vWater = 0, tWaterIn = 0, tWaterOut = 0, dTWater = 0, dpWater = 0, dpAir = 0;
        int pipeSize = 0, warnings = 0, errors = 0, iterations = 0;
        bool converged = false;
        // Inputs and outputs are positional, and many float refs sit side by side, so swapping two
        // still compiles and mixes up quantities. Unlike the other examples, this one keeps the
        // method's own return value.
        int result = new EcoHeater().calc_ecoheater("", dataPath, "EH1", false, 0f, 10f, 5f, 0f, 22f, 40f, 0.08f, 20, 3,
            ref airIn, ref rhIn, ref vAir, ref xIn, ref rhoIn, ref hIn, ref mIn, ref mDry, ref tEvap, ref tCond,
            ref dTCond, ref dischargeSH, ref tExhaust, ref xExhaust, ref hExhaust, ref desired, ref cooling,
            ref copCooling, ref elPower, ref freq, ref fMin, ref fMax, ref heating, ref heatingDelta, ref copHeating,
            ref vWater, ref tWaterIn, ref tWaterOut, ref dTWater, ref dpWater, ref dpAir, ref pipeSize,
            ref warnings, ref errors, ref iterations, ref converged);
        Console.WriteLine("return value        " + result);
        Console.WriteLine("errors / warnings   {0} / {1}", errors, warnings);
        Console.WriteLine("iterations          {0}, converged {1}", iterations, converged);
        Console.WriteLine("evaporating         {0:F2} degC, condensing {1:F2} degC", tEvap, tCond);
        Console.WriteLine("cooling / heating   {0:F3} / {1:F3} kW (compressor {2:F3} kW)", cooling, heating, elPower);
        Console.WriteLine("COP heating         {0:F2}, cooling {1:F2}", copHeating, copCooling);
        // fMin and fMax are printed unformatted, so they show every digit of the float.
        Console.WriteLine("compressor          {0:F1} Hz ({1}-{2} Hz)", freq, fMin, fMax);
        Console.WriteLine("exhaust air         {0:F2} degC", tExhaust);
        Console.WriteLine("water               {0:F3} l/s, {1:F2} -> {2:F2} degC", vWater, tWaterIn, tWaterOut);
    }
}
