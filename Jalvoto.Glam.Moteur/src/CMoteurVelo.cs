/*
 * Scores a visit grid. The constructor picks the XML criteria file that matches the chosen grid,
 * loads it from the XML folder beside the assembly and indexes it by criterion number.
 * ActualiserResultat walks every loaded criterion, reads its status and points from the result,
 * and writes mandatory and optional counts and point totals back. NotifierChangementCategorie only
 * triggers that pass. TraiterChangementStatut tidies comments on a status change, and Wrap with
 * CheckMatch support regex matching on text.
 */
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;


namespace Jalvoto.Glam.Moteur
{
    public class CMoteurVelo
    {
        public Dictionary<int, Critere> _Criteres { get; private set; } = new Dictionary<int, Critere>();

        public CMoteurVelo(eGrilleVisite grilleVisite)
        {
            
            string FileName = GetFileName(grilleVisite);
            var criteres = XMLHelper.DeserializeXML<Criteres>(File.ReadAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "XML", FileName + ".xml")));

            foreach (var critere in criteres.Items)
            {
                // Dictionary.Add throws on a repeated Numero, so each loaded file must number its
                // criteria uniquely.
                _Criteres.Add(critere.Numero, critere);
            }
        }
        /// <summary>
        /// Maps each grid to a file name without extension; any grid not listed falls back to
        /// "Criteres".
        /// </summary>
        private string GetFileName(eGrilleVisite grilleVisite)
        {
            var fileName = "";
            switch (grilleVisite)
            {
                case eGrilleVisite.Classement2022:
                    fileName = "Criteres2022";
                    break;
                case eGrilleVisite.GrilleAccueilVeloHebergements:
                    fileName = "CriteresHebergementVelo2022";
                    break;
                case eGrilleVisite.GrilleAccueilVeloLoueurs:
                    fileName = "CriteresLoueursVelo2022";
                    break;
                case eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme:
                    fileName = "CriteresOfficeTourismeVelo2022";
                    break;
                case eGrilleVisite.GrilleAccueilVeloReparateurs:
                    fileName = "CriteresReparateursVelo2022";
                    break;
                case eGrilleVisite.GrilleAccueilVeloRestaurants:
                    fileName = "CriteresRestaurantsVelo2022";
                    break;
                case eGrilleVisite.GrilleAccueilVeloSitesTouristiques:
                    fileName = "CriteresSitesTouristiquesVelo2022";
                    break;
                case eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs:
                    fileName = "CriteresActivitesDeLoisirs2022";
                    break;
                case eGrilleVisite.Velo2016Hebergement:
                    fileName = "CriteresHebergementVelo";
                    break;
                case eGrilleVisite.Velo2016Location:
                    fileName = "CriteresLoueursVelo";
                    break;
                case eGrilleVisite.Velo2016Reparation:
                    fileName = "CriteresReparateursVelo";
                    break;
                case eGrilleVisite.Velo2016Restauration:
                    fileName = "CriteresRestaurantsVelo";
                    break;
                case eGrilleVisite.Velo2016SitesTouristiques:
                    fileName = "CriteresSitesTouristiquesVelo";
                    break;
                case eGrilleVisite.Velo2016OfficeTourisme:
                    fileName = "CriteresOfficeTourismeVelo";
                    break;
                case eGrilleVisite.Velo2016ActiviteLoisir:
                    fileName = "CriteresActivitesDeLoisirs";
                    break;
                default:
                    fileName = "Criteres";
                    break;
            }
            return fileName;
        }



        private Critere[] CriteresToArray()
        {
            return this._Criteres.Values.ToArray();
        }


        public Critere[] Criteres
        {
            get
            {

                return this.CriteresToArray();
            }
        }

        /// <summary>
        /// Escapes only parentheses and plus signs and turns spaces into \s, so "Lit (2 places)"
        /// becomes Lit\s\(2\splaces\); other regex metacharacters such as . or * pass through
        /// unchanged.
        /// </summary>
        public string Wrap(string input)
        {
            return input.Replace("(", "\\(").Replace(")", "\\)").Replace(" ", "\\s").Replace("+", "\\+");

        }

        /// <summary>
        /// Multiline lets ^ and $ match at each line break in input, not just at its start and end.
        /// </summary>
        public bool CheckMatch(string input, string pattern)
        {
            return Regex.IsMatch(input, pattern, RegexOptions.Multiline);
        }

        public void NotifierChangementCategorie(IResultat res)
        {
            this.ActualiserResultat(res);
        }

        public void TraiterChangementStatut(IResultat res, IInfoCritere critere, eStatutCritere ancienStatut)
        {

            // A comment is cleared only when the criterion leaves NonConforme; it is kept if the
            // status stays NonConforme or becomes it.
            if (ancienStatut == eStatutCritere.NonConforme && critere.Statut != eStatutCritere.NonConforme)
            {
                critere.Commentaire = null;
            }

        }

        public Critere RechercherCritere(int numeroCritere)
        {
            // The dictionary indexer throws KeyNotFoundException when the number is not in the
            // loaded file.
            return this._Criteres[numeroCritere];
        }
        public void ActualiserResultat(IResultat res)
        {
            // Obligatoire and Derogation count together as mandatory, Optionnel as optional, and
            // any other status is skipped. Example: mandatory criteria worth 3 and 2 with 3
            // obtained, plus one optional worth 1 with 0 obtained, give 2 criteria, 3 points, 5
            // possible and 1, 0, 1.
            int nbo = 0, nbop = 0, nboc = 0, ptso = 0, ptspo = 0, ptsoc = 0;
            foreach (var c in this._Criteres.Values)
            {
                var ip = res.GetInfoCritere(c.Numero, "");
                switch (ip.Statut)
                {
                    case eStatutCritere.Obligatoire:
                    case eStatutCritere.Derogation:
                        nbo++;
                        nbop += ip.PointsObtenus;
                        ptso += c.NbPoints;
                        break;
                    case eStatutCritere.Optionnel:
                        nboc++;
                        ptsoc += ip.PointsObtenus;
                        ptspo += c.NbPoints;
                        break;
                    default:
                        break;
                }
            }

            res.NbCriteresObligatoires = nbo;
            res.NbPointsObligatoires = nbop;
            res.NbPointsObligatoiresPossibles = ptso;

            res.NbCriteresOptionnels = nboc;
            res.NbPointsOptionnels = ptsoc;
            res.NbPointsOptionnelsPossibles = ptspo;
        }

        /// <summary>
        /// Passes every loaded criterion definition and all of the result's criteria to
        /// DonneeResultatVelo.CalculerPoints, which produces the returned data.
        /// </summary>
        public DonneeResultatVelo CalculerDonneeResultat(Jalvoto.Glam.Models.Visite visite, IResultat result)
        {
            return DonneeResultatVelo.CalculerPoints(this._Criteres.Select(x => x.Value).ToList(), result.GetAllCriteres());
        }
    }
}
