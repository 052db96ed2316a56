/*
 * Fills the inputs of one kylmaskinsDLL call, gets all results back through ref variables and
 * prints a part of them; the error and iteration counts come back the same way as the physical
 * values.
 */
using System;
using System.IO;
using KylmaskinsDLL;

// One ordinary summer case: a cooling machine with the condenser after the rotor (ACR).
static class CoolerExample
{
    public static void Run()
    {
        // The data tables are looked up in a data folder next to the executable, not in the
        // working directory.
        string katalog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        // C# requires each ref argument to be assigned before the call, so every output starts at
        // 0.
        double n_avbrott = 0, n_kompressoravbrott = 0, n_kompressoravbrott_1 = 0, n_hygro = 0, n_energi = 0;
        int n_max = 0, n_min = 0;
        double T_avluft = 0, RH_avluft = 0, V_avluft = 0, T_fr_rotor = 0, RH_fr_rotor = 0, T_kondensering = 0, dT_hetgas = 0;
        double P_kondensor = 0, T_kondensor = 0, RH_kondensor = 0, P_forangare = 0, P_latent = 0, P_sensibel = 0, P_intern = 0;
        double T_forangning = 0, V_kondens = 0, P_kyla = 0, P_varme = 0, P_el = 0, COP_kyla = 0, COP_varme = 0, COP_total = 0;
        double f = 0, f_max = 0, f_min = 0, n_utnyttjande = 0, T_tilluft = 0, RH_tilluft = 0, dp_till = 0, dp_fran = 0;
        double V_ren = 0, V_lack = 0, T_avluft_exkl = 0, avbrott = 0, kompressoravbrott = 0, kompressoravbrott_1 = 0;
        double hygroavbrott = 0, energiavbrott = 0;
        int n_kretsar = 0, iterationer = 0, error = 0;
        string version = "", version_rotor = "";
        // The outputs are positional and mostly double, so a ref variable out of place still
        // compiles and silently receives another quantity; keep this order identical to the
        // parameter list. The 17 among the inputs is the value the supply-air line below reports
        // as wanted.
        new KylmaskinsDLL.KylmaskinsDLL().kylmaskinsDLL("", katalog, "EcoCooler-1K", "ACR", false, true,
            1.5, 0.2, 1.9, "HY", "S211", 1.0, 1.0, false, true, true, 1.0, 1.0, 27, 0.5, 17, 24, 0.001, true,
            ref n_avbrott, ref n_kompressoravbrott, ref n_kompressoravbrott_1, ref n_hygro, ref n_energi, ref n_max, ref n_min,
            ref T_avluft, ref RH_avluft, ref V_avluft, ref T_fr_rotor, ref RH_fr_rotor, ref T_kondensering, ref dT_hetgas,
            ref P_kondensor, ref T_kondensor, ref RH_kondensor, ref P_forangare, ref P_latent, ref P_sensibel, ref P_intern,
            ref T_forangning, ref V_kondens, ref P_kyla, ref P_varme, ref P_el, ref COP_kyla, ref COP_varme, ref COP_total,
            ref f, ref f_max, ref f_min, ref n_utnyttjande, ref n_kretsar, ref T_tilluft, ref RH_tilluft, ref dp_till,
            ref dp_fran, ref V_ren, ref V_lack, ref T_avluft_exkl, ref avbrott, ref kompressoravbrott, ref kompressoravbrott_1,
            ref hygroavbrott, ref energiavbrott, ref iterationer, ref error, ref version, ref version_rotor);
        Console.WriteLine("error                {0}, iterations {1}", error, iterationer);
        Console.WriteLine("supply air           {0:F2} degC (wanted 17), RH {1:F2}", T_tilluft, RH_tilluft);
        Console.WriteLine("evaporator           {0:F2} kW at {1:F2} degC (latent {2:F2} kW)", P_forangare, T_forangning, P_latent);
        Console.WriteLine("condenser            {0:F2} kW at {1:F2} degC, air in {2:F2} degC", P_kondensor, T_kondensering, T_kondensor);
        Console.WriteLine("compressor           {0:F2} kW cooling, {1:F2} kW electric", P_kyla, P_el);
        Console.WriteLine("COP cooling/heating  {0:F2} / {1:F2}, total {2:F2}", COP_kyla, COP_varme, COP_total);
        // f is printed with one decimal, while f_min and f_max use the default number format.
        Console.WriteLine("compressor speed     {0:F1} Hz ({1}-{2} Hz), circuits {3}", f, f_min, f_max, n_kretsar);
        Console.WriteLine("exhaust air          {0:F2} degC, {1:F3} m3/s", T_avluft, V_avluft);
    }
}
