/*
 * Computes a visit's scoring summary by comparing two sets of criteria: the grid definitions
 * (Critere), which carry a status per category, and the filled-in criteria (IInfoCritere), which
 * carry the visit's status and points obtained. CalculerPoints projects the filled criteria into
 * CritereDto and passes them to CalculerPointsEditions to build the print totals. It then computes
 * its own figures for non-compensable, compulsory and optional points, plus criterion counts.
 * Order matters: missed compulsory points raise the optional target. Nothing is computed when the
 * visit has no requested classification, so the result keeps a null Grille, zeros and false.
 */
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.XML;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Document.Partial;
using Jalvoto.Glam.Models.DTO.Edition;
using Jalvoto.Glam.Models.Enums;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Moteur.Models
{
    public class DonneeResultat
    {
        #region Propriétés D'effet de cascade
        public ResultatDto Grille { get; set; }
        public int NombrePointsObligatoiresNonCompensableMax { get; set; }
        public int NombrePointsObligatoiresNonCompensableMeuble { get; set; }
        public bool NombrePointsObligatoiresNonCompensableRespectes { get; set; }
        public int NombrePointsObligatoiresMax { get; set; }
        public int NombrePointsObligatoiresMeuble { get; set; }
        public int NombrePointsObligatoiresAtteints { get; set; }
        public int NombrePointsObligatoiresMin { get; set; }
        public int NombrePointsObligatoiresNonConformes { get; set; }
        public int NombrePointsACompenser { get; set; }
        public bool NombrePointsObligatoiresRespectes { get; set; }
        public int NombrePointsALaCarte { get; set; }
        public int NombrePointsALaCarteMeuble { get; set; }
        public int NombrePointsALaCarteAAtteindre { get; set; }
        public int NombrePointsALaCarteAAtteindreHorsPoints { get; set; }
        public int NombrePointsALaCarteAAtteindreTotal { get; set; }
        public int NombrePointsALaCarteAtteints { get; set; }
        public bool NombrePointsALaCarteRespectes { get; set; }

        public int NombreCriteresObligatoires { get; set; }
        public int NombreCriteresALaCarte { get; set; }
        public int NombreCriteresNonApplicables { get; set; }
        public int NombreCriteresTotal { get; set; }
        #endregion Propriétés D'effet de cascade


        /// <summary>
        /// Calcul les points obtenus
        /// </summary>
        /// <param name="oVisite"></param>
        /// <param name="criteresMoteur"></param>
        /// <param name="criteresMeuble"></param>
        /// <returns></returns>
        public static DonneeResultat CalculerPoints(Visite oVisite, ICollection<Critere> criteresMoteur, ICollection<IInfoCritere> criteresMeuble)
        {
            // Returned as is when VisiClassementDemande is null, so callers must not read Grille
            // without checking it.
            DonneeResultat donnee = new DonneeResultat();

            if (oVisite.VisiClassementDemande != null)
            {
                // Reads x.Critere.Libelle, so every filled criterion must have its Critere set or
                // the projection throws.
                var retour = criteresMeuble.Select(x => new CritereDto()
                {
                    Numero = x.Numero.ToString(),
                    Libelle = x.Critere.Libelle,
                    Statut = x.Statut.ToString(),
                    StatutValeur = x.Statut,
                    NombrePoints = x.NbPoints,
                    PointsObtenus = x.PointsObtenus
                }).ToList();


                // The optional target as a percentage, indexed by requested category minus one;
                // for example, category 3 gives 20.
                int[] PourcentageAAtteindre = [5, 10, 20, 30, 40];
                // _i is both the key into StatutParCategorie (keys 1 to 5) and, minus one, the
                // index into PourcentageAAtteindre. Any other value throws.
                int _i = Convert.ToInt32(oVisite.VisiClassementDemande!);
                donnee.Grille = CalculerPointsEditions(oVisite, retour);

                #region Points obligatoires non compensable
                // The maximum comes from the grid's status for the requested category, while the
                // obtained total comes from the status recorded on each filled criterion.
                donnee.NombrePointsObligatoiresNonCompensableMax = criteresMoteur.Where(c => c.StatutParCategorie[_i] == eStatutCritere.ObligatoireNonCompensable).Sum(c => c.NbPoints);
                donnee.NombrePointsObligatoiresNonCompensableMeuble = criteresMeuble.Where(c => c.Statut == eStatutCritere.ObligatoireNonCompensable).Sum(c => c.PointsObtenus);
                // Requires every non-compensable point to be obtained; for example, 12 of 12 is
                // respected and 11 of 12 is not.
                donnee.NombrePointsObligatoiresNonCompensableRespectes = donnee.NombrePointsObligatoiresNonCompensableMeuble == donnee.NombrePointsObligatoiresNonCompensableMax;
                #endregion Points obligatoires non compensable
                #region Points obligatoires
                donnee.NombrePointsObligatoiresMax = criteresMoteur.Where(c => c.StatutParCategorie[_i] == eStatutCritere.Obligatoire || c.StatutParCategorie[_i] == eStatutCritere.ObligatoireNonCompensable).Sum(c => c.NbPoints);
                // Sums the filled criteria's own NbPoints for both compulsory statuses; this is
                // the base for the 95 % threshold and for the missed points.
                donnee.NombrePointsObligatoiresMeuble = criteresMeuble.Where(c => c.Statut == eStatutCritere.Obligatoire || c.Statut == eStatutCritere.ObligatoireNonCompensable).Sum(c => c.NbPoints);
                donnee.NombrePointsObligatoiresAtteints = criteresMeuble.Where(c => c.Statut == eStatutCritere.Obligatoire || c.Statut == eStatutCritere.ObligatoireNonCompensable).Sum(c => c.PointsObtenus);
                // 95 % of the compulsory points, non-compensable included; for example 40
                // compulsory plus 10 non-compensable gives 50 × 0.95 = 47.5, rounded to 48.
                donnee.NombrePointsObligatoiresMin = Convert.ToInt32(Math.Round(donnee.NombrePointsObligatoiresMeuble * 0.95));
                // Missed compulsory points; for example, 50 possible and 48 obtained gives 2.
                donnee.NombrePointsObligatoiresNonConformes = donnee.NombrePointsObligatoiresMeuble - donnee.NombrePointsObligatoiresAtteints;
                // Each missed compulsory point must be made up with three optional points, so 2
                // missed gives 6.
                donnee.NombrePointsACompenser = donnee.NombrePointsObligatoiresNonConformes * 3;
                donnee.NombrePointsObligatoiresRespectes = donnee.NombrePointsObligatoiresAtteints >= donnee.NombrePointsObligatoiresMin;
                #endregion Points obligatoires
                #region Points à la carte
                donnee.NombrePointsALaCarte = criteresMoteur.Where(c => c.StatutParCategorie[_i] == eStatutCritere.Optionnel).Sum(c => c.NbPoints);
                // Possible optional points, summed from each filled criterion's grid definition
                // (Critere.NbPoints) rather than from its own NbPoints.
                donnee.NombrePointsALaCarteMeuble = criteresMeuble.Where(c => c.Statut == eStatutCritere.Optionnel).Sum(c => c.Critere.NbPoints);
                donnee.NombrePointsALaCarteAAtteindre = PourcentageAAtteindre[_i - 1];
                // Dividing by 100.0 keeps the fraction until rounding; for example, 205 optional
                // points at 20 % gives 41.0, which rounds to 41.
                donnee.NombrePointsALaCarteAAtteindreHorsPoints = Convert.ToInt32(Math.Round((donnee.NombrePointsALaCarteMeuble * donnee.NombrePointsALaCarteAAtteindre / 100.0)));
                // The target adds the compensation to the percentage share; for example, 6 plus 41
                // gives 47 optional points to obtain.
                donnee.NombrePointsALaCarteAAtteindreTotal = donnee.NombrePointsACompenser + donnee.NombrePointsALaCarteAAtteindreHorsPoints;

                donnee.NombrePointsALaCarteAtteints = criteresMeuble.Where(c => c.Statut == eStatutCritere.Optionnel).Sum(c => c.PointsObtenus);
                donnee.NombrePointsALaCarteRespectes = donnee.NombrePointsALaCarteAtteints >= donnee.NombrePointsALaCarteAAtteindreTotal;
                #endregion
                #region Critères
                // Each count covers one status only, so ObligatoireNonCompensable criteria appear
                // in none of these three counts or in their total.
                donnee.NombreCriteresObligatoires = criteresMeuble.Where(c => c.Statut == eStatutCritere.Obligatoire).Count();
                donnee.NombreCriteresALaCarte = criteresMeuble.Where(c => c.Statut == eStatutCritere.Optionnel).Count();
                donnee.NombreCriteresNonApplicables = criteresMeuble.Where(c => c.Statut == eStatutCritere.NonApplicable).Count();
                donnee.NombreCriteresTotal = donnee.NombreCriteresObligatoires + donnee.NombreCriteresALaCarte + donnee.NombreCriteresNonApplicables;
                #endregion
            }

            return donnee;
        }

        /// <summary>
        /// Calcul les points obtenus pour les éditions
        /// </summary>
        /// <param name="oVisite"></param>
        /// <param name="criteresRepondus"></param>
        /// <returns></returns>
        public static ResultatDto CalculerPointsEditions(Visite oVisite, ICollection<CritereDto> criteresRepondus)
        {
            // GetValueOrDefault passes 0 when the visit has no requested classification;
            // CalculerPoints only calls this after checking it is set.
            ResultatDto donnee = new ResultatDto(oVisite.VisiGrille, oVisite.VisiClassementDemande.GetValueOrDefault());

            #region Points obligatoires
            // Unlike NombrePointsObligatoiresMeuble, A1 and C1 exclude non-compensable criteria,
            // which A2 and C2 report separately.
            donnee.A1_PointsObligatoiresMeuble = criteresRepondus!.Where(c => c.StatutValeur == eStatutCritere.Obligatoire).Sum(c => c.NombrePoints);
            donnee.A2_PointsObligatoiresNCMeuble = criteresRepondus!.Where(c => c.StatutValeur == eStatutCritere.ObligatoireNonCompensable).Sum(c => c.NombrePoints);

            donnee.C1_PointsObligatoiresAtteints = criteresRepondus!.Where(c => c.StatutValeur == eStatutCritere.Obligatoire).Sum(c => c.PointsObtenus);
            donnee.C2_PointsObligatoiresNCAtteints = criteresRepondus!.Where(c => c.StatutValeur == eStatutCritere.ObligatoireNonCompensable).Sum(c => c.PointsObtenus);


            #endregion Points obligatoires
            #region Points à la carte
            // E is the possible optional points and H is the optional points obtained.
            donnee.E_PointsALaCarte = criteresRepondus!.Where(c => c.StatutValeur == eStatutCritere.Optionnel).Sum(c => c.NombrePoints);
            donnee.H_PointsALaCarteMeuble = criteresRepondus!.Where(c => c.StatutValeur == eStatutCritere.Optionnel).Sum(c => c.PointsObtenus);
            
            #endregion
            return donnee;
        }
    }
    
}
