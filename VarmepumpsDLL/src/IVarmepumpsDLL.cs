/*
 * Declares the COM contract that outside programs use to run a heat pump sizing calculation
 * through a single method. The method takes air flows, outdoor and extract air states, rotor
 * geometry and correction constants, and switches for rotor drive, electric heating and
 * minimum-power calculation. It also takes convergence criteria and iteration limits, and returns
 * air states, powers, COP values, rotor results and version strings through ref parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace VarmepumpsDLL
{
    /// <summary>
    /// The dual interface lets COM clients call the method either by late binding through IDispatch
    /// or directly through the vtable. The fixed GUID is the identity that registered clients bind
    /// to. Changing the GUID, or adding, removing or reordering members or parameters, breaks
    /// callers that were built against the existing layout.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("F23B6C77-000B-451A-A211-41BC962AD32B")]
    public interface IVarmepumpsDLL
    {
        /// <summary>
        /// Plain parameters are inputs only. The criteria and iteration limits are ref because the
        /// implementation passes them into the calculation and writes back the values it actually
        /// used. Every output is read from the last stored iteration. The same error code is
        /// written to error and also returned.
        /// </summary>
        int varmepumpsDLL(
            //Indata berakning
            string losenord_RE_Calc,
            string katalognamn,
            string aggregat,
            bool MasterSelection,
            bool mineffektsberakning,
            bool rotordrift,
            bool elvarme,
            double d_rotor,
            double d_nav,
            double h_vag,
            string typ,
            string struktur,
            double C_tryckfall,
            double C_verkningsgrad,
            bool steglos_vallhojd,
            bool lackageflode,
            bool renblasningsflode,
            double V_tilluft_rho_12,
            double V_franluft_rho_12,
            double T_ute,
            double RH_ute,
            double T_tilluft_onskad,
            double T_franluft,
            double RH_franluft,
            //Proceduriell berakning
            bool standardparametrar,
            ref double n_avbrottskriterie,
            ref double n_kompressoravbrottskriterie,
            ref double n_kompressoravbrottskriterie_Krets_1,
            ref double n_hygrorotoravbrottskriterie,
            ref double n_energiavbrottskriterie,
            ref int n_antal_iterationer_max,
            ref int n_antal_iterationer_min,
            //Outdata varmepumpsberakningen
            ref double T_avluft, //F8
            ref double RH_avluft,
            ref double V_avluft_rho_12,
            ref double T_franluft_uppstroms_rotor, //F11
            ref double RH_franluft_uppstroms_rotor,
            ref double P_kyla_forangare, //F16
            ref double P_kyla_latent,
            ref double P_kyla_sensibel,
            ref double T_forangning,
            ref double V_kondensvatten,
            ref double P_kyla_kompressor, //F16
            ref double P_varme_kompressor, //F16
            ref double P_el_kompressor, //F16
            ref double COP_kyla, //F16
            ref double COP_varme, //F16
            ref double COP_total, //F16 Här är total energiåtervinningsfaktor innefattande både COP och den utvunna värmen ur rotorn.
            ref double f, //Nuvarande frekvens
            ref double f_max,
            ref double f_min,
            ref double n_kompressorutnyttjande,
            ref int n_aktiva_kretsar,  //F16
            ref double T_uppstroms_elbatteri, //F12
            ref double RH_uppstroms_elbatteri,
            ref double T_uppstroms_kondensor, //F13
            ref double RH_uppstroms_kondensor,
            ref double P_varme_kondensor,
            ref double T_kondensering,
            ref double Delta_T_hetgasoverhettning,
            ref double T_tilluft_erhallen,
            ref double RH_tilluft,
            ref double Delta_p_tilluft, //F18
            ref double Delta_p_franluft,
            ref double eta_tilluft, //F19
            ref double eta_franluft,
            ref double V_renblasning_rho_12,
            ref double V_lackage_rho_12,
            ref double eta_total_exklusive_kompressorel_tilluft, //F18
            ref double eta_total_exklusive_kompressorel_franluft, //F18
            ref double Q_tilluft_exklusive_lackage_och_renblasningsflode,
            ref double Q_franluft_exklusive_lackage_och_renblasningsflode,  //F18
            ref double P_elbatteri,
            ref double P_elbatteri_max,
            ref double T_avluft_exklusive_lackage_och_renblasningsfloden,

            ref double n_avbrott_erhallen,
            ref double n_kompressoravbrott_erhallen,
            ref double n_kompressoravbrott_Krets_1_erhallen,
            ref double n_hygrorotoravbrott_erhallen,
            ref double n_energiavbrott_erhallen,
            ref int n_iterationer_erhallen,

            ref int error,
            ref string version_varmepumpsDLL,
            ref string version_rotorDLL);
    }
}
