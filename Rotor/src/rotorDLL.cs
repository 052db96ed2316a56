/*
 * Exposes a rotor calculation to COM callers through one method that takes only scalar, string and
 * bool arguments. The method packs those arguments into Rotordata and Luft values and hands them
 * to Rotorhuvudprogram.berakna_rotor. It then copies each result field it reads back through ref
 * parameters, and derives an integer status code from the returned velocities and pressure drops.
 * Nothing is kept between calls, because every call builds fresh local values and a new
 * Rotorhuvudprogram.
 */
using System;
using System.Runtime.InteropServices;

namespace Rotor
{
    /// <summary>
    /// ClassInterfaceType.None stops a class interface from being generated, so COM clients reach
    /// the method only through IRotorDLL, which is named as the default interface. The ProgId
    /// allows late-bound creation by name. The fixed Guid keeps the class identifier the same
    /// across rebuilds, so existing registrations keep resolving.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Rotor.rotorDLL")]
    [Guid("5F703614-4CAB-41DE-B37C-E60985E8B58F")]
    [ComDefaultInterface(typeof(IRotorDLL))]
    public class RotorDLL : IRotorDLL
    {
        /// <summary>
        /// Returns -1 when v_tilluft or v_franluft is below 1, otherwise 3 when Delta_p_max is
        /// smaller than either pressure drop, otherwise 0. The ref outputs are overwritten before
        /// the status is chosen, so callers get filled values even with a nonzero code. The
        /// incoming values of the ref parameters are never read.
        /// </summary>
        public int rotorDLL(double T_tilluft_uppstroms_rotor, double RH_tilluft_uppstroms_rotor, double V_tilluft_nedstroms_rotor_rho_12, double T_franluft_uppstroms_rotor, double RH_franluft_uppstroms_rotor, double V_franluft_uppstroms_rotor_rho_12, double d_rotor, double d_nav, double h_vag, string typ, string struktur, double C_tryckfall, double C_verkningsgrad, bool steglos_vallhojd, bool lackageflode, bool renblasningflode, bool anvands, ref double h_vag_Rotor_1, ref double h_vag_Rotor_2, ref double n_veckning_Rotor_1, ref double n_veckning_Rotor_2, ref double Delta_p_tilluft, ref double Delta_p_franluft, ref double Delta_p_max, ref double T_tilluft_nedstroms_rotor, ref double T_franluft_nedstroms_rotor, ref double T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode, ref double x_tilluft_uppstroms_rotor, ref double x_tilluft_nedstroms_rotor, ref double x_franluft_uppstroms_rotor, ref double x_franluft_uppstroms_rotor_tillaten, ref double x_franluft_nedstroms_rotor, ref double x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode, ref double RH_tilluft_nedstroms_rotor, ref double RH_franluft_nedstroms_rotor, ref double RH_franluft_uppstroms_rotor_tillaten, ref double eta_temperatur_tilluft, ref double eta_temperatur_franluft, ref double eta_entalpi, ref double eta_fukthalt, ref double h_tilluft_uppstroms_rotor, ref double h_tilluft_nedstroms_rotor, ref double h_franluft_uppstroms_rotor, ref double h_franluft_nedstroms_rotor, ref double h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode, ref double V_renblasning_rho_12, ref double V_lackage_rho_12, ref double C_fukt, ref double m_tilluft_uppstroms_rotor, ref double m_tilluft_uppstroms_rotor_torr, ref double m_tilluft_nedstroms_rotor, ref double m_tilluft_nedstroms_rotor_torr, ref double m_franluft_uppstroms_rotor, ref double m_franluft_uppstroms_rotor_torr, ref double m_franluft_nedstroms_rotor, ref double m_franluft_nedstroms_rotor_torr, ref double m_vatten_hygro, ref double m_lackage, ref double m_lackage_torr, ref double m_renblasning, ref double m_renblasning_torr, ref double m_tilluft, ref double m_tilluft_torr, ref double m_franluft, ref double m_franluft_torr, ref double Q_tilluft_total, ref double Q_franluft_total, ref double Q_tilluft_exklusive_lackageflode_och_renblasningsflode, ref double Q_franluft_exklusive_lackageflode_och_renblasningsflode, ref double v_tilluft, ref double v_franluft, ref string version)
        {
            // Every branch of the status check below assigns this again, so the initial 0 is only
            // a starting value.
            int Returkod = 0;
            Rotordata Rotor = default(Rotordata);
            Luft Tilluft = default(Luft);
            Luft Franluft = default(Luft);
            Luft Tilluft_2 = default(Luft);
            Rotorhuvudprogram Huvudprogram = new Rotorhuvudprogram();
            Rotorberakning Rotorberakning = default(Rotorberakning);
            // Rotor geometry and option flags go into Rotor. The renblasningflode parameter feeds
            // the field named renblasningsflode.
            Rotor.d_rotor = d_rotor;
            Rotor.d_nav = d_nav;
            Rotor.h_vag = h_vag;
            Rotor.typ = typ;
            Rotor.struktur = struktur;
            Rotor.C_tryckfall = C_tryckfall;
            Rotor.C_verkningsgrad = C_verkningsgrad;
            Rotor.steglos_vallhojd = steglos_vallhojd;
            Rotor.lackageflode = lackageflode;
            Rotor.renblasningsflode = renblasningflode;
            // The supply flow arrives as a downstream value and is placed on Tilluft_2, while
            // Tilluft carries only the upstream temperature and RH. Franluft carries its
            // temperature, RH and its upstream flow together. Swapping which Luft value gets
            // V_rho_12 would change what berakna_rotor receives.
            Tilluft_2.V_rho_12 = V_tilluft_nedstroms_rotor_rho_12;
            Tilluft.T = T_tilluft_uppstroms_rotor;
            Tilluft.RH = RH_tilluft_uppstroms_rotor;
            Franluft.T = T_franluft_uppstroms_rotor;
            Franluft.RH = RH_franluft_uppstroms_rotor;
            Franluft.V_rho_12 = V_franluft_uppstroms_rotor_rho_12;
            // The anvands flag is passed straight through and is not stored on any of the
            // structures. All outputs below come from the single value this call returns.
            Rotorberakning = Huvudprogram.berakna_rotor(Rotor, Tilluft, Tilluft_2, Franluft, anvands);
            // Wall height and n_veckning are read separately for Rotor_1 and Rotor_2 from their
            // Berakningsdata. The h_vag input is only stored on Rotor and is not copied to these
            // outputs.
            h_vag_Rotor_1 = Rotorberakning.Rotor_1.Berakningsdata.h_vag;
            h_vag_Rotor_2 = Rotorberakning.Rotor_2.Berakningsdata.h_vag;
            n_veckning_Rotor_1 = Rotorberakning.Rotor_1.Berakningsdata.n_veckning;
            n_veckning_Rotor_2 = Rotorberakning.Rotor_2.Berakningsdata.n_veckning;
            // Both pressure drops and Delta_p_max are copied before the status check, which reads
            // them back from these ref variables.
            Delta_p_tilluft = Rotorberakning.Rotorresultat.Delta_p_tilluft;
            Delta_p_franluft = Rotorberakning.Rotorresultat.Delta_p_franluft;
            Delta_p_max = Rotorberakning.Rotorresultat.Delta_p_max;
            T_tilluft_nedstroms_rotor = Rotorberakning.Rotorresultat.T_tilluft_nedstroms_rotor;
            T_franluft_nedstroms_rotor = Rotorberakning.Rotorresultat.T_franluft_nedstroms_rotor;
            T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = Rotorberakning.Rotorresultat.T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;
            x_tilluft_uppstroms_rotor = Rotorberakning.Rotorresultat.x_tilluft_uppstroms_rotor;
            x_tilluft_nedstroms_rotor = Rotorberakning.Rotorresultat.x_tilluft_nedstroms_rotor;
            x_franluft_uppstroms_rotor = Rotorberakning.Rotorresultat.x_franluft_uppstroms_rotor;
            x_franluft_uppstroms_rotor_tillaten = Rotorberakning.Rotorresultat.x_franluft_uppstroms_rotor_tillaten;
            x_franluft_nedstroms_rotor = Rotorberakning.Rotorresultat.x_franluft_nedstroms_rotor;
            x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = Rotorberakning.Rotorresultat.x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;
            RH_tilluft_nedstroms_rotor = Rotorberakning.Rotorresultat.RH_tilluft_nedstroms_rotor;
            RH_franluft_nedstroms_rotor = Rotorberakning.Rotorresultat.RH_franluft_nedstroms_rotor;
            RH_franluft_uppstroms_rotor_tillaten = Rotorberakning.Rotorresultat.RH_franluft_uppstroms_rotor_tillaten;
            eta_temperatur_tilluft = Rotorberakning.Rotorresultat.eta_temperatur_tilluft;
            eta_temperatur_franluft = Rotorberakning.Rotorresultat.eta_temperatur_franluft;
            eta_entalpi = Rotorberakning.Rotorresultat.eta_entalpi;
            eta_fukthalt = Rotorberakning.Rotorresultat.eta_fukthalt;
            h_tilluft_uppstroms_rotor = Rotorberakning.Rotorresultat.h_tilluft_uppstroms_rotor;
            h_tilluft_nedstroms_rotor = Rotorberakning.Rotorresultat.h_tilluft_nedstroms_rotor;
            h_franluft_uppstroms_rotor = Rotorberakning.Rotorresultat.h_franluft_uppstroms_rotor;
            h_franluft_nedstroms_rotor = Rotorberakning.Rotorresultat.h_franluft_nedstroms_rotor;
            h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = Rotorberakning.Rotorresultat.h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;
            V_renblasning_rho_12 = Rotorberakning.Rotorresultat.V_renblasning_rho_12;
            V_lackage_rho_12 = Rotorberakning.Rotorresultat.V_lackage_rho_12;
            C_fukt = Rotorberakning.Rotorresultat.C_fukt;
            m_tilluft_uppstroms_rotor = Rotorberakning.Rotorresultat.m_tilluft_uppstroms_rotor;
            m_tilluft_uppstroms_rotor_torr = Rotorberakning.Rotorresultat.m_tilluft_uppstroms_rotor_torr;
            m_tilluft_nedstroms_rotor = Rotorberakning.Rotorresultat.m_tilluft_nedstroms_rotor;
            m_tilluft_nedstroms_rotor_torr = Rotorberakning.Rotorresultat.m_tilluft_nedstroms_rotor_torr;
            m_franluft_uppstroms_rotor = Rotorberakning.Rotorresultat.m_franluft_uppstroms_rotor;
            m_franluft_uppstroms_rotor_torr = Rotorberakning.Rotorresultat.m_franluft_uppstroms_rotor_torr;
            m_franluft_nedstroms_rotor = Rotorberakning.Rotorresultat.m_franluft_nedstroms_rotor;
            m_franluft_nedstroms_rotor_torr = Rotorberakning.Rotorresultat.m_franluft_nedstroms_rotor_torr;
            m_vatten_hygro = Rotorberakning.Rotorresultat.m_vatten_hygro;
            m_lackage = Rotorberakning.Rotorresultat.m_lackage;
            m_lackage_torr = Rotorberakning.Rotorresultat.m_lackage_torr;
            m_renblasning = Rotorberakning.Rotorresultat.m_renblasning;
            m_renblasning_torr = Rotorberakning.Rotorresultat.m_renblasning_torr;
            m_tilluft = Rotorberakning.Rotorresultat.m_tilluft;
            m_franluft = Rotorberakning.Rotorresultat.m_franluft;
            m_tilluft_torr = Rotorberakning.Rotorresultat.m_tilluft_torr;
            m_franluft_torr = Rotorberakning.Rotorresultat.m_franluft_torr;
            Q_tilluft_total = Rotorberakning.Rotorresultat.Q_tilluft_total;
            Q_franluft_total = Rotorberakning.Rotorresultat.Q_franluft_total;
            Q_tilluft_exklusive_lackageflode_och_renblasningsflode = Rotorberakning.Rotorresultat.Q_tilluft_exklusive_lackageflode_och_renblasningsflode;
            Q_franluft_exklusive_lackageflode_och_renblasningsflode = Rotorberakning.Rotorresultat.Q_franluft_exklusive_lackageflode_och_renblasningsflode;
            v_tilluft = Rotorberakning.Rotorresultat.v_tilluft;
            v_franluft = Rotorberakning.Rotorresultat.v_franluft;
            // The version string is a fixed literal set on every call, whatever the inputs.
            version = "2.0";
            // The velocity check runs first, so it wins over the pressure check. For example,
            // v_tilluft 0.8 and v_franluft 2.5 give -1 even when Delta_p_max is below both
            // pressure drops.
            if (v_tilluft < 1d || v_franluft < 1d)
            {
                // Either velocity below 1 yields -1, regardless of the pressure results.
                Returkod = -1;
            }
            else if (Delta_p_max < Delta_p_tilluft || Delta_p_max < Delta_p_franluft)
            {
                // The comparisons are strict, so a drop equal to the limit passes. For example,
                // Delta_p_max 150 with Delta_p_tilluft 150 and Delta_p_franluft 120 falls through
                // to 0, while Delta_p_franluft 151 would give 3.
                Returkod = 3;
            }
            else
            {
                // Reached only when both velocities are at least 1 and neither pressure drop
                // exceeds Delta_p_max.
                Returkod = 0;
            }
            // The status code is the only return value; all numeric results travel through the ref
            // parameters instead.
            return Returkod;
        }
    }
}
