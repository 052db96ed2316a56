/*
 * Declares plain value-type records for a rotor calculation, and a COM-visible interface whose one
 * method carries the same data as flat parameters. Rotorberakning groups two Rotordata inputs with
 * three Rotorberakningsresultat outputs, and each Rotordata embeds a Rotorberakningsdata. rotorDLL
 * takes the air-state and rotor inputs by value and returns an int. Its results come back through
 * ref parameters that follow Rotorberakningsresultat field by field, in the same order. All these
 * types are structs, so each assignment copies the whole value, nested structs included.
 */
using System;
using System.Runtime.InteropServices;

namespace Rotor
{
    #region "Auto-generated classes for Heat_Recovery_DLL"

    /// <summary>
    /// Each field is a public double with no validation, so any value can be stored, including
    /// negatives or NaN. default(Luft) and new Luft(n) give the same all-zero state.
    /// </summary>
    public struct Luft
    {
        public double T;

        public double x_mattad_luft;

        public double x;

        public double Delta_x;

        public double RH;

        public double h;

        public double rho;

        public double m;

        public double m_torr;

        public double V;

        public double V_rho_12;

        /// <summary>
        /// Every field is assigned here because, under C# definite-assignment rules before C# 11, a
        /// struct constructor that leaves a field unset does not compile. A new field added to Luft
        /// needs a matching line here.
        /// </summary>
        public Luft(int i)
        {
            T = 0;
            x = 0;
            x_mattad_luft = 0;
            Delta_x = 0;
            RH = 0;
            h = 0;
            rho = 0;
            m = 0;
            m_torr = 0;
            V = 0;
            V_rho_12 = 0;
        }
    }

    /// <summary>
    /// The five fields hold full copies of structs rather than references. Changing a local copy of
    /// Rotor_1 leaves this instance unchanged until the copy is assigned back. String fields inside
    /// them still point to the same immutable string objects.
    /// </summary>
    public struct Rotorberakning
    {
        public Rotordata Rotor_1;

        public Rotordata Rotor_2;

        public Rotorberakningsresultat Rotorresultat;

        public Rotorberakningsresultat Rotorresultat_1;

        public Rotorberakningsresultat Rotorresultat_2;
    }

    /// <summary>
    /// This struct is nested by value inside Rotordata. Writing rotor.Berakningsdata.n_veckning on
    /// a variable updates it in place. The compiler rejects the same write through a property or
    /// indexer that returns Rotordata, since it would only change a temporary copy.
    /// </summary>
    public struct Rotorberakningsdata
    {
        public double h_vag;

        public double t_folie;

        public double b_veckad_plat;

        public double b_slatplat;

        public double n_veckning;

        public double C_h_2;

        public double C_h_1;

        public double C_h_0;

        public double C_alpha_2;

        public double C_alpha_1;

        public double C_alpha_0;

        public double C_Delta_p_2;

        public double C_Delta_p_1;

        public double C_Delta_p_0;

        public double C_renblasningsflode;

        public double C_lackageflode;

        public double C_tryckfall_hygro;
    }

    /// <summary>
    /// The fields run in exactly the order of rotorDLL's ref parameters, after that method's four
    /// per-rotor h_vag and n_veckning values. The two are separate declarations, so a field added
    /// here reaches COM callers only if the method also gains a matching parameter.
    /// </summary>
    public struct Rotorberakningsresultat
    {
        public double Delta_p_tilluft;

        public double Delta_p_franluft;

        public double Delta_p_max;

        public double T_tilluft_nedstroms_rotor;

        public double T_franluft_nedstroms_rotor;

        public double T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;

        public double x_tilluft_uppstroms_rotor;

        public double x_tilluft_nedstroms_rotor;

        public double x_franluft_uppstroms_rotor;

        public double x_franluft_uppstroms_rotor_tillaten;

        public double x_franluft_nedstroms_rotor;

        public double x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;

        public double RH_tilluft_nedstroms_rotor;

        public double RH_franluft_nedstroms_rotor;

        public double RH_franluft_uppstroms_rotor_tillaten;

        public double eta_temperatur_tilluft;

        public double eta_temperatur_franluft;

        public double eta_entalpi;

        public double eta_fukthalt;

        public double h_tilluft_uppstroms_rotor;

        public double h_tilluft_nedstroms_rotor;

        public double h_franluft_uppstroms_rotor;

        public double h_franluft_nedstroms_rotor;

        public double h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;

        public double V_renblasning_rho_12;

        public double V_lackage_rho_12;

        public double C_fukt;

        public double m_tilluft_uppstroms_rotor;

        public double m_tilluft_uppstroms_rotor_torr;

        public double m_tilluft_nedstroms_rotor;

        public double m_tilluft_nedstroms_rotor_torr;

        public double m_franluft_uppstroms_rotor;

        public double m_franluft_uppstroms_rotor_torr;

        public double m_franluft_nedstroms_rotor;

        public double m_franluft_nedstroms_rotor_torr;

        public double m_vatten_hygro;

        public double m_lackage;

        public double m_lackage_torr;

        public double m_renblasning;

        public double m_renblasning_torr;

        public double m_tilluft;

        public double m_tilluft_torr;

        public double m_franluft;

        public double m_franluft_torr;

        public double Q_tilluft_total;

        public double Q_franluft_total;

        public double Q_tilluft_exklusive_lackageflode_och_renblasningsflode;

        public double Q_franluft_exklusive_lackageflode_och_renblasningsflode;

        public double v_tilluft;

        public double v_franluft;

        /// <summary>
        /// This is the only reference-type field, so in a default instance it is null while every
        /// double is zero.
        /// </summary>
        public string version;
    }

    /// <summary>
    /// rotorDLL has by-value parameters for d_rotor, d_nav, h_vag, typ, struktur, C_tryckfall,
    /// C_verkningsgrad and the three flags. storlek and diametertyp have no counterpart in that
    /// call.
    /// </summary>
    public struct Rotordata
    {
        public string storlek;

        public string diametertyp;

        public string typ;

        public string struktur;

        public double d_rotor;

        public double d_nav;

        public double C_tryckfall;

        public double C_verkningsgrad;

        public Rotorberakningsdata Berakningsdata;

        public bool renblasningsflode;

        public bool lackageflode;

        public bool steglos_vallhojd;

        /// <summary>
        /// This field is separate from Berakningsdata.h_vag, and assigning one does not change the
        /// other.
        /// </summary>
        public double h_vag;
    }

    #endregion

    /// <summary>
    /// The fixed GUID is the interface identity that COM clients bind to. A dual interface is
    /// reachable both through IDispatch and through its vtable, where arguments are matched by
    /// position. Changing the GUID, the parameter list or its order therefore breaks clients built
    /// against the current layout.
    /// </summary>
    [ComVisible(true)]
    [GuidAttribute("2C969189-4054-4FC9-94DF-4324FA3B5AEA")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IRotorDLL
    {
        /// <summary>
        /// The strings typ and struktur and the ref version string are marshaled as BSTRs by
        /// default. Callers read every result from the variables they passed by ref once the call
        /// returns. anvands has no matching field in Rotordata.
        /// </summary>
        int rotorDLL(double T_tilluft_uppstroms_rotor, double RH_tilluft_uppstroms_rotor, double V_tilluft_nedstroms_rotor_rho_12, double T_franluft_uppstroms_rotor, double RH_franluft_uppstroms_rotor, double V_franluft_uppstroms_rotor_rho_12, double d_rotor, double d_nav, double h_vag, string typ, string struktur, double C_tryckfall, double C_verkningsgrad, bool steglos_vallhojd, bool lackageflode, bool renblasningflode, bool anvands, ref double h_vag_Rotor_1, ref double h_vag_Rotor_2, ref double n_veckning_Rotor_1, ref double n_veckning_Rotor_2, ref double Delta_p_tilluft, ref double Delta_p_franluft, ref double Delta_p_max, ref double T_tilluft_nedstroms_rotor, ref double T_franluft_nedstroms_rotor, ref double T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode, ref double x_tilluft_uppstroms_rotor, ref double x_tilluft_nedstroms_rotor, ref double x_franluft_uppstroms_rotor, ref double x_franluft_uppstroms_rotor_tillaten, ref double x_franluft_nedstroms_rotor, ref double x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode, ref double RH_tilluft_nedstroms_rotor, ref double RH_franluft_nedstroms_rotor, ref double RH_franluft_uppstroms_rotor_tillaten, ref double eta_temperatur_tilluft, ref double eta_temperatur_franluft, ref double eta_entalpi, ref double eta_fukthalt, ref double h_tilluft_uppstroms_rotor, ref double h_tilluft_nedstroms_rotor, ref double h_franluft_uppstroms_rotor, ref double h_franluft_nedstroms_rotor, ref double h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode, ref double V_renblasning_rho_12, ref double V_lackage_rho_12, ref double C_fukt, ref double m_tilluft_uppstroms_rotor, ref double m_tilluft_uppstroms_rotor_torr, ref double m_tilluft_nedstroms_rotor, ref double m_tilluft_nedstroms_rotor_torr, ref double m_franluft_uppstroms_rotor, ref double m_franluft_uppstroms_rotor_torr, ref double m_franluft_nedstroms_rotor, ref double m_franluft_nedstroms_rotor_torr, ref double m_vatten_hygro, ref double m_lackage, ref double m_lackage_torr, ref double m_renblasning, ref double m_renblasning_torr, ref double m_tilluft, ref double m_tilluft_torr, ref double m_franluft, ref double m_franluft_torr, ref double Q_tilluft_total, ref double Q_franluft_total, ref double Q_tilluft_exklusive_lackageflode_och_renblasningsflode, ref double Q_franluft_exklusive_lackageflode_och_renblasningsflode, ref double v_tilluft, ref double v_franluft, ref String version);
    }
}
